// Stand-in for the game's own classes, part one: extensible enums, templates, the world, rooms, objects and saving.
// Plain bodies only, enough for the mod's changes to be seen against them.
using System;
using System.Collections.Generic;
using System.Linq;
using Fisobs.Core;
using Fisobs.Creatures;
using Fisobs.Items;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

public abstract class ExtEnumBase
{
    public readonly string value;
    protected ExtEnumBase(string value) => this.value = value;
    public override string ToString() => value;
    public override bool Equals(object obj) => obj is ExtEnumBase other && other.GetType() == GetType() && other.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public static bool operator ==(ExtEnumBase a, ExtEnumBase b) => a is null ? b is null : a.Equals(b);
    public static bool operator !=(ExtEnumBase a, ExtEnumBase b) => !(a == b);
}

public class ExtEnum<T> : ExtEnumBase where T : ExtEnum<T>
{
    public static readonly List<T> values = new();
    static ExtEnum() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
    public ExtEnum(string value, bool register = false) : base(value) { if (register) values.Add((T)this); }
    public void Unregister() => values.Remove((T)this);
}

public enum SoundID { Vulture_Mask_Pick_Up, Vulture_Mask_Terrain_Impact, In_Room_Deer_Summoned, Bomb_Explode }

public static class ModManager
{
    public static bool MSC, MMF, CoopAvailable;
    public class Mod { public string id; }
}

public class RainWorld
{
    public class Options { public bool friendlyLizards; }
    public Options options = new();
    public void OnModsInit() => On.RainWorld.onModsInit.Run(this);
    public void UnloadResources() => On.RainWorld.unloadResources.Run(this);
    public void OnModsDisabled(ModManager.Mod[] newlyDisabledMods) => On.RainWorld.onModsDisabled.Run(this, newlyDisabledMods);
}

public class MultiplayerUnlocks
{
    public class SandboxUnlockID : ExtEnum<SandboxUnlockID> { public SandboxUnlockID(string value, bool register = false) : base(value, register) { } }
    public static readonly List<SandboxUnlockID> CreatureUnlockList = new();
}

public struct PathCost
{
    public enum Legality { Allowed, Unwanted, IllegalTile, Unallowed }
    public float resistance;
    public Legality legality;
    public PathCost(float resistance, Legality legality) { this.resistance = resistance; this.legality = legality; }
}

public class CreatureTemplate
{
    public class Type : ExtEnum<Type>
    {
        public Type(string value, bool register = false) : base(value, register) { }
        public static readonly Type Slugcat = new("Slugcat", true), Vulture = new("Vulture", true), KingVulture = new("KingVulture", true),
            LizardTemplate = new("LizardTemplate", true), GreenLizard = new("GreenLizard", true), BlueLizard = new("BlueLizard", true),
            RedLizard = new("RedLizard", true), BlackLizard = new("BlackLizard", true), WhiteLizard = new("WhiteLizard", true),
            CyanLizard = new("CyanLizard", true), Salamander = new("Salamander", true), CicadaA = new("CicadaA", true),
            Centipede = new("Centipede", true), RedCentipede = new("RedCentipede", true), Scavenger = new("Scavenger", true),
            DaddyLongLegs = new("DaddyLongLegs", true), BrotherLongLegs = new("BrotherLongLegs", true), BigSpider = new("BigSpider", true),
            SpitterSpider = new("SpitterSpider", true), DropBug = new("DropBug", true), BigNeedleWorm = new("BigNeedleWorm", true),
            SmallNeedleWorm = new("SmallNeedleWorm", true), EggBug = new("EggBug", true), JetFish = new("JetFish", true),
            BigEel = new("BigEel", true), MirosBird = new("MirosBird", true), Overseer = new("Overseer", true);
    }
    public enum WaterRelationship { AirOnly, AirAndSurface, Amphibious, WaterOnly }
    public struct Relationship
    {
        public enum Type { Ignores, Eats, Afraid, Attacks }
        public Type type;
        public float intensity;
        public Relationship(Type type, float intensity) { this.type = type; this.intensity = intensity; }
    }

