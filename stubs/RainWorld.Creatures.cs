// Stand-in for the game's own classes, part two: physical objects, creatures, their AI, graphics and shortcuts.
// Plain bodies only, enough for the mod's changes to be seen against them.
using System;
using System.Collections.Generic;
using System.Linq;
using Fisobs.Core;
using Fisobs.Creatures;
using Fisobs.Items;
using MoreSlugcats;
using RWCustom;
using UnityEngine;

public class PhysicalObject : UpdatableAndDeletable
{
    public class BodyChunkConnection
    {
        public BodyChunk chunk1, chunk2;
        public float distance;
        public BodyChunkConnection(BodyChunk chunk1, BodyChunk chunk2, float distance) { this.chunk1 = chunk1; this.chunk2 = chunk2; this.distance = distance; }
    }
    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public BodyChunkConnection[] bodyChunkConnections;
    public float gravity = 0.9f, airFriction = 1f, bounce, surfaceFriction, waterFriction, buoyancy;
    public int collisionLayer;
    public bool CollideWithTerrain = true, CollideWithObjects = true;
    public readonly List<Creature.Grasp> grabbedBy = new();
    public GraphicsModule graphicsModule;
    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject) => this.abstractPhysicalObject = abstractPhysicalObject;
    public BodyChunk firstChunk => bodyChunks[0];
    public virtual void PlaceInRoom(Room placeRoom)
    {
        placeRoom.AddObject(this);
        foreach (var c in bodyChunks) c.HardSetPosition(placeRoom.MiddleOfTile(abstractPhysicalObject.pos) + new Vector2(0f, 10f * c.index));
    }
    public virtual void InitiateGraphicsModule() { }
    public virtual void PickedUp(Creature upPicker) { }
    public virtual void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact) { }

    /// <summary>Gravity and velocity move each chunk; a chunk that reaches the floor stops there and reports the impact.</summary>
    public override void Update(bool eu)
    {
        foreach (var c in bodyChunks)
        {
            bool wasOnFloor = c.ContactPoint.y < 0;
            c.lastPos = c.pos;
            c.vel.y -= gravity;
            c.vel *= airFriction;
            c.pos += c.vel;
            c.ContactPoint = default;
            // The only terrain in this stub is one flat floor at Room.FloorY, with no walls,
            // ceilings or tile geometry, unlike the game, which collides chunks with the room's
            // tiles.
            if (CollideWithTerrain && c.pos.y - c.rad <= Room.FloorY)
            {
                float speed = -c.vel.y;
                c.pos.y = Room.FloorY + c.rad;
                c.vel.y = 0f;
                c.ContactPoint = new IntVector2(0, -1);
                TerrainImpact(c.index, new IntVector2(0, -1), speed, !wasOnFloor);
            }
        }
    }
}

public class PlayerCarryableItem : PhysicalObject
{
    public int blink;
    public Color color;
    public PlayerCarryableItem(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
}

public class Spear : PlayerCarryableItem { public Spear(AbstractPhysicalObject abstr) : base(abstr) { } }
public class ScavengerBomb : PlayerCarryableItem { public ScavengerBomb(AbstractPhysicalObject abstr) : base(abstr) { } }

public class VultureMask : PlayerCarryableItem
{
    public enum MaskType { NORMAL, KING, SCAV }
    public bool King;
    public VultureMask(AbstractPhysicalObject abstr) : base(abstr) => bodyChunks = new[] { new BodyChunk(this, 0, default, 5f, 0.14f) };
}

public class CreatureState
{
    public AbstractCreature creature;
    public bool dead;
    public SocialMemory socialMemory = new();
    public CreatureState(AbstractCreature creature) => this.creature = creature;
}

public class HealthState : CreatureState
{
    public float health = 1f;
    public HealthState(AbstractCreature creature) : base(creature) { }
}

public class SocialMemory
{
    public class Relationship { public EntityID subjectID; public float like, tempLike, know; }
    public readonly List<Relationship> relationShips = new();
    public Relationship GetOrInitiateRelationship(EntityID subjectID)
    {
        var r = relationShips.FirstOrDefault(r => r.subjectID.Equals(subjectID));
        if (r == null) relationShips.Add(r = new Relationship { subjectID = subjectID });
        return r;
    }
    public float GetLike(EntityID subjectID) => relationShips.FirstOrDefault(r => r.subjectID.Equals(subjectID))?.like ?? 0f;
}

public class AbstractCreature : AbstractPhysicalObject
{
    public CreatureTemplate creatureTemplate;
    public CreatureState state;
    public AbstractCreatureAI abstractAI;
    public bool HypothermiaImmune, superSizeMe;

