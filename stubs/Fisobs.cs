// Stand-in for the Fisobs content library: critobs and fisobs kept in a registry that the stand-in game asks.
using System;
using System.Collections.Generic;
using System.Linq;
using DevInterface;
using Fisobs.Core;
using Fisobs.Properties;
using Fisobs.Sandbox;
using RWCustom;
using UnityEngine;
using SandboxUnlockID = MultiplayerUnlocks.SandboxUnlockID;

namespace Fisobs.Core
{
    public interface IContent
    {
        ExtEnumBase Type { get; }
        IReadOnlyList<SandboxUnlock> SandboxUnlocks { get; }
    }

    public static class Content
    {
        static readonly Dictionary<ExtEnumBase, IContent> registry = new();

        /// <summary>Keeps each critob and fisob by its type (a type already there is an error) and lists its unlocks.</summary>
        public static void Register(params IContent[] content)
        {
            foreach (var c in content)
            {
                registry.Add(c.Type, c);
                // Every unlock goes into CreatureUnlockList here, including a fisob's item
                // unlocks, while the game keeps item unlocks in MultiplayerUnlocks.ItemUnlockList.
                MultiplayerUnlocks.CreatureUnlockList.AddRange(c.SandboxUnlocks.Select(u => u.Type));
            }
        }
        public static T Get<T>(ExtEnumBase type) where T : class, IContent => type is not null && registry.TryGetValue(type, out var c) ? c as T : null;
        public static IEnumerable<T> All<T>() => registry.Values.OfType<T>().ToList();
    }

    /// <summary>What critobs and fisobs share: their type, sandbox cost and the unlocks they register.</summary>
    public abstract class Registered<TType> : IContent where TType : ExtEnumBase
    {
        protected readonly List<SandboxUnlock> Unlocks = new();
        protected Registered(TType type) => Type = type;
        public TType Type { get; }
        ExtEnumBase IContent.Type => Type;
        public IReadOnlyList<SandboxUnlock> SandboxUnlocks => Unlocks;
        public SandboxPerformanceCost SandboxPerformanceCost { get; set; }
    }

    public abstract class Icon { }

    public class SimpleIcon : Icon
    {
        public readonly string SpriteName;
        public readonly Color SpriteColor;
        public SimpleIcon(string spriteName, Color spriteColor) { SpriteName = spriteName; SpriteColor = spriteColor; }
    }

    /// <summary>A saved object as the game hands it to a fisob: the fields after the position stay as saved in CustomData.</summary>
    public sealed class EntitySaveData
    {
        public readonly AbstractPhysicalObject.AbstractObjectType Type;
        public readonly EntityID ID;
        public readonly WorldCoordinate Pos;
        public readonly string CustomData;
        public EntitySaveData(AbstractPhysicalObject.AbstractObjectType type, EntityID id, WorldCoordinate pos, string customData) { Type = type; ID = id; Pos = pos; CustomData = customData; }
    }
}

namespace Fisobs.Sandbox
{
    public struct SandboxPerformanceCost
    {
        public float Linear, Exponential;
        public SandboxPerformanceCost(float linear, float exponential) { Linear = linear; Exponential = exponential; }
    }

    public struct KillScore
    {
        public int Value;
        public bool IsConfigurable;
        public static KillScore Configurable(int value) => new() { Value = value, IsConfigurable = true };
    }

    public sealed class SandboxUnlock
    {
        public readonly SandboxUnlockID Type, Parent;
        public readonly int Data;
        public readonly KillScore KillScore;
        public SandboxUnlock(SandboxUnlockID type, SandboxUnlockID parent, int data, KillScore killScore) { Type = type; Parent = parent; Data = data; KillScore = killScore; }
    }
}

namespace Fisobs.Creatures
{
    public abstract class Critob : Registered<CreatureTemplate.Type>
    {
        protected Critob(CreatureTemplate.Type type) : base(type) { }
        public Icon Icon { get; set; }
        public float LoadedPerformanceCost { get; set; }
        protected void RegisterUnlock(KillScore killScore, SandboxUnlockID type, SandboxUnlockID parent = null, int data = 0) => Unlocks.Add(new(type, parent, data, killScore));

        /// <summary>
        /// Each of these is abstract here, so a critob has to override all of them, while Fisobs
        /// makes several of them virtual with default bodies.
        /// </summary>
        public abstract int ExpeditionScore();
        public abstract Color DevtoolsMapColor(AbstractCreature acrit);
        public abstract string DevtoolsMapName(AbstractCreature acrit);
        public abstract IEnumerable<string> WorldFileAliases();
        public abstract void TileIsAllowed(AImap map, IntVector2 tilePos, ref bool? allow);
        public abstract IEnumerable<RoomAttractivenessPanel.Category?> DevtoolsRoomAttraction();
        public abstract CreatureTemplate CreateTemplate();
        public abstract void EstablishRelationships();
        public abstract ArtificialIntelligence CreateRealizedAI(AbstractCreature acrit);
        public abstract Creature CreateRealizedCreature(AbstractCreature acrit);
        public abstract AbstractCreatureAI CreateAbstractAI(AbstractCreature acrit);
        public abstract CreatureState CreateState(AbstractCreature acrit);
        public abstract void LoadResources(RainWorld rainWorld);
        public abstract CreatureTemplate.Type ArenaFallback();
    }