    public Type type, preBakedPathingAncestor;
    public string name;
    public CreatureTemplate ancestor;
    public Relationship defaultRelationship = new(Relationship.Type.Ignores, 0f);
    public Dictionary<Type, Relationship> relationships = new();
    public Dictionary<string, PathCost> pathCosts = new();
    public Dictionary<Creature.DamageType, float> damageResistances = new(), stunResistances = new();
    public float baseDamageResistance = 1f, baseStunResistance = 1f, instantDeathDamageLimit = float.MaxValue, offScreenSpeed, bodySize = 1f,
        visualRadius, movementBasedVision, waterVision, throughSurfaceVision, dangerousToPlayer, communityInfluence, lungCapacity;
    public int abstractedLaziness, grasps = 2, shortcutSegments = 1, meatPoints;
    public bool AI, wormGrassImmune, canSwim, canFly, stowFoodInDen, hibernateOffScreen, socialMemory, BlizzardAdapted, BlizzardWanderer;
    public WaterRelationship waterRelationship;

    public CreatureTemplate(Type type) { this.type = preBakedPathingAncestor = type; name = type.value; AI = type != Type.Slugcat; }
    public Relationship CreatureRelationship(Type other) => relationships.TryGetValue(other, out var r) ? r : defaultRelationship;
    public CreatureTemplate Clone()
    {
        var t = (CreatureTemplate)MemberwiseClone();
        t.relationships = new(relationships);
        t.pathCosts = new(pathCosts);
        t.damageResistances = new(damageResistances);
        t.stunResistances = new(stunResistances);
        return t;
    }
    static readonly HookChain<Func<CreatureTemplate, bool>> isVulture = new(t => t.type == Type.Vulture || t.type == Type.KingVulture,
        Hook.Of(typeof(CreatureTemplate).GetProperty(nameof(IsVulture)).GetMethod));
    public bool IsVulture => isVulture.Run(this);
}

public static class StaticWorld
{
    public static readonly Dictionary<CreatureTemplate.Type, CreatureTemplate> creatureTemplates = new();
    public static CreatureTemplate GetCreatureTemplate(CreatureTemplate.Type type) => creatureTemplates[type];

    /// <summary>Makes the game's templates, then each critob's template, then each critob's relationships.</summary>
    public static void InitStaticWorld()
    {
        creatureTemplates.Clear();
        foreach (var type in CreatureTemplate.Type.values) creatureTemplates[type] = new CreatureTemplate(type);
        var critobs = Content.All<Critob>();
        foreach (var critob in critobs) { var t = critob.CreateTemplate(); creatureTemplates[t.type] = t; }
        foreach (var critob in critobs) critob.EstablishRelationships();
    }
}

public static class WorldLoader
{
    /// <summary>A creature name from a world file: a registered critob's alias, else the type's own name.</summary>
    public static CreatureTemplate.Type CreatureTypeFromString(string name) =>
        Content.All<Critob>().FirstOrDefault(c => c.WorldFileAliases().Contains(name))?.Type ?? CreatureTemplate.Type.values.FirstOrDefault(t => t.value == name);
}

public struct EntityID
{
    public int spawner, number;
    public EntityID(int spawner, int number) { this.spawner = spawner; this.number = number; }
    public int RandomSeed => number;
    public override string ToString() => $"ID.{spawner}.{number}";
    public static EntityID FromString(string s) { var p = s.Split('.'); return new(int.Parse(p[1]), int.Parse(p[2])); }
}

public struct WorldCoordinate
{
    public int room, x, y, abstractNode;
    public WorldCoordinate(int room, int x, int y, int abstractNode) { this.room = room; this.x = x; this.y = y; this.abstractNode = abstractNode; }
    public string SaveToString() => $"{room}.{x}.{y}.{abstractNode}";
    public static WorldCoordinate FromString(string s) { var p = s.Split('.').Select(int.Parse).ToArray(); return new(p[0], p[1], p[2], p[3]); }
}

public struct HSLColor
{
    public float hue, saturation, lightness;
    public HSLColor(float hue, float saturation, float lightness) { this.hue = hue; this.saturation = saturation; this.lightness = lightness; }
    public Color rgb
    {
        get
        {
            float c = (1f - Math.Abs(2f * lightness - 1f)) * saturation, h = (hue % 1f + 1f) % 1f * 6f, x = c * (1f - Math.Abs(h % 2f - 1f)), m = lightness - c / 2f;
            var (r, g, b) = h < 1f ? (c, x, 0f) : h < 2f ? (x, c, 0f) : h < 3f ? (0f, c, x) : h < 4f ? (0f, x, c) : h < 5f ? (x, 0f, c) : (c, 0f, x);
            return new Color(r + m, g + m, b + m);
        }
    }
}