    /// <summary>A registered type gets its state and abstract AI from its critob.</summary>
    public AbstractCreature(World world, CreatureTemplate creatureTemplate, Creature realizedCreature, WorldCoordinate pos, EntityID ID)
        : base(world, AbstractObjectType.Creature, realizedCreature, pos, ID)
    {
        this.creatureTemplate = creatureTemplate;
        var type = creatureTemplate.type;
        var critob = Content.Get<Critob>(type);
        state = critob != null ? critob.CreateState(this) : type == CreatureTemplate.Type.Vulture || type == CreatureTemplate.Type.KingVulture ? new Vulture.VultureState(this) : new HealthState(this);
        abstractAI = critob != null ? critob.CreateAbstractAI(this) : type == CreatureTemplate.Type.Overseer ? new OverseerAbstractAI(world, this) : creatureTemplate.AI ? new AbstractCreatureAI(world, this) : null;
    }
    public Creature realizedCreature => realizedObject as Creature;

    /// <summary>A registered type is realized with its critob's creature and AI, the rest with the game's own.</summary>
    public override void Realize()
    {
        if (realizedObject != null) return;
        var critob = Content.Get<Critob>(creatureTemplate.type);
        realizedObject = critob != null ? critob.CreateRealizedCreature(this) : StockCreature();
        if (creatureTemplate.AI && abstractAI != null) abstractAI.RealAI = critob != null ? critob.CreateRealizedAI(this) : StockAI();
    }
    Creature StockCreature()
    {
        var t = creatureTemplate.type;
        if (t == CreatureTemplate.Type.Slugcat) return new Player(this, world);
        if (t == CreatureTemplate.Type.Vulture || t == CreatureTemplate.Type.KingVulture) return new Vulture(this, world);
        if (t == CreatureTemplate.Type.Scavenger || t == MoreSlugcatsEnums.CreatureTemplateType.ScavengerElite) return new Scavenger(this, world);
        if (t == CreatureTemplate.Type.MirosBird) return new MirosBird(this, world);
        return Lizard.IsLizard(t) ? new Lizard(this, world) : new Creature(this, world);
    }
    ArtificialIntelligence StockAI() => realizedCreature switch
    {
        Vulture => new VultureAI(this, world),
        Scavenger => new ScavengerAI(this, world),
        Lizard => new LizardAI(this, world),
        _ => new ArtificialIntelligence(this, world),
    };
}

public class Appendage { public class Pos { } }

public class Creature : PhysicalObject
{
    public enum DamageType { Blunt, Stab, Bite, Water, Explosion, Electric }
    public class Grasp
    {
        public Creature grabber;
        public PhysicalObject grabbed;
        public int graspUsed;
        public Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed) { this.grabber = grabber; this.grabbed = grabbed; this.graspUsed = graspUsed; }
    }
    public Grasp[] grasps;
    public int stun;
    public AbstractCreature killTag;
    public Creature(AbstractCreature abstractCreature, World world) : base(abstractCreature)
    {
        grasps = new Grasp[Template.grasps];
        bodyChunks = new[] { new BodyChunk(this, 0, default, 10f, 1f) };
        bodyChunkConnections = new BodyChunkConnection[0];
    }
    public AbstractCreature abstractCreature => abstractPhysicalObject as AbstractCreature;
    public CreatureTemplate Template => abstractCreature.creatureTemplate;
    public CreatureState State => abstractCreature.state;
    public bool dead => State.dead;
    public bool Stunned => stun > 0;
    public BodyChunk mainBodyChunk => bodyChunks[0];
    public virtual Color ShortCutColor() => Color.white;

