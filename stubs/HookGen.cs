// Stand-in for the On.* and IL.* hook namespaces that MonoMod's HookGen makes from the game: each event adds to the
// hook chain that the stand-in game's method runs around its stock body.
using System;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using UnityEngine;
using DynamicRelationship = RelationshipTracker.DynamicRelationship;
using Relationship = CreatureTemplate.Relationship;

namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        internal static readonly HookChain<orig_OnModsInit> onModsInit = new(self => { });
        public static event hook_OnModsInit OnModsInit { add => onModsInit.Hooks.Add(value); remove => onModsInit.Hooks.Remove(value); }

        public delegate void orig_UnloadResources(global::RainWorld self);
        public delegate void hook_UnloadResources(orig_UnloadResources orig, global::RainWorld self);
        internal static readonly HookChain<orig_UnloadResources> unloadResources = new(self => { });
        public static event hook_UnloadResources UnloadResources { add => unloadResources.Hooks.Add(value); remove => unloadResources.Hooks.Remove(value); }

        public delegate void orig_OnModsDisabled(global::RainWorld self, ModManager.Mod[] newlyDisabledMods);
        public delegate void hook_OnModsDisabled(orig_OnModsDisabled orig, global::RainWorld self, ModManager.Mod[] newlyDisabledMods);
        internal static readonly HookChain<orig_OnModsDisabled> onModsDisabled = new((self, mods) => { });
        public static event hook_OnModsDisabled OnModsDisabled { add => onModsDisabled.Hooks.Add(value); remove => onModsDisabled.Hooks.Remove(value); }
    }

    public static class Vulture
    {
        public delegate void orig_Update(global::Vulture self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Vulture self, bool eu);
        internal static readonly HookChain<orig_Update> update = new((self, eu) => self.StockUpdate(eu));
        public static event hook_Update Update { add => update.Hooks.Add(value); remove => update.Hooks.Remove(value); }

        public delegate void orig_Act(global::Vulture self, bool eu);
        public delegate void hook_Act(orig_Act orig, global::Vulture self, bool eu);
        /// <summary>
        /// Act's stock body is empty here, so orig does nothing and only the added hooks act, while
        /// the game's Vulture.Act has a body of its own that orig runs.
        /// </summary>
        internal static readonly HookChain<orig_Act> act = new((self, eu) => { });
        public static event hook_Act Act { add => act.Hooks.Add(value); remove => act.Hooks.Remove(value); }

        public delegate void orig_DropMask(global::Vulture self, Vector2 violenceDir);
        public delegate void hook_DropMask(orig_DropMask orig, global::Vulture self, Vector2 violenceDir);
        internal static readonly HookChain<orig_DropMask> dropMask = new((self, dir) => self.StockDropMask(dir));
        public static event hook_DropMask DropMask { add => dropMask.Hooks.Add(value); remove => dropMask.Hooks.Remove(value); }

        public static class VultureThruster
        {
            public delegate void orig_Update(global::Vulture.VultureThruster self, bool eu);
            public delegate void hook_Update(orig_Update orig, global::Vulture.VultureThruster self, bool eu);
            internal static readonly HookChain<orig_Update> update = new((self, eu) => self.StockUpdate());
            public static event hook_Update Update { add => update.Hooks.Add(value); remove => update.Hooks.Remove(value); }
        }

        public static class VultureState
        {
            public delegate void orig_ctor(global::Vulture.VultureState self, AbstractCreature creature);
            public delegate void hook_ctor(orig_ctor orig, global::Vulture.VultureState self, AbstractCreature creature);
            internal static readonly HookChain<orig_ctor> construct = new((self, creature) => self.StockCtor());
            public static event hook_ctor ctor { add => construct.Hooks.Add(value); remove => construct.Hooks.Remove(value); }
        }
    }

    public static class OverseerAbstractAI
    {
        public delegate float orig_HowInterestingIsCreature(global::OverseerAbstractAI self, AbstractCreature testCrit);
        public delegate float hook_HowInterestingIsCreature(orig_HowInterestingIsCreature orig, global::OverseerAbstractAI self, AbstractCreature testCrit);
        internal static readonly HookChain<orig_HowInterestingIsCreature> howInteresting = new((self, crit) => self.StockHowInterestingIsCreature(crit));
        public static event hook_HowInterestingIsCreature HowInterestingIsCreature { add => howInteresting.Hooks.Add(value); remove => howInteresting.Hooks.Remove(value); }
    }

    public static class ArenaCreatureSpawner
    {
        public delegate bool orig_IsMajorCreature(CreatureTemplate.Type type);
        public delegate bool hook_IsMajorCreature(orig_IsMajorCreature orig, CreatureTemplate.Type type);
        internal static readonly HookChain<orig_IsMajorCreature> isMajor = new(type => global::ArenaCreatureSpawner.StockIsMajorCreature(type));
        public static event hook_IsMajorCreature IsMajorCreature { add => isMajor.Hooks.Add(value); remove => isMajor.Hooks.Remove(value); }
    }

    public static class Scavenger
    {
        public delegate void orig_MeleeGetFree(global::Scavenger self, Creature target, bool eu);
        public delegate void hook_MeleeGetFree(orig_MeleeGetFree orig, global::Scavenger self, Creature target, bool eu);
        internal static readonly HookChain<orig_MeleeGetFree> meleeGetFree = new((self, target, eu) => self.StockMeleeGetFree(target));
        public static event hook_MeleeGetFree MeleeGetFree { add => meleeGetFree.Hooks.Add(value); remove => meleeGetFree.Hooks.Remove(value); }
    }

    public static class ScavengerAI
    {
        public delegate Relationship orig_IUseARelationshipTracker_UpdateDynamicRelationship(global::ScavengerAI self, DynamicRelationship dRelation);
        public delegate Relationship hook_IUseARelationshipTracker_UpdateDynamicRelationship(orig_IUseARelationshipTracker_UpdateDynamicRelationship orig, global::ScavengerAI self, DynamicRelationship dRelation);
        internal static readonly HookChain<orig_IUseARelationshipTracker_UpdateDynamicRelationship> relationship = new((self, d) => self.StockRelationship(d));
        public static event hook_IUseARelationshipTracker_UpdateDynamicRelationship IUseARelationshipTracker_UpdateDynamicRelationship { add => relationship.Hooks.Add(value); remove => relationship.Hooks.Remove(value); }

        public delegate int orig_CollectScore_PhysicalObject_bool(global::ScavengerAI self, PhysicalObject obj, bool weaponFiltered);
        public delegate int hook_CollectScore_PhysicalObject_bool(orig_CollectScore_PhysicalObject_bool orig, global::ScavengerAI self, PhysicalObject obj, bool weaponFiltered);
        internal static readonly HookChain<orig_CollectScore_PhysicalObject_bool> collectScore = new((self, obj, weaponFiltered) => self.StockCollectScore(obj));
        public static event hook_CollectScore_PhysicalObject_bool CollectScore_PhysicalObject_bool { add => collectScore.Hooks.Add(value); remove => collectScore.Hooks.Remove(value); }
    }

    public static class LizardAI
    {
        public delegate Relationship orig_IUseARelationshipTracker_UpdateDynamicRelationship(global::LizardAI self, DynamicRelationship dRelation);
        public delegate Relationship hook_IUseARelationshipTracker_UpdateDynamicRelationship(orig_IUseARelationshipTracker_UpdateDynamicRelationship orig, global::LizardAI self, DynamicRelationship dRelation);
        internal static readonly HookChain<orig_IUseARelationshipTracker_UpdateDynamicRelationship> relationship = new((self, d) => self.StockRelationship(d));
        public static event hook_IUseARelationshipTracker_UpdateDynamicRelationship IUseARelationshipTracker_UpdateDynamicRelationship { add => relationship.Hooks.Add(value); remove => relationship.Hooks.Remove(value); }
    }

    public static class VultureAI
    {
        public delegate Relationship orig_IUseARelationshipTracker_UpdateDynamicRelationship(global::VultureAI self, DynamicRelationship dRelation);
        public delegate Relationship hook_IUseARelationshipTracker_UpdateDynamicRelationship(orig_IUseARelationshipTracker_UpdateDynamicRelationship orig, global::VultureAI self, DynamicRelationship dRelation);
        internal static readonly HookChain<orig_IUseARelationshipTracker_UpdateDynamicRelationship> relationship = new((self, d) => self.StockRelationship(d));
        public static event hook_IUseARelationshipTracker_UpdateDynamicRelationship IUseARelationshipTracker_UpdateDynamicRelationship { add => relationship.Hooks.Add(value); remove => relationship.Hooks.Remove(value); }
    }
}

namespace IL
{
    public static class ShortcutHandler
    {
        internal static Action<global::ShortcutHandler, global::ShortcutHandler.BorderVessel> flyingCreatureArrived;
        /// <summary>Applies the manipulator to the stock method's IL; the stand-in ShortcutHandler then calls the changed body.</summary>
        public static event ILContext.Manipulator FlyingCreatureArrivedInRealizedRoom
        {
            // Each add replaces the delegate with the stock IL changed by this one manipulator, so
            // manipulators do not stack, while MonoMod applies every added IL hook to the same
            // method.
            add => flyingCreatureArrived = ILContext.Apply<Action<global::ShortcutHandler, global::ShortcutHandler.BorderVessel>>(
                typeof(global::ShortcutHandler).GetMethod(nameof(global::ShortcutHandler.FlyingCreatureArrivedInRealizedRoom)), value);
            // Removing any manipulator clears the changed body outright, while in MonoMod removing
            // an IL hook undoes only that hook's change.
            remove => flyingCreatureArrived = null;
        }
    }
}