public class RainWorldGame
{
    public readonly World world;
    public readonly ShortcutHandler shortcuts;
    public readonly List<AbstractCreature> NonPermaDeadPlayers = new();
    int lastID;
    public RainWorldGame() { world = new World(this); shortcuts = new ShortcutHandler(this); }
    public EntityID GetNewID() => new(-1, ++lastID);
    public float SeededRandom(int seed)
    {
        var saved = UnityEngine.Random.state;
        UnityEngine.Random.InitState(seed);
        float value = UnityEngine.Random.value;
        UnityEngine.Random.state = saved;
        return value;
    }
}

public class World
{
    public readonly RainWorldGame game;
    public readonly List<AbstractRoom> abstractRooms = new();
    public World(RainWorldGame game) => this.game = game;
    /// <summary>
    /// Uses the coordinate's room number directly as the list index, whereas the game's World
    /// subtracts its first room index first.
    /// </summary>
    public AbstractRoom GetAbstractRoom(WorldCoordinate pos) => abstractRooms[pos.room];
}

public class AbstractRoom
{
    public readonly string name;
    public readonly int index;
    public Room realizedRoom;
    public readonly List<AbstractPhysicalObject> entities = new();
    public readonly Dictionary<CreatureTemplate.Type, float> creatureAttraction = new();
    public AbstractRoom(string name, int index) { this.name = name; this.index = index; }
    public void AddEntity(AbstractPhysicalObject entity) => entities.Add(entity);
    public float AttractionValueForCreature(CreatureTemplate.Type type) => creatureAttraction.TryGetValue(type, out var v) ? v : 1f;
}

public class AImap
{
    /// <summary>Tiles to the nearest solid tile: only the bottom row is solid.</summary>
    public int getTerrainProximity(IntVector2 pos) => pos.y;
}

/// <summary>A realized room of width by height tiles of 20 pixels; its bottom row is solid floor.</summary>
public class Room
{
    public const float FloorY = 20f;
    public readonly RainWorldGame game;
    public readonly World world;
    public readonly AbstractRoom abstractRoom;
    public readonly AImap aimap;
    public readonly int width, height;
    public readonly List<UpdatableAndDeletable> updateList = new();
    public readonly List<(SoundID id, Vector2 pos, float volume, float pitch)> playedSounds = new();
    public readonly List<Noise.InGameNoise> noises = new();
    public readonly List<Vector2?> screenMovements = new();
    public Room(RainWorldGame game, string name, int width, int height)
    {
        this.game = game;
        world = game.world;
        this.width = width;
        this.height = height;
        aimap = new AImap();
        abstractRoom = new AbstractRoom(name, world.abstractRooms.Count) { realizedRoom = this };
        world.abstractRooms.Add(abstractRoom);
    }
    public float PixelHeight => height * 20f;
    public Vector2 MiddleOfTile(WorldCoordinate pos) => new(pos.x * 20f + 10f, pos.y * 20f + 10f);
    public WorldCoordinate GetWorldCoordinate(Vector2 pos) => new(abstractRoom.index, (int)(pos.x / 20f), (int)(pos.y / 20f), -1);
    /// <summary>
    /// Always 0 here, as if the room were fully lit, while the game's rooms work darkness out from
    /// their lighting.
    /// </summary>
    public float Darkness(Vector2 pos) => 0f;
    /// <summary>
    /// Always 0 here, so no position ever counts as lit by a light source, unlike in the game.
    /// </summary>
    public float LightSourceExposure(Vector2 pos) => 0f;
    public void AddObject(UpdatableAndDeletable obj) { obj.room = this; updateList.Add(obj); }
    /// <summary>
    /// Only records the call in playedSounds for tests to read, whereas the game actually plays the
    /// sound.
    /// </summary>
    public void PlaySound(SoundID id, Vector2 pos, float vol = 1f, float pitch = 1f) => playedSounds.Add((id, pos, vol, pitch));
    /// <summary>
    /// The loop flag is dropped and the sound is pinned to the chunk's position at the time of the
    /// call, whereas in the game a sound played on a chunk follows that chunk.
    /// </summary>
    public void PlaySound(SoundID id, BodyChunk chunk, bool loop = false, float vol = 1f, float pitch = 1f) => PlaySound(id, chunk.pos, vol, pitch);
    /// <summary>
    /// Only records the noise in noises, whereas in the game creatures in the room can hear it.
    /// </summary>
    public void InGameNoise(Noise.InGameNoise noise) => noises.Add(noise);
    /// <summary>
    /// The bump and shake values are ignored and only the position is recorded, whereas the game
    /// moves and shakes the camera.
    /// </summary>
    public void ScreenMovement(Vector2? pos, Vector2 bump, float shake) => screenMovements.Add(pos);
    /// <summary>Ticks every object in the room, those added during the tick too, then drops the deleted ones.</summary>
    public void Update()
    {
        for (int i = 0; i < updateList.Count; i++) if (!updateList[i].slatedForDeletetion) updateList[i].Update(true);
        updateList.RemoveAll(o => o.slatedForDeletetion);
    }
}