    /// <summary>Counts the stun down, keeps held objects at the body and the abstract position on the body's tile.</summary>
    public override void Update(bool eu)
    {
        base.Update(eu);
        if (stun > 0) stun--;
        foreach (var grasp in grasps) grasp?.grabbed.firstChunk.HardSetPosition(mainBodyChunk.pos);
        abstractCreature.pos = room.GetWorldCoordinate(mainBodyChunk.pos);
    }

    /// <summary>Damage and stun scaled by the template's resistances; kills when health runs out or at the instant-death limit.</summary>
    public virtual void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus)
    {
        if (source?.owner is Creature attacker) killTag = attacker.abstractCreature;
        damage /= Template.baseDamageResistance * (Template.damageResistances.TryGetValue(type, out var d) ? d : 1f);
        float stunResistance = Template.baseStunResistance * (Template.stunResistances.TryGetValue(type, out var s) ? s : 1f);
        stun = Math.Max(stun, (int)((damage * 30f + stunBonus) / stunResistance));
        if (State is HealthState health)
        {
            health.health -= damage;
            if (health.health <= 0f || damage >= Template.instantDeathDamageLimit) Die();
        }
    }
    public virtual void Die() => State.dead = true;
    public void Grab(PhysicalObject obj, int graspUsed)
    {
        grasps[graspUsed] = new Grasp(this, obj, graspUsed);
        obj.grabbedBy.Add(grasps[graspUsed]);
        obj.PickedUp(this);
    }
}

public class ChunkSoundEmitter { public float volume; }

public class Tentacle
{
    public class TentacleChunk { public float rad = 5f; }
    public Creature owner;
    public float idealLength;
    public TentacleChunk[] tChunks;
    public Tentacle(Creature owner, float idealLength, int chunks) { this.owner = owner; this.idealLength = idealLength; tChunks = Enumerable.Range(0, chunks).Select(_ => new TentacleChunk()).ToArray(); }
}

public class VultureTentacle : Tentacle
{
    public enum Mode { Climb, Fly }
    public Mode mode;
    public VultureTentacle(Vulture vulture, float idealLength) : base(vulture, idealLength, 6) { }
}

public class Vulture : Creature
{
    public class VultureState : HealthState
    {
        public bool mask;
        public float[] wingHealth;
        public VultureState(AbstractCreature creature) : base(creature) => On.Vulture.VultureState.construct.Run(this, creature);
        internal void StockCtor() { wingHealth = new[] { 1f, 1f }; mask = true; }
    }

    public class VultureThruster
    {
        public Vulture vulture;
        public int thrust;
        public VultureThruster(Vulture vulture) => this.vulture = vulture;
        public void Update(bool eu) => On.Vulture.VultureThruster.update.Run(this, eu);
        /// <summary>Pushes the body up while it has thrust left.</summary>
        internal void StockUpdate() { if (thrust > 0) { thrust--; vulture.mainBodyChunk.vel += new Vector2(0f, 2f); } }
    }

    public VultureTentacle[] tentacles;
    public Tentacle neck;
    public VultureThruster[] thrusters;
    public ChunkSoundEmitter jetSound = new();