    public sealed class TileResist { public PathCost? Air, OffScreen; }
    public sealed class ConnectionResist { public PathCost? Standard, OutsideRoom, SkyHighway, OffScreenMovement, BetweenRooms; }
    public sealed class AttackTypeResist { public float? Base, Explosion, Electric; }

    public sealed class PreBakedPathing
    {
        public readonly CreatureTemplate.Type Ancestor;
        PreBakedPathing(CreatureTemplate.Type ancestor) => Ancestor = ancestor;
        public static PreBakedPathing Ancestral(CreatureTemplate.Type ancestor) => new(ancestor);
    }

    public sealed class CreatureFormula
    {
        readonly CreatureTemplate.Type ancestor, type;
        readonly string name;
        public TileResist TileResistances;
        public ConnectionResist ConnectionResistances;
        public CreatureTemplate.Relationship? DefaultRelationship;
        public AttackTypeResist DamageResistances, StunResistances;
        public bool HasAI;
        public PreBakedPathing Pathing;
        public CreatureFormula(CreatureTemplate.Type ancestor, CreatureTemplate.Type type, string name) { this.ancestor = ancestor; this.type = type; this.name = name; }

        /// <summary>Copies the ancestor's template from StaticWorld and applies what the formula sets.</summary>
        public CreatureTemplate IntoTemplate()
        {
            var t = StaticWorld.GetCreatureTemplate(ancestor).Clone();
            t.type = type;
            t.name = name;
            t.ancestor = StaticWorld.GetCreatureTemplate(ancestor);
            t.AI = HasAI;
            if (Pathing != null) t.preBakedPathingAncestor = Pathing.Ancestor;
            if (DefaultRelationship is { } relationship) { t.defaultRelationship = relationship; t.relationships.Clear(); }
            foreach (var (field, cost) in Set<PathCost>(TileResistances).Concat(Set<PathCost>(ConnectionResistances))) t.pathCosts[field] = cost;
            foreach (var (field, value) in Set<float>(DamageResistances))
                if (field == "Base") t.baseDamageResistance = value; else t.damageResistances[Enum.Parse<Creature.DamageType>(field)] = value;
            foreach (var (field, value) in Set<float>(StunResistances))
                if (field == "Base") t.baseStunResistance = value; else t.stunResistances[Enum.Parse<Creature.DamageType>(field)] = value;
            return t;
        }
        static IEnumerable<(string, T)> Set<T>(object resist) => resist == null ? [] :
            resist.GetType().GetFields().Select(f => (f.Name, value: f.GetValue(resist))).Where(f => f.value is T).Select(f => (f.Name, (T)f.value));
    }

    /// <summary>Sets links in the templates' relationship tables: this type toward another, or another toward this type.</summary>
    public readonly struct Relationships
    {
        readonly CreatureTemplate.Type self;
        public Relationships(CreatureTemplate.Type self) => this.self = self;
        static void Set(CreatureTemplate.Type from, CreatureTemplate.Type to, CreatureTemplate.Relationship.Type kind, float intensity)
        {
            if (StaticWorld.creatureTemplates.TryGetValue(from, out var template)) template.relationships[to] = new(kind, intensity);
        }
        public void Eats(CreatureTemplate.Type other, float intensity) => Set(self, other, CreatureTemplate.Relationship.Type.Eats, intensity);
        public void Fears(CreatureTemplate.Type other, float intensity) => Set(self, other, CreatureTemplate.Relationship.Type.Afraid, intensity);
        public void Ignores(CreatureTemplate.Type other) => Set(self, other, CreatureTemplate.Relationship.Type.Ignores, 0f);
        public void FearedBy(CreatureTemplate.Type other, float intensity) => Set(other, self, CreatureTemplate.Relationship.Type.Afraid, intensity);
        public void AttackedBy(CreatureTemplate.Type other, float intensity) => Set(other, self, CreatureTemplate.Relationship.Type.Attacks, intensity);
        public void EatenBy(CreatureTemplate.Type other, float intensity) => Set(other, self, CreatureTemplate.Relationship.Type.Eats, intensity);
    }
}

namespace Fisobs.Items
{
    public abstract class Fisob : Registered<AbstractPhysicalObject.AbstractObjectType>
    {
        protected Fisob(AbstractPhysicalObject.AbstractObjectType type) : base(type) { }
        protected void RegisterUnlock(SandboxUnlockID type, SandboxUnlockID parent = null, int data = 0) => Unlocks.Add(new(type, parent, data, default));
        public abstract AbstractPhysicalObject Parse(World world, EntitySaveData saveData, SandboxUnlock unlock);
        public virtual ItemProperties Properties(PhysicalObject forObject) => null;
    }
}

namespace Fisobs.Properties
{
    public abstract class ItemProperties
    {
        public virtual void Throwable(Player player, ref bool throwable) { }
        public virtual void Grabability(Player player, ref Player.ObjectGrabability grabability) { }
        public virtual void ScavCollectScore(Scavenger scavenger, ref int score) { }
        public virtual void ScavWeaponPickupScore(Scavenger scav, ref int score) { }
        public virtual void ScavWeaponUseScore(Scavenger scav, ref int score) { }
    }
}
