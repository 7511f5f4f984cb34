using System.Collections;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using BepInEx;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bombardier.Tests;

/// <summary>
/// The host's part, done once: BepInEx finds the plug-in class in the mod's assembly, creates and enables it,
/// then the game initialises mods and makes its templates.
/// </summary>
static class Host
{
    public static readonly string ModId = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "modinfo.json"))).RootElement.GetProperty("id").GetString();
    public static readonly RainWorld RainWorld = new();
    public static readonly BaseUnityPlugin Plugin = Enable();

    static BaseUnityPlugin Enable()
    {
        var type = typeof(Bombadier).Assembly.GetTypes().Single(t => t.IsSubclassOf(typeof(BaseUnityPlugin)));
        var plugin = (BaseUnityPlugin)Activator.CreateInstance(type);
        type.GetMethod("OnEnable").Invoke(plugin, null);
        RainWorld.OnModsInit();
        StaticWorld.InitStaticWorld();
        return plugin;
    }
}

/// <summary>A game with one room of 60 by 40 tiles, as the host sets one up.</summary>
sealed class Scene
{
    public readonly RainWorldGame Game = new();
    public readonly Room Room;
    public Scene()
    {
        _ = Host.Plugin;
        Room = new Room(Game, "TEST", 60, 40);
    }
    public AbstractCreature Abstract(Kind type, int x = 30, int y = 2) => new(Game.world,
        StaticWorld.creatureTemplates.TryGetValue(type, out var t) ? t : new CreatureTemplate(type), null, new WorldCoordinate(0, x, y, -1), Game.GetNewID());
    public T Spawn<T>(Kind type, int x = 30, int y = 2) where T : Creature
    {
        var creature = Abstract(type, x, y);
        creature.RealizeInRoom();
        return (T)creature.realizedCreature;
    }
    public BoomMask Mask(int colorSeed, int y = 2)
    {
        var mask = new BoomMask.AbstractBoomMask(Game.world, new WorldCoordinate(0, 30, y, -1), Game.GetNewID(), colorSeed, true);
        mask.RealizeInRoom();
        return (BoomMask)mask.realizedObject;
    }
    public void Tick(int ticks = 1)
    {
        for (int i = 0; i < ticks; i++) Room.Update();
    }
    public T[] All<T>() => Room.updateList.OfType<T>().ToArray();

    /// <summary>What the creature's AI makes of another that it sees.</summary>
    public static Relationship Relation(Creature who, Creature other, bool seen = true) => Relation(who, other.abstractCreature, seen);
    public static Relationship Relation(Creature who, AbstractCreature other, bool seen = true)
    {
        var ai = who.abstractCreature.abstractAI.RealAI;
        var rep = new Tracker.CreatureRepresentation(other, seen);
        ai.tracker.creatures.Add(rep);
        RelationshipTracker.TrackedCreatureState state = ai is ScavengerAI ? new ScavengerAI.ScavengerTrackState() : new LizardAI.LizardTrackState();
        return ((IUseARelationshipTracker)ai).UpdateDynamicRelationship(new RelationshipTracker.DynamicRelationship(rep, state));
    }

    public static float Health(Creature creature) => ((HealthState)creature.State).health;
}

/// <summary>A second copy of the stand-ins and the mod, so that disabling the mod leaves the other tests' copy alone.</summary>
sealed class Isolated : AssemblyLoadContext
{
    protected override Assembly Load(AssemblyName name) =>
        name.Name is "stubs" or "bombardier" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;

    /// <summary>The names in a static list of this copy of the stand-ins.</summary>
    public string[] Names(string type, string field) => ((IEnumerable)LoadFromAssemblyName(new AssemblyName("stubs")).GetType(type)
        .GetField(field, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null)).Cast<object>().Select(o => o.ToString()).ToArray();
}