    /// <summary>Five body chunks (4 is the head), seven connections, two wings, a neck and four thrusters.</summary>
    public Vulture(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        bodyChunks = Enumerable.Range(0, 5).Select(i => new BodyChunk(this, i, default, i == 4 ? 6f : 9f, i == 4 ? 0.3f : 1.2f)).ToArray();
        bodyChunkConnections = Enumerable.Range(0, 7).Select(i => new BodyChunkConnection(bodyChunks[i % 4], bodyChunks[(i + 1) % 5], 30f)).ToArray();
        tentacles = new[] { new VultureTentacle(this, 200f), new VultureTentacle(this, 200f) };
        neck = new Tentacle(this, 40f, 4);
        thrusters = Enumerable.Range(0, 4).Select(_ => new VultureThruster(this)).ToArray();
    }
    public bool IsKing => Template.type == CreatureTemplate.Type.KingVulture;
    public bool AirBorne => tentacles.Any(t => t.mode == VultureTentacle.Mode.Fly);
    public override void Update(bool eu) => On.Vulture.update.Run(this, eu);
    internal void StockUpdate(bool eu)
    {
        base.Update(eu);
        foreach (var thruster in thrusters) thruster.Update(eu);
        if (!dead && !Stunned) Act(eu);
        jetSound.volume = thrusters.Any(t => t.thrust > 0) ? 1f : 0f;
    }
    public void Act(bool eu) => On.Vulture.act.Run(this, eu);
    public void DropMask(Vector2 violenceDir) => On.Vulture.dropMask.Run(this, violenceDir);
    /// <summary>Clears the mask and leaves a plain vulture mask at the head.</summary>
    internal void StockDropMask(Vector2 violenceDir)
    {
        ((VultureState)State).mask = false;
        var mask = new VultureMask(new AbstractPhysicalObject(room.world, AbstractPhysicalObject.AbstractObjectType.VultureMask, null, abstractCreature.pos, room.game.GetNewID())) { King = IsKing };
        mask.abstractPhysicalObject.realizedObject = mask;
        room.abstractRoom.AddEntity(mask.abstractPhysicalObject);
        mask.PlaceInRoom(room);
        mask.firstChunk.HardSetPosition(bodyChunks[4].pos);
        mask.firstChunk.vel = bodyChunks[4].vel + violenceDir;
    }
    public override void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus)
    {
        base.Violence(source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);
        if (hitChunk?.index == 4 && ((VultureState)State).mask) DropMask(directionAndMomentum ?? default);
    }
    public override void InitiateGraphicsModule() => graphicsModule ??= new VultureGraphics(this);
}

public class Player : Creature
{
    public enum BodyModeIndex { Default, Stand, Crawl, ClimbingOnBeam, Swimming }
    public enum AnimationIndex { None, StandOnBeam }
    public enum ObjectGrabability { CantGrab, OneHand, BigOneHand, TwoHands, Drag }
    public struct InputPackage { public int x, y; }
    public bool standing;
    public BodyModeIndex bodyMode;
    public AnimationIndex animation;
    public InputPackage[] input = new InputPackage[10];
    public int eatCounter = 40;
    public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) =>
        bodyChunks = new[] { new BodyChunk(this, 0, default, 9f, 0.35f), new BodyChunk(this, 1, default, 8f, 0.35f) };
    public override void InitiateGraphicsModule() => graphicsModule ??= new PlayerGraphics(this);
}