public class Noise
{
    public struct InGameNoise
    {
        public Vector2 pos;
        public float strength, interesting;
        public PhysicalObject sourceObject;
        public InGameNoise(Vector2 pos, float strength, PhysicalObject sourceObject, float interesting) { this.pos = pos; this.strength = strength; this.sourceObject = sourceObject; this.interesting = interesting; }
    }
}

public abstract class UpdatableAndDeletable
{
    public Room room;
    public bool slatedForDeletetion;
    public virtual void Update(bool eu) { }
    public void Destroy() => slatedForDeletetion = true;
}

/// <summary>
/// These effect objects keep none of their arguments and draw nothing, whereas in the game they are
/// visible effects.
/// </summary>
public class SootMark : UpdatableAndDeletable { public SootMark(Room room, Vector2 pos, float rad, bool bigSprite) { } }
public class ExplosionSpikes : UpdatableAndDeletable { public ExplosionSpikes(Room room, Vector2 pos, int spikes, float innerRad, float lifeTime, float width, float length, Color color) { } }
public class ShockWave : UpdatableAndDeletable { public ShockWave(Vector2 pos, float size, float intensity, int lifeTime, bool highLayer) { } }

public class Explosion : UpdatableAndDeletable
{
    public class ExplosionLight : UpdatableAndDeletable { public ExplosionLight(Vector2 pos, float rad, float alpha, int lifeTime, Color color) { } }
    public readonly PhysicalObject sourceObject;
    public readonly Vector2 pos;
    public readonly float rad, force, damage, stun;
    readonly int lifeTime;
    int frame;
    public Explosion(Room room, PhysicalObject sourceObject, Vector2 pos, int lifeTime, float rad, float force, float damage, float stun, float deafen,
        PhysicalObject killTagHolder, float killTagHolderDmgFactor, float minStun, float backgroundNoise)
    {
        // The deafen, killTagHolder, killTagHolderDmgFactor, minStun and backgroundNoise arguments
        // are accepted but never stored or used here.
        this.room = room; this.sourceObject = sourceObject; this.pos = pos; this.lifeTime = lifeTime; this.rad = rad; this.force = force; this.damage = damage; this.stun = stun;
    }
    /// <summary>On its first update it hits each creature within its radius with explosion violence that falls off with distance.</summary>
    public override void Update(bool eu)
    {
        if (frame++ == 0)
        {
            // Only creatures in updateList are hit, each one once, through the first of its chunks
            // inside the radius, whereas the game's explosions also throw loose items about.
            foreach (var creature in room.updateList.OfType<Creature>().ToList())
            {
                var chunk = creature.bodyChunks.FirstOrDefault(c => Vector2.Distance(c.pos, pos) < rad);
                if (chunk == null) continue;
                float near = 1f - Vector2.Distance(chunk.pos, pos) / rad;
                creature.Violence(null, Custom.DirVec(pos, chunk.pos) * force * near, chunk, null, Creature.DamageType.Explosion, damage * near, stun * near);
            }
        }
        if (frame >= lifeTime) Destroy();
    }
}

public class BodyChunk
{
    public PhysicalObject owner;
    public int index;
    public Vector2 pos, lastPos, vel;
    public float rad, mass;
    public IntVector2 ContactPoint;
    public BodyChunk(PhysicalObject owner, int index, Vector2 pos, float rad, float mass) { this.owner = owner; this.index = index; this.pos = lastPos = pos; this.rad = rad; this.mass = mass; }
    public void HardSetPosition(Vector2 newPos) { pos = lastPos = newPos; vel = default; }
}

