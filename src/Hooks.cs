/*
 * Adds runtime hooks that give the Bombadier vulture type its behavior and teach other creatures
 * about the BoomMask item. A Bombadier counts down each tick and drops a SeedBoom when the count
 * runs out, drops a BoomMask in place of the stock mask, and skips thruster updates. It also
 * counts as a vulture for IsVulture, arena major creatures and shortcut arrival, and gets its own
 * overseer interest. Scavenger and lizard AIs read masks from slugcat grasps and soften their
 * response for a limited number of updates, tracked in per-instance counters. Explode builds
 * explosion effects for any object in a room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using UnityEngine;

namespace bombardier;

static class Hooks
{
    internal static void Apply()
    {
        // One countdown per vulture, kept beside it and dropped with it.
        var countdowns = new ConditionalWeakTable<Vulture, StrongBox<int>>();//In ticks(40 ticks per sec)

        // One count per scavenger AI; once it reaches 1200 the mask-based ignore response stops
        // and the stock relationship applies.
        var usedToVultureMasks = new ConditionalWeakTable<ScavengerAI, StrongBox<int>>();
        
        
        // Runs before the stock update; a SeedBoom is dropped when this vulture's countdown falls
        // below zero, then it resets to 250.
        On.Vulture.Update += (orig, self, eu) =>
        {
            // Only a live Bombadier runs the countdown; every vulture still reaches the stock
            // update below.
            if(self.Template.type == CreatureTemplateType.Bombadier) {
                if(!self.dead) {
                    // The box starts at 250 on first use, and the ref keeps each decrement in it.
                    // Per tick the count drops by 1, a stun adds 1 back, and each tentacle in Fly
                    // mode takes 1 more. With two tentacles flying and no stun it falls by 3, so
                    // from 250 it first goes below zero on tick 84 (250 − 252 = −2); with none
                    // flying it takes 251 ticks.
                    ref int timeLeft = ref countdowns.GetValue(self, _ => new StrongBox<int>(250)).Value;
                    timeLeft--;
                    SeedBoomAbstract boom = new SeedBoomAbstract(self.room.world, self.abstractCreature.pos, self.room.game.GetNewID());
                    if(self.Stunned)
                        timeLeft++;
                    for (int i = 0; i < self.tentacles.Length; i++) {
                        if (self.tentacles[i].mode == VultureTentacle.Mode.Fly) {
                            timeLeft--;
                        }
                    }
                    // The SeedBoom built above is realized and added to the room only here, at the
                    // vulture's abstract position, and the count restarts at 250.
                    if(timeLeft < 0) {
                        boom.RealizeInRoom();
                        self.room.abstractRoom.AddEntity(boom);
                        timeLeft = 250;
                    }
                }
            }

            orig(self, eu);
        };

        On.Vulture.DropMask += (orig, self, violenceDir) => {

            // Other vultures keep the stock drop; for a Bombadier the stock method is never called
            // and the block below takes its place.
            if(self.Template.type != CreatureTemplateType.Bombadier) {
                orig(self, violenceDir);
            }

            if(self.Template.type == CreatureTemplateType.Bombadier) {

                // The state's mask flag makes the drop happen at most once; it is cleared before
                // the new mask is created.
                if(!((Vulture.VultureState)self.State).mask) {
                    return;
                }
                ((Vulture.VultureState)self.State).mask = false;

                // The abstract mask receives the vulture's ID random seed and its IsKing value.
                var abstractMask = new BoomMask.AbstractBoomMask(self.room.world, self.abstractCreature.pos, self.room.game.GetNewID(), self.abstractCreature.ID.RandomSeed, self.IsKing);

                self.room.abstractRoom.AddEntity(abstractMask);
                abstractMask.pos = self.abstractCreature.pos;
                abstractMask.RealizeInRoom();
                // After realizing, the mask is moved onto body chunk 4 and takes that chunk's
                // velocity plus the hit direction.
                abstractMask.realizedObject.firstChunk.HardSetPosition(self.bodyChunks[4].pos);
                abstractMask.realizedObject.firstChunk.vel = self.bodyChunks[4].vel + violenceDir;
                ((BoomMask)abstractMask.realizedObject).fallOffVultureMode = 1f;
                // When a killer is tagged, this vulture's memory of it is set to full dislike,
                // both lasting and temporary, and to full knowledge.
                if(self.killTag != null) {
                    SocialMemory.Relationship relationship = self.State.socialMemory.GetOrInitiateRelationship(self.killTag.ID);
                    relationship.like = -1f;
                    relationship.tempLike = -1f;
                    relationship.know = 1f;
                }
            }
        };

        On.Vulture.VultureThruster.Update += (orig, self, eu) => {
            // A Bombadier returns before the stock thruster update, so its thrusters never run it.
            if (self.vulture is Bombadier) { return; }
            orig(self, eu);
        };

        On.Vulture.Act += (orig, self, eu) => {

            orig(self, eu);
            // After the stock Act, an airborne Bombadier more than 300 pixels above the room's
            // height plays the summon sound on every Act call while there, pitched between 1.2 and
            // 3.7.
            if(self.Template.type == CreatureTemplateType.Bombadier) {
                if(self.AirBorne) {
                    if(self.mainBodyChunk.pos.y > self.room.PixelHeight + 300) {
                        self.room.PlaySound(SoundID.In_Room_Deer_Summoned, self.mainBodyChunk, false, 1f, UnityEngine.Random.value * 2.5f + 1.2f);
                    }
                }
            }
        };

        On.Vulture.VultureState.ctor += (orig, self, creature) => {
            orig(self, creature);
            // Runs after the stock constructor, so each wing's health is overwritten with 3.6 for
            // Bombadiers only.
            if(creature.creatureTemplate.type == CreatureTemplateType.Bombadier) {
                for (int i = 0; i < self.wingHealth.Length; i++) {
                    self.wingHealth[i] = 3.6f;
                }
            }
        };

        On.OverseerAbstractAI.HowInterestingIsCreature += (orig, self, testCrit) => {

            float interest = orig(self, testCrit);
            // The null-conditional leaves a null testCrit with the stock value. For a Bombadier
            // the stock value is replaced. A safari-owned overseer under MSC scores only its own
            // target (1, else 0). Otherwise the score is 0.25, a tenth of that when dead, times
            // room attraction and a seeded factor in 0.5 to 1.5. A live Bombadier with attraction
            // 1 and seeded random 0.5 stays at 0.25.
            if(testCrit?.creatureTemplate.type == CreatureTemplateType.Bombadier) {
                if (ModManager.MSC && self.safariOwner) {
                    if (testCrit != self.targetCreature) {
                        return 0f;
                    }
                    else {
                        return 1f;
                    }
                }
                interest = 0.25f;
                if (testCrit.state.dead) {
                    interest /= 10f;
                }
                interest *= testCrit.Room.AttractionValueForCreature(self.parent.creatureTemplate.type);
                interest *= Mathf.Lerp(0.5f, 1.5f, self.world.game.SeededRandom(self.parent.ID.RandomSeed + testCrit.ID.RandomSeed));
            }
            return interest;
        };

        // Detours the IsVulture getter found by reflection, so every caller of it also gets true
        // for the Bombadier type.
        new Hook(typeof(CreatureTemplate).GetMethod
                ("get_IsVulture", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public),
                new Func<Func<CreatureTemplate, bool>, CreatureTemplate, bool>((orig, self) => orig(self) || self.type == CreatureTemplateType.Bombadier)
            );

        On.ArenaCreatureSpawner.IsMajorCreature += (orig, type) => orig(type) || type == CreatureTemplateType.Bombadier;

        On.Scavenger.MeleeGetFree += (orig, self, target, eu) =>
        {
            List<Creature.Grasp> grabbedBy = self.grabbedBy;
            if (grabbedBy != null && grabbedBy.Count > 0)
            {
                Creature grabber = self.grabbedBy[0].grabber;
                // Only the first grasp is checked. When that grabber is a Bombadier the scavenger
                // is targeting, the stock escape is skipped except at counter 25, or for elites at
                // multiples of 75: an elite at 150 runs it, a non-elite at 75 does not.
                if (grabber != null && grabber == target && 
                    grabber.Template.type == CreatureTemplateType.Bombadier 
                    && self.grabbedAttackCounter != 25 
                    && !(self.Elite && self.grabbedAttackCounter % 75 == 0)
                    )
                {
                    return;
                }
            }
            orig(self, target, eu);
        };

        IL.ShortcutHandler.FlyingCreatureArrivedInRealizedRoom += (il) =>
        {
            ILCursor c = new ILCursor(il);
            ILLabel label = null;

            // Matches the comparison of the vessel creature's type with Vulture and its
            // branch-if-true, capturing that branch target.
            if (c.TryGotoNext(
                x => x.MatchLdarg(1),
                x => x.MatchLdfld<ShortcutHandler.Vessel>("creature"),
                x => x.MatchCallOrCallvirt<Creature>("get_abstractCreature"),
                x => x.MatchLdfld<AbstractCreature>("creatureTemplate"),
                x => x.MatchLdfld<CreatureTemplate>("type"),
                x => x.MatchLdsfld<CreatureTemplate.Type>("Vulture"),
                x => x.MatchCall(out _),
                x => x.MatchBrtrue(out label)) && label != null)
            {
                // Emitted at the cursor, this test sends a Bombadier to the same label the Vulture
                // check jumps to, so it takes the vulture arrival path; other types continue as
                // before.
                c.Emit(OpCodes.Ldarg_1);
                c.EmitDelegate<Func<ShortcutHandler.BorderVessel, bool>>(
                    (ShortcutHandler.BorderVessel self) =>
                        self.creature.abstractCreature.creatureTemplate.type == CreatureTemplateType.Bombadier
                    );
                c.Emit(OpCodes.Brtrue, label);
            }
            else
            {
                // On no match the method is left as it was and only this error is logged.
                BombadierPlugin.logger.LogError("Couldn't ILHook ShortcutHandler.FlyingCreatureArrivedInRealizedRoom!");
            }
        };

        // Checks a realized slugcat's grasps: spears, or scavenger bombs with MMF, mark it armed;
        // a BoomMask marks a mask at 2, and every item counts through CollectScore.
        On.ScavengerAI.IUseARelationshipTracker_UpdateDynamicRelationship += (orig, self, dRelation) =>
        {
            Creature rCreature = dRelation.trackerRep.representedCreature.realizedCreature;
            // The counter box starts at 0 for each scavenger AI, and the ref keeps increments in
            // it.
            ref int usedToVultureMask = ref usedToVultureMasks.GetValue(self, _ => new StrongBox<int>(0)).Value;
            int vultureMask = 0;

            // Only realized slugcats are rescanned; armed and mostValuableItem are reset first so
            // they reflect just the current grasps.
            if (dRelation.trackerRep.representedCreature.creatureTemplate.type == CreatureTemplate.Type.Slugcat && rCreature != null) 
            {
                (dRelation.state as ScavengerAI.ScavengerTrackState).armed = false;
                (dRelation.state as ScavengerAI.ScavengerTrackState).mostValuableItem = 0;

                for (int i = 0; i < rCreature.grasps.Length; i++)
                {
                    if (rCreature.grasps[i] != null)
                    {
                        if (rCreature.grasps[i].grabbed is Spear || (ModManager.MMF && rCreature.grasps[i].grabbed is ScavengerBomb))
                        {
                            (dRelation.state as ScavengerAI.ScavengerTrackState).armed = true;
                        }
                        else if (dRelation.trackerRep.representedCreature.realizedCreature.grasps[i].grabbed is BoomMask)
                        {
                            vultureMask = Math.Max(vultureMask, 2);
                        }
                        (dRelation.state as ScavengerAI.ScavengerTrackState).mostValuableItem = Math.Max((dRelation.state as ScavengerAI.ScavengerTrackState).mostValuableItem, (self.CollectScore(rCreature.grasps[i].grabbed, false)));
                    }
                }

                // With a mask held, returns Ignores at 0.9 for a mask of 2, otherwise 0.6, scaled
                // down by InverseLerp(1200, 600, counter): full below 600 and zero at 1200.
                if (vultureMask > 0 && usedToVultureMask < 1200)
                {
                    // The counter rises before scaling: going from 899 to 900 with a held BoomMask
                    // gives Ignores at 0.9 × InverseLerp(1200, 600, 900) = 0.45.
                    ++usedToVultureMask;
                    return new CreatureTemplate.Relationship(
                                CreatureTemplate.Relationship.Type.Ignores, (vultureMask == 2 ? 0.9f : 0.6f) *
                                Mathf.InverseLerp(1200f, 600f, usedToVultureMask)
                            );
                }
                // With no mask, or once the count reaches 1200, the stock relationship applies.
                return orig(self, dRelation);
            }
            return orig(self, dRelation);
        };

        // Replaces the stock response to slugcats: a visible BoomMask or vulture mask scares most
        // lizards, otherwise the lizard decides from how much it likes the player.
        On.LizardAI.IUseARelationshipTracker_UpdateDynamicRelationship += (orig, self, dRelation) =>
        {
            Creature rCreature = dRelation.trackerRep.representedCreature.realizedCreature;
            // For slugcats the stock method is never called; every other creature type reaches it
            // at the end.
            if (dRelation.trackerRep.representedCreature.creatureTemplate.type == CreatureTemplate.Type.Slugcat)
            {
                // With no track state, the mask check is skipped and the result comes from liking
                // alone.
                if (dRelation.state != null)
                {
                    // The mask level is recomputed only with visual contact; without it, the value
                    // stored on the track state from an earlier update is used.
                    if (dRelation.trackerRep.VisualContact && dRelation.trackerRep.representedCreature.realizedCreature != null)
                    {
                        (dRelation.state as LizardAI.LizardTrackState).vultureMask = 0;

                        if (dRelation.trackerRep.representedCreature.realizedCreature.grasps != null)
                        {
                            for (int i = 0; i < dRelation.trackerRep.representedCreature.realizedCreature.grasps.Length; i++)
                            {
                                if (dRelation.trackerRep.representedCreature.realizedCreature.grasps[i] != null)
                                {
                                    // A BoomMask counts as level 1, the same as a non-king vulture
                                    // mask.
                                    if (dRelation.trackerRep.representedCreature.realizedCreature.grasps[i].grabbed is BoomMask)
                                    {
                                        (dRelation.state as LizardAI.LizardTrackState).vultureMask = Math.Max((dRelation.state as LizardAI.LizardTrackState).vultureMask, 1);
                                    }
                                    else if (rCreature.grasps[i].grabbed is VultureMask)
                                    {
                                        (dRelation.state as LizardAI.LizardTrackState).vultureMask = Math.Max((dRelation.state as LizardAI.LizardTrackState).vultureMask, (rCreature.grasps[i].grabbed as VultureMask).King ? 2 : 1);
                                    }
                                }
                            }
                        }
                    }

                    // Black and red lizards ignore masks; the lizard's own usedToVultureMask ends
                    // the effect at 700 updates.
                    if((dRelation.state as LizardAI.LizardTrackState).vultureMask > 0 && self.creature.creatureTemplate.type != CreatureTemplate.Type.BlackLizard
                        && self.creature.creatureTemplate.type != CreatureTemplate.Type.RedLizard && self.usedToVultureMask < 700)
                    {
                        // The counter rises before use: reaching 650 with a king mask, a non-green
                        // lizard gets Afraid at 0.9 × InverseLerp(700, 600, 650) = 0.45.
                        ++self.usedToVultureMask;
                        // A king's vulture mask gives 2 (0.4 green, 0.9 other lizards); any other
                        // mask 1 (0.8 blue, 0.6 other lizards).
                        return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, (((dRelation.state as LizardAI.LizardTrackState).vultureMask == 2) ? ((self.creature.creatureTemplate.type == CreatureTemplate.Type.GreenLizard) ? 0.4f : 0.9f) : ((self.creature.creatureTemplate.type == CreatureTemplate.Type.BlueLizard) ? 0.8f : 0.6f)) * (Mathf.InverseLerp(700f, 600f, self.usedToVultureMask)));
                    }
                }

                float like = self.LikeOfPlayer(dRelation.trackerRep);
                // With co-op and friendly lizards, the highest like among all non-permanently-dead
                // players is used.
                if (ModManager.CoopAvailable && RWCustom.Custom.rainWorld.options.friendlyLizards)
                {
                    foreach (AbstractCreature abstractCreature in self.lizard.abstractCreature.world.game.NonPermaDeadPlayers)
                    {
                        Tracker.CreatureRepresentation creatureRepresentation = self.tracker.RepresentationForCreature(abstractCreature, false);
                        like = Mathf.Max(self.LikeOfPlayer(creatureRepresentation), like);
                    }
                }
                CreatureTemplate.Relationship result;
                if (like < 0.5f)
                {
                    // Below 0.5 the lizard hunts, harder the lower the like: like −0.25 gives
                    // InverseLerp(0.5, −1, −0.25) = 0.5, and an aggression exponent of 2 makes the
                    // intensity 0.25. At 0.5 or more it ignores the player.
                    result = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Eats, Mathf.Pow(Mathf.InverseLerp(0.5f, -1f, like), self.lizard.lizardParams.aggressionCurveExponent));
                }
                else
                {
                    result = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Ignores, 0f);
                }
                return result;
            }
            return orig(self, dRelation);
        };


        On.VultureAI.IUseARelationshipTracker_UpdateDynamicRelationship += VultureAITweaks;

        On.ScavengerAI.CollectScore_PhysicalObject_bool += ScavengerCollectScore;
    }// End of On.hook.Apply

    public static CreatureTemplate.Relationship VultureAITweaks(On.VultureAI.orig_IUseARelationshipTracker_UpdateDynamicRelationship orig, 
                            VultureAI vulAI, RelationshipTracker.DynamicRelationship dynamRelat)
    {
        CreatureTemplate.Type tempType = vulAI.vulture.Template.type;

        Creature checkCreature = dynamRelat.trackerRep.representedCreature.realizedCreature;

        // Only a Bombadier sees a dead MirosBird as food at 0.7; a live one, any other creature,
        // or an unrealized one (null fails the type test) gets the stock relationship.
        if (tempType == CreatureTemplateType.Bombadier)
        {
            if (checkCreature is MirosBird)
            {
                if (checkCreature.dead)
                {
                    return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Eats, 0.7f);
                }
            }
            
        }

        return orig(vulAI, dynamRelat);
    }//End of bombadier hooks in VultureAI

    public static int ScavengerCollectScore(On.ScavengerAI.orig_CollectScore_PhysicalObject_bool orig, ScavengerAI self, PhysicalObject obj, bool weaponFiltered)
    {
        // A BoomMask always scores 10, whatever weaponFiltered is; the scavenger hook above uses
        // this score for mostValuableItem.
        if (obj is BoomMask)
        {
            return 10;
        }

        return orig(self, obj, weaponFiltered);
    }

    internal static void Explode(PhysicalObject self)
    {
        // Effects center 35% of the way from the chunk's current position toward its last one.
        Vector2 vector = Vector2.Lerp(self.firstChunk.pos, self.firstChunk.lastPos, 0.35f);

        Color explosionColor = new Color(1f, 0.4f, 0.3f);

        // The room gets soot, two lights, spikes and a shock wave, then the Explosion itself,
        // which is passed this object twice, followed by the bomb sound, an in-game noise from
        // this object and a screen shake at the same point.
        self.room.AddObject(new SootMark(self.room, vector, 80f, true));
        self.room.AddObject(new Explosion.ExplosionLight(vector, 280f, 1f, 7, explosionColor));
        self.room.AddObject(new Explosion.ExplosionLight(vector, 230f, 1f, 3, Color.magenta));
        self.room.AddObject(new ExplosionSpikes(self.room, vector, 14, 30f, 9f, 7f, 170f, explosionColor));
        self.room.AddObject(new ShockWave(vector, 400f, 0.045f, 8, false));
        self.room.AddObject(new Explosion(self.room, self, vector, 7, 250f, 6.2f, 2f, 280f, 0.25f, self, 0.7f, 160f, 1f));
        self.room.PlaySound(SoundID.Bomb_Explode, vector);

        self.room.InGameNoise(new Noise.InGameNoise(vector, 9000f, self, 1f));
        
        self.room.ScreenMovement(new Vector2?(vector), default, 1.3f);
    }//End of Vulture explode
}//End of class