public class Scavenger : Creature
{
    public int grabbedAttackCounter;
    public Scavenger(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
    public bool Elite => Template.type == MoreSlugcatsEnums.CreatureTemplateType.ScavengerElite;
    public void MeleeGetFree(Creature target, bool eu) => On.Scavenger.meleeGetFree.Run(this, target, eu);
    /// <summary>Hits the creature that holds it.</summary>
    internal void StockMeleeGetFree(Creature target) =>
        target.Violence(mainBodyChunk, Custom.DirVec(mainBodyChunk.pos, target.mainBodyChunk.pos) * 5f, target.mainBodyChunk, null, DamageType.Stab, 0.5f, 10f);
}

public class Lizard : Creature
{
    public class LizardBreedParams { public float aggressionCurveExponent = 0.9f; }
    public LizardBreedParams lizardParams = new();
    public Lizard(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
    public static bool IsLizard(CreatureTemplate.Type type) => type.value.EndsWith("Lizard") || type == CreatureTemplate.Type.Salamander;
}

public class MirosBird : Creature { public MirosBird(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { } }

public class AbstractCreatureAI
{
    public World world;
    public AbstractCreature parent;
    public ArtificialIntelligence RealAI;
    public AbstractCreatureAI(World world, AbstractCreature parent) { this.world = world; this.parent = parent; }
}

public class VultureAbstractAI : AbstractCreatureAI { public VultureAbstractAI(World world, AbstractCreature parent) : base(world, parent) { } }

public class OverseerAbstractAI : AbstractCreatureAI
{
    public bool safariOwner;
    public AbstractCreature targetCreature;
    public OverseerAbstractAI(World world, AbstractCreature parent) : base(world, parent) { }
    public float HowInterestingIsCreature(AbstractCreature testCrit) => On.OverseerAbstractAI.howInteresting.Run(this, testCrit);
    /// <summary>
    /// This stub scores a slugcat 1 and any other creature 0.1, while the game weighs many more
    /// factors.
    /// </summary>
    internal float StockHowInterestingIsCreature(AbstractCreature testCrit) => testCrit == null ? 0f : testCrit.creatureTemplate.type == CreatureTemplate.Type.Slugcat ? 1f : 0.1f;
}

public static class ArenaCreatureSpawner
{
    public static bool IsMajorCreature(CreatureTemplate.Type type) => On.ArenaCreatureSpawner.isMajor.Run(type);
    internal static bool StockIsMajorCreature(CreatureTemplate.Type type) => type == CreatureTemplate.Type.Vulture || type == CreatureTemplate.Type.KingVulture || type == CreatureTemplate.Type.MirosBird;
}

public class Tracker
{
    public class CreatureRepresentation
    {
        public AbstractCreature representedCreature;
        public bool VisualContact;
        public CreatureRepresentation(AbstractCreature representedCreature, bool visualContact) { this.representedCreature = representedCreature; VisualContact = visualContact; }
    }
    public readonly List<CreatureRepresentation> creatures = new();
    /// <summary>
    /// This stub ignores addIfMissing, so an untracked creature gives null even when it is true,
    /// unlike the game, which adds a representation in that case.
    /// </summary>
    public CreatureRepresentation RepresentationForCreature(AbstractCreature crit, bool addIfMissing) => creatures.FirstOrDefault(c => c.representedCreature == crit);
}

public class RelationshipTracker
{
    public class TrackedCreatureState { }
    public class DynamicRelationship
    {
        public Tracker.CreatureRepresentation trackerRep;
        public TrackedCreatureState state;
        public DynamicRelationship(Tracker.CreatureRepresentation trackerRep, TrackedCreatureState state) { this.trackerRep = trackerRep; this.state = state; }
    }
}

public interface IUseARelationshipTracker
{
    CreatureTemplate.Relationship UpdateDynamicRelationship(RelationshipTracker.DynamicRelationship dRelation);
}

public class ArtificialIntelligence
{
    public AbstractCreature creature;
    public Tracker tracker = new();
    public ArtificialIntelligence(AbstractCreature creature, World world) => this.creature = creature;
    /// <summary>The template's relationship toward the other creature.</summary>
    internal CreatureTemplate.Relationship StockRelationship(RelationshipTracker.DynamicRelationship dRelation) =>
        creature.creatureTemplate.CreatureRelationship(dRelation.trackerRep.representedCreature.creatureTemplate.type);
}

public class VultureAI : ArtificialIntelligence, IUseARelationshipTracker
{
    public Vulture vulture;
    public VultureAI(AbstractCreature creature, World world) : base(creature, world) => vulture = creature.realizedCreature as Vulture;
    CreatureTemplate.Relationship IUseARelationshipTracker.UpdateDynamicRelationship(RelationshipTracker.DynamicRelationship dRelation) => On.VultureAI.relationship.Run(this, dRelation);
}

public class ScavengerAI : ArtificialIntelligence, IUseARelationshipTracker
{
    public class ScavengerTrackState : RelationshipTracker.TrackedCreatureState { public bool armed; public int mostValuableItem; }
    public Scavenger scavenger;
    public ScavengerAI(AbstractCreature creature, World world) : base(creature, world) => scavenger = creature.realizedCreature as Scavenger;
    CreatureTemplate.Relationship IUseARelationshipTracker.UpdateDynamicRelationship(RelationshipTracker.DynamicRelationship dRelation) => On.ScavengerAI.relationship.Run(this, dRelation);
    public int CollectScore(PhysicalObject obj, bool weaponFiltered) => On.ScavengerAI.collectScore.Run(this, obj, weaponFiltered);
    /// <summary>What the object's Fisobs item properties score it, else 0.</summary>
    internal int StockCollectScore(PhysicalObject obj)
    {
        int score = 0;
        // This stub scores only objects whose Fisobs item properties set a score, so spears, bombs
        // and other stock items score 0, unlike the game. The weaponFiltered argument is not used
        // here.
        Content.Get<Fisob>(obj.abstractPhysicalObject.type)?.Properties(obj)?.ScavCollectScore(scavenger, ref score);
        return score;
    }
}

public class LizardAI : ArtificialIntelligence, IUseARelationshipTracker
{
    public class LizardTrackState : RelationshipTracker.TrackedCreatureState { public int vultureMask; }
    public Lizard lizard;
    public int usedToVultureMask;
    public LizardAI(AbstractCreature creature, World world) : base(creature, world) => lizard = creature.realizedCreature as Lizard;
    CreatureTemplate.Relationship IUseARelationshipTracker.UpdateDynamicRelationship(RelationshipTracker.DynamicRelationship dRelation) => On.LizardAI.relationship.Run(this, dRelation);
    /// <summary>The lizard's social memory of that player.</summary>
    public float LikeOfPlayer(Tracker.CreatureRepresentation player) => player == null ? 0f : creature.state.socialMemory.GetLike(player.representedCreature.ID);
}

public class ShortcutHandler
{
    public class Vessel
    {
        public Creature creature;
        public Room room;
        public Vessel(Creature creature, Room room) { this.creature = creature; this.room = room; }
    }
    public class BorderVessel : Vessel { public BorderVessel(Creature creature, Room room) : base(creature, room) { } }
    public readonly RainWorldGame game;
    public ShortcutHandler(RainWorldGame game) => this.game = game;