public class AbstractPhysicalObject
{
    public class AbstractObjectType : ExtEnum<AbstractObjectType>
    {
        public AbstractObjectType(string value, bool register = false) : base(value, register) { }
        public static readonly AbstractObjectType Creature = new("Creature", true), VultureMask = new("VultureMask", true);
    }
    public World world;
    public AbstractObjectType type;
    public PhysicalObject realizedObject;
    public WorldCoordinate pos;
    public EntityID ID;
    public string[] unrecognizedAttributes;
    public AbstractPhysicalObject(World world, AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID)
    {
        this.world = world; this.type = type; this.realizedObject = realizedObject; this.pos = pos; this.ID = ID;
    }
    public AbstractRoom Room => world.GetAbstractRoom(pos);
    /// <summary>
    /// The base does nothing here, so an object of a plain type never gets a realized object,
    /// whereas the game creates one for its own object types.
    /// </summary>
    public virtual void Realize() { }
    public void RealizeInRoom()
    {
        Realize();
        realizedObject?.PlaceInRoom(Room.realizedRoom);
    }
    public override string ToString() => $"{ID}<oA>{type}<oA>{pos.SaveToString()}";
}

public static class SaveState
{
    public static string SetCustomData(AbstractPhysicalObject obj, string text) => text;

    /// <summary>Reads a saved object back: a registered type goes to its fisob, with the fields after the position as CustomData.</summary>
    public static AbstractPhysicalObject AbstractPhysicalObjectFromString(World world, string objString)
    {
        var fields = objString.Split("<oA>");
        var type = new AbstractPhysicalObject.AbstractObjectType(fields[1]);
        var id = EntityID.FromString(fields[0]);
        var pos = WorldCoordinate.FromString(fields[2]);
        return Content.Get<Fisob>(type) is { } fisob
            ? fisob.Parse(world, new EntitySaveData(type, id, pos, string.Join("<oA>", fields.Skip(3))), null)
            : new AbstractPhysicalObject(world, type, null, pos, id);
    }
}

public static class SaveUtils
{
    public static string AppendUnrecognizedStringAttrs(string text, string separator, string[] attrs) => attrs == null ? text : text + separator + string.Join(separator, attrs);
}

namespace RWCustom
{
    public struct IntVector2
    {
        public int x, y;
        public IntVector2(int x, int y) { this.x = x; this.y = y; }
    }

    public static class Custom
    {
        public static RainWorld rainWorld = new();
        public static Vector2 DegToVec(float deg) => new(MathF.Sin(deg * MathF.PI / 180f), MathF.Cos(deg * MathF.PI / 180f));
        public static float VecToDeg(Vector2 v) => MathF.Atan2(v.x, v.y) * 180f / MathF.PI;
        public static Vector2 DirVec(Vector2 from, Vector2 to) => (to - from).normalized;
        public static Vector2 PerpendicularVector(Vector2 v) { v = v.normalized; return new(-v.y, v.x); }
        public static Vector2 PerpendicularVector(Vector2 a, Vector2 b) => PerpendicularVector(b - a);
        public static float DistanceToLine(Vector2 p, Vector2 a, Vector2 b) { var d = DirVec(a, b); return (p.x - a.x) * d.y - (p.y - a.y) * d.x; }
        public static Vector2 RNV() => DegToVec(UnityEngine.Random.value * 360f);
        public static int IntClamp(int v, int min, int max) => Math.Clamp(v, min, max);
        public static float LerpMap(float v, float fromA, float fromB, float toA, float toB) => Mathf.Lerp(toA, toB, Mathf.InverseLerp(fromA, fromB, v));
        public static float LerpMap(float v, float fromA, float fromB, float toA, float toB, float exponent) => Mathf.Lerp(toA, toB, Mathf.Pow(Mathf.InverseLerp(fromA, fromB, v), exponent));
        public static float LerpAndTick(float from, float to, float lerp, float tick)
        {
            from = Mathf.Lerp(from, to, lerp);
            return from < to ? Mathf.Min(from + tick, to) : Mathf.Max(from - tick, to);
        }
    }
}

namespace DevInterface
{
    public class RoomAttractivenessPanel { public enum Category { LikesOutside, Flying, Dark } }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public static class CreatureTemplateType
        {
            public static readonly CreatureTemplate.Type SpitLizard = new("SpitLizard"), EelLizard = new("EelLizard"), ScavengerElite = new("ScavengerElite");
        }
    }
}
