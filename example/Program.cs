// The host's part: loads the plug-in as BepInEx and the game would, then lets the stand-in game run the mod.
using System.Reflection;
using System.Text.Json;
using BepInEx;
using UnityEngine;

// 1. BepInEx finds the plug-in class in the mod's assembly, creates it and enables it; the game initialises mods.
var pluginType = Assembly.Load("bombardier").GetTypes().Single(t => t.IsSubclassOf(typeof(BaseUnityPlugin)));
var plugin = Activator.CreateInstance(pluginType);
pluginType.GetMethod("OnEnable").Invoke(plugin, null);
var rainWorld = new RainWorld();
rainWorld.OnModsInit();
StaticWorld.InitStaticWorld();
Console.WriteLine($"enabled {pluginType.Name}; unlocks: {string.Join(", ", MultiplayerUnlocks.CreatureUnlockList)}; atlas loaded: {Futile.atlasManager.DoesContainAtlas("Bombadier")}");

// 2. A world file names the creature by one of its aliases; it is spawned, realized and drawn.
var game = new RainWorldGame();
var room = new Room(game, "SKY_BOMB", 60, 40);
var slugcat = new AbstractCreature(game.world, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Slugcat), null, new WorldCoordinate(0, 25, 3, -1), game.GetNewID());
slugcat.RealizeInRoom();
var type = WorldLoader.CreatureTypeFromString("BomberVulture");
var creature = new AbstractCreature(game.world, StaticWorld.GetCreatureTemplate(type), null, new WorldCoordinate(0, 30, 3, -1), game.GetNewID());
creature.RealizeInRoom();
var vulture = (Vulture)creature.realizedCreature;
vulture.InitiateGraphicsModule();
var camera = new RoomCamera(room);
var leaser = new RoomCamera.SpriteLeaser(vulture.graphicsModule, camera);
vulture.graphicsModule.DrawSprites(leaser, camera, 1f, Vector2.zero);
Console.WriteLine($"spawned 'BomberVulture' as {type} ({vulture.GetType().Name}, {vulture.graphicsModule.GetType().Name}); sprites: {string.Join(" ", leaser.sprites.Select(s => s.element.name).Distinct())}");

// 3. The room ticks until the Bombadier drops a SeedBoom and the SeedBoom explodes.
PhysicalObject bomb = null;
for (int tick = 1; tick <= 1000 && bomb?.slatedForDeletetion != true; tick++)
{
    room.Update();
    if (bomb == null && (bomb = room.updateList.OfType<PhysicalObject>().FirstOrDefault(o => o.abstractPhysicalObject.type.value == "SeedBoom")) != null)
        Console.WriteLine($"tick {tick}: dropped a SeedBoom at {bomb.firstChunk.pos}");
    else if (bomb?.slatedForDeletetion == true)
        Console.WriteLine($"tick {tick}: the SeedBoom exploded at {bomb.firstChunk.pos}: {room.updateList.OfType<Explosion>().Count()} explosion, sound {room.playedSounds.Last().id}; Bombadier health {((HealthState)vulture.State).health}");
}

// A slugcat hits the Bombadier on the head, twice.
for (int hit = 0; hit < 2; hit++)
    vulture.Violence(slugcat.realizedCreature.mainBodyChunk, new Vector2(4f, 2f), vulture.bodyChunks[4], null, Creature.DamageType.Blunt, 0.05f, 0f);
var masks = room.abstractRoom.entities.Where(e => e.type.value == "BoomMask").ToList();
var saved = masks[0].ToString().Split("<oA>");
Console.WriteLine($"two head hits dropped {masks.Count} BoomMask at {masks[0].realizedObject.firstChunk.pos}; colour seed {saved[3]} (Bombadier ID seed {creature.ID.RandomSeed}); it now likes the slugcat {vulture.State.socialMemory.GetLike(slugcat.ID)}");

// 4. The player disables the mod that mod/modinfo.json describes.
var mod = new ModManager.Mod { id = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "modinfo.json"))).RootElement.GetProperty("id").GetString() };
rainWorld.OnModsDisabled(new[] { mod });
Console.WriteLine($"disabled {mod.id}; unlocks left: {MultiplayerUnlocks.CreatureUnlockList.Count}; Bombadier type registered: {CreatureTemplate.Type.values.Any(t => t.value == "Bombadier")}");