    /// <summary>Where the game brings a flying creature in: through the IL-hooked body when there is one.</summary>
    public void CreatureArrived(BorderVessel vessel)
    {
        if (IL.ShortcutHandler.flyingCreatureArrived is { } hooked) hooked(this, vessel);
        else FlyingCreatureArrivedInRealizedRoom(vessel);
    }
    /// <summary>Vultures come in from above the room, other flying creatures at its edge.</summary>
    public void FlyingCreatureArrivedInRealizedRoom(BorderVessel vessel)
    {
        if (vessel.creature.abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Vulture || vessel.creature.abstractCreature.creatureTemplate.type == CreatureTemplate.Type.KingVulture)
            Arrive(vessel, new Vector2(vessel.room.width * 10f, vessel.room.PixelHeight + 200f));
        else
            Arrive(vessel, new Vector2(0f, vessel.room.PixelHeight / 2f));
    }
    void Arrive(BorderVessel vessel, Vector2 at)
    {
        vessel.room.AddObject(vessel.creature);
        foreach (var c in vessel.creature.bodyChunks) c.HardSetPosition(at);
    }
}

public class RoomPalette { public Color blackColor; }

public interface IDrawable
{
    void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
    void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
    void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);
    void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner);
}

public class RoomCamera
{
    public class SpriteLeaser
    {
        public IDrawable drawableObject;
        public FSprite[] sprites;
        public SpriteLeaser(IDrawable drawableObject, RoomCamera rCam) { this.drawableObject = drawableObject; drawableObject.InitiateSprites(this, rCam); }
        public void CleanSpritesAndRemove() { foreach (var s in sprites) s.RemoveFromContainer(); }
    }
    public Room room;
    readonly Dictionary<string, FContainer> containers = new();
    public RoomCamera(Room room) => this.room = room;
    public FContainer ReturnFContainer(string layerName) => containers.TryGetValue(layerName, out var c) ? c : containers[layerName] = new FContainer();
}

public class GraphicsModule : IDrawable
{
    public PhysicalObject owner;
    public GraphicsModule(PhysicalObject owner) => this.owner = owner;
    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) { }
    public virtual void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) { }
    public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) { }
    public virtual void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner) { }
}

public class PlayerGraphics : GraphicsModule
{
    public class BodyPart { public Vector2 pos, lastPos; }
    public BodyPart[] hands = { new(), new() };
    public BodyPart head = new();
    public Vector2[,] drawPositions = new Vector2[2, 2];
    public Vector2 lookDirection, lastLookDir;
    public PlayerGraphics(Player owner) : base(owner) { }
}

public class VultureFeather
{
    public float wingPosition;
    public VultureFeather(float wingPosition) => this.wingPosition = wingPosition;
}

/// <summary>Ten feathers a wing, plain elements for every sprite, all in the Midground container.</summary>
public class VultureGraphics : GraphicsModule
{
    public Vulture vulture;
    public int feathersPerWing = 10, headGraphic;
    public VultureFeather[,] wings;
    public HSLColor ColorA = new(0.6f, 0.5f, 0.5f), ColorB = new(0.6f, 0.5f, 0.3f);
    public bool shadowMode, spritesInShadowMode;
    public VultureGraphics(Vulture ow) : base(ow)
    {
        vulture = ow;
        wings = new VultureFeather[2, feathersPerWing];
        for (int w = 0; w < 2; w++) for (int i = 0; i < feathersPerWing; i++) wings[w, i] = new VultureFeather(i / (feathersPerWing - 1f));
    }
    public int BodySprite => 0;
    public int FrontShieldSprite(int side) => 1 + side;
    public int BackShieldSprite(int side) => 3 + side;
    public int EyesSprite => 5;
    public int MaskSprite => 6;
    public int FeatherSprite(int wing, int feather) => 7 + 2 * (wing * feathersPerWing + feather);
    public int FeatherColorSprite(int wing, int feather) => FeatherSprite(wing, feather) + 1;
    public int TotalSprites => 7 + 4 * feathersPerWing;
    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = Enumerable.Range(0, TotalSprites).Select(_ => new FSprite("pixel")).ToArray();
        AddToContainer(sLeaser, rCam, null);
    }
    /// <summary>Picks headGraphic 0 to 8 from the head's angle to the body and puts every sprite at the body.</summary>
    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
        Vector2 body = Vector2.Lerp(vulture.bodyChunks[0].lastPos, vulture.bodyChunks[0].pos, timeStacker);
        Vector2 head = Vector2.Lerp(vulture.bodyChunks[4].lastPos, vulture.bodyChunks[4].pos, timeStacker);
        headGraphic = Custom.IntClamp(Mathf.RoundToInt(Mathf.Abs(Custom.VecToDeg(Custom.DirVec(body, head))) / 180f * 8f), 0, 8);
        foreach (var s in sLeaser.sprites) { s.x = body.x - camPos.x; s.y = body.y - camPos.y; }
    }
    public override void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
        newContatiner ??= rCam.ReturnFContainer("Midground");
        foreach (var s in sLeaser.sprites) newContatiner.AddChild(s);
    }
}
