/*
 * Runs one end-to-end check per feature of the mod: registration and atlas loading, disabling, the
 * Bombadier template and its critob answers, the spawned body and graphics, seed bombs dropping
 * and exploding, damage and sound behaviour, the mask drop, the worn mask, and how other creatures
 * treat both. Most tests build a fresh Scene, spawn creatures with Spawn, advance time with Tick
 * and read results through All, Health and Relation. The tests that only need registered content
 * read Host.Plugin instead. Saved objects are checked by passing their ToString output back
 * through SaveState.AbstractPhysicalObjectFromString.
 */
using System.Reflection;
using static bombardier.Tests.Scene;

namespace bombardier.Tests;

/// <summary>One short test a job of shared/JOBS.md, through the plug-in as the host enables it.</summary>
public class Jobs
{
    [Fact]
    public void Load_registers_each_content_once_and_loads_the_atlas_once()
    {
        // The read of Host.Plugin is discarded and kept only for its effect, so the assertions
        // below see the content as the enabled plug-in registered it.
        _ = Host.Plugin;
        Assert.IsType<BombadierCritob>(Content.Get<Critob>(CreatureTemplateType.Bombadier));
        Assert.IsType<SeedBoomFisob>(Content.Get<Fisob>(CreatureTemplateType.SeedBoom));
        Assert.IsType<BoomMaskFisob>(Content.Get<Fisob>(CreatureTemplateType.BoomMask));
        // Assert.Single with a value fails on a duplicate as well as on a missing entry, so this
        // proves each unlock was added exactly once.
        foreach (var unlock in new[] { SandboxUnlockID.Bombadier, SandboxUnlockID.SeedBoom, SandboxUnlockID.BoomMask })
            Assert.Single(MultiplayerUnlocks.CreatureUnlockList, unlock);
        // Reading the element back by name shows the atlas is loaded; a missing element throws
        // FutileException instead, as checked below.
        Assert.Equal("BVBody", Futile.atlasManager.GetElementWithName("BVBody").name);
        Host.RainWorld.OnModsInit(); // loading the atlas a second time would throw
        // After unloading, the lookup must throw, and the next OnModsInit must load the atlas
        // again instead of treating it as already loaded.
        Host.RainWorld.UnloadResources();
        Assert.Throws<FutileException>(() => Futile.atlasManager.GetElementWithName("BVBody"));
        Host.RainWorld.OnModsInit();
        // OnDisable is invoked by name through reflection, and a null logger afterwards shows that
        // its teardown ran.
        Host.Plugin.GetType().GetMethod("OnDisable").Invoke(Host.Plugin, null);
        Assert.Null(BombadierPlugin.logger);
    }

    [Fact]
    public void Disabling_the_mod_takes_out_its_unlocks_and_unregisters_its_values()
    {
        // Every step here goes through reflection on assemblies loaded by Isolated, not on the
        // types this test project references directly.
        var copy = new Isolated();
        // The plug-in type is the single type whose base type is named BaseUnityPlugin; Single
        // fails if there are none or several.
        var plugin = copy.LoadFromAssemblyName(new AssemblyName("bombardier")).GetTypes().Single(t => t.BaseType?.Name == "BaseUnityPlugin");
        plugin.GetMethod("OnEnable").Invoke(Activator.CreateInstance(plugin), null);
        // The three unlocks are the Bombadier, SeedBoom and BoomMask ones from the first test.
        Assert.Equal(3, copy.Names("MultiplayerUnlocks", "CreatureUnlockList").Length);
        var rainWorld = Activator.CreateInstance(copy.LoadFromAssemblyName(new AssemblyName("stubs")).GetType("RainWorld"));
        // Builds a one-element ModManager.Mod array by reflection and sets that mod's id to
        // Host.ModId, so OnModsDisabled finds this mod among the disabled ones.
        var mods = Array.CreateInstance(rainWorld.GetType().Assembly.GetType("ModManager+Mod"), 1);
        mods.SetValue(Activator.CreateInstance(mods.GetType().GetElementType()), 0);
        mods.GetType().GetElementType().GetField("id").SetValue(mods.GetValue(0), Host.ModId);
        rainWorld.GetType().GetMethod("OnModsDisabled").Invoke(rainWorld, new object[] { mods });
        // After disabling, the unlock list is empty, and the creature, object and sandbox unlock
        // names are gone from their value lists.
        Assert.Empty(copy.Names("MultiplayerUnlocks", "CreatureUnlockList"));
        Assert.DoesNotContain("Bombadier", copy.Names("CreatureTemplate+Type", "values"));
        Assert.DoesNotContain("BoomMask", copy.Names("AbstractPhysicalObject+AbstractObjectType", "values"));
        Assert.DoesNotContain("SeedBoom", copy.Names("MultiplayerUnlocks+SandboxUnlockID", "values"));
    }

    [Fact]
    public void The_Bombadier_template_builds_on_the_king_vulture_and_its_critob_answers_the_host()
    {
        _ = Host.Plugin;
        var t = StaticWorld.GetCreatureTemplate(CreatureTemplateType.Bombadier);
        Assert.Equal(Kind.KingVulture, t.ancestor.type);
        Assert.Equal((13.65f, 1.2f, 3.6f, 120f), (t.baseDamageResistance, t.damageResistances[Creature.DamageType.Explosion], t.baseStunResistance, t.stunResistances[Creature.DamageType.Explosion]));
        Assert.Equal((20.384f, true, 10f), (t.instantDeathDamageLimit, t.canFly, t.pathCosts["BetweenRooms"].resistance));
        // Relationships are checked both ways. The Bombadier eats slugcats at 0.5, fears
        // DaddyLongLegs at 1 and ignores its own kind, and a slugcat fears the Bombadier.
        Assert.Equal(new Relationship(Feeling.Eats, 0.5f), t.CreatureRelationship(Kind.Slugcat));
        Assert.Equal(new Relationship(Feeling.Afraid, 1f), t.CreatureRelationship(Kind.DaddyLongLegs));
        Assert.Equal(new Relationship(Feeling.Afraid, 1f), StaticWorld.GetCreatureTemplate(Kind.Slugcat).CreatureRelationship(t.type));
        Assert.Equal(new Relationship(Feeling.Ignores, 0f), t.CreatureRelationship(t.type));
        var critob = Content.Get<Critob>(t.type);
        Assert.Equal(("BV", new Color(0.75f, 0.15f, 0f)), (critob.DevtoolsMapName(null), critob.DevtoolsMapColor(null)));
        Assert.Equal(new[] { "BomberVulture", "Bombadier", "BOMBADIER", "Bombadier Vulture" }, critob.WorldFileAliases());
        // TileIsAllowed answers through the ref argument, so both flags start null and whatever is
        // left afterwards is the critob's answer. In the scene's room, tile (5, 1) is refused and
        // tile (5, 2) is allowed.
        bool? nearFloor = null, higher = null;
        critob.TileIsAllowed(new Scene().Room.aimap, new IntVector2(5, 1), ref nearFloor);
        critob.TileIsAllowed(new Scene().Room.aimap, new IntVector2(5, 2), ref higher);
        Assert.Equal((false, true), (nearFloor, higher));
        // Single also proves that the critob has only one sandbox unlock.
        Assert.Equal((Kind.KingVulture, 16, 16), (critob.ArenaFallback(), critob.SandboxUnlocks.Single().KillScore.Value, critob.ExpeditionScore()));
    }

    [Fact]
    public void A_spawned_Bombadier_is_a_masked_vulture_twice_the_size()
    {
        var scene = new Scene();
        var b = scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier);
        // The plain vulture is spawned at 50 to serve as the size reference for the body-chunk
        // comparison.
        var plain = scene.Spawn<Vulture>(Kind.Vulture, 50);
        var state = Assert.IsType<Vulture.VultureState>(b.State);
        Assert.True(state.mask);
        Assert.Equal(new[] { 3.6f, 3.6f }, state.wingHealth);
        Assert.IsType<VultureAbstractAI>(b.abstractCreature.abstractAI);
        Assert.IsType<VultureAI>(b.abstractCreature.abstractAI.RealAI);
        // Each of the first four body chunks has exactly twice the plain vulture's mass and
        // radius; for example, a chunk of mass m and radius r becomes 2m and 2r.
        for (int i = 0; i < 4; i++)
            Assert.Equal((2f * plain.bodyChunks[i].mass, 2f * plain.bodyChunks[i].rad), (b.bodyChunks[i].mass, b.bodyChunks[i].rad));
        Assert.All(b.tentacles, wing => Assert.Equal(270f, wing.idealLength));
        Assert.Equal((60f, 50f), (b.neck.idealLength, b.bodyChunkConnections[6].distance));
        Assert.Equal(new[] { 12f, 12f, 12f, 8f }, b.neck.tChunks.Select(c => c.rad));
        Assert.False(b.abstractCreature.HypothermiaImmune);
        Assert.Equal(new Color(0.75f, 0.15f, 0f), b.ShortCutColor());
    }

    [Fact]
    public void Bombadier_graphics_keep_every_other_feather_draw_from_the_atlas_and_fade_the_shields_on_death()
    {
        var scene = new Scene();
        var b = scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier);
        // Unity's generator is seeded before the graphics module is made and again before the two
        // fresh BombadierGraphics, so all three start from the same random state.
        UnityEngine.Random.InitState(5);
        b.InitiateGraphicsModule();
        var g = Assert.IsType<BombadierGraphics>(b.graphicsModule);
        Assert.Equal((5, 5, 2f / 9f), (g.feathersPerWing, g.wings.GetLength(1), g.wings[0, 1].wingPosition));
        UnityEngine.Random.InitState(5);
        // Fresh graphics for the same creature give the same colours, while graphics for a second
        // Bombadier give a different ColorB.
        Assert.Equal((g.ColorA, g.ColorB), (new BombadierGraphics(b).ColorA, new BombadierGraphics(b).ColorB));
        Assert.NotEqual(g.ColorB, new BombadierGraphics(scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier, 50)).ColorB);
        var camera = new RoomCamera(scene.Room);
        var leaser = new RoomCamera.SpriteLeaser(g, camera);
        scene.Tick();
        g.DrawSprites(leaser, camera, 1f, Vector2.zero);
        string Element(int sprite) => leaser.sprites[sprite].element.name;
        // After one draw, the body and the feather (1, 4) sprites use the mod's atlas elements,
        // the front shield of wing 0 uses its colour element, and the back shield of wing 1 shows
        // "Nada".
        Assert.Equal(("BVBody", "BVBodyColor", "Nada", "BoomWingSolid", "BoomWingColor"),
            (Element(g.BodySprite), Element(g.FrontShieldSprite(0)), Element(g.BackShieldSprite(1)), Element(g.FeatherSprite(1, 4)), Element(g.FeatherColorSprite(1, 4))));
        // The eye and mask element names end in the head graphic index, so they follow
        // headGraphic.
        Assert.Equal(($"BVEyes{g.headGraphic}", $"BombadierMask{g.headGraphic}"), (Element(g.EyesSprite), Element(g.MaskSprite)));
        Assert.Same(camera.ReturnFContainer("GrabShaders"), leaser.sprites[g.BackShieldSprite(0)].container);
        // Drawing again after death leaves the back shield at alpha 0.9, within three decimals.
        b.Die();
        g.DrawSprites(leaser, camera, 1f, Vector2.zero);
        Assert.Equal(0.9f, leaser.sprites[g.BackShieldSprite(0)].alpha, 3);
    }

    [Fact]
    public void Each_living_Bombadier_drops_a_SeedBoom_when_its_own_countdown_runs_out()
    {
        var scene = new Scene();
        // Two Bombadiers spawned at different positions each run their own countdown.
        scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier, 10);
        scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier, 50);
        // Nothing has dropped after 250 ticks, and on tick 251 each Bombadier drops one SeedBoom,
        // two in total.
        scene.Tick(250);
        Assert.Empty(scene.All<SeedBoom>());
        scene.Tick();
        Assert.Equal(2, scene.All<SeedBoom>().Length);
    }

    [Fact]
    public void A_SeedBoom_explodes_on_the_floor_and_spares_the_Bombadier_and_is_read_back_from_its_save()
    {
        var scene = new Scene();
        var b = scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier);
        var plain = scene.Spawn<Vulture>(Kind.Vulture, 32);
        // The bomb is created directly in room 0 at tile (31, 8), next to the plain vulture
        // spawned at 32, and is then realized there.
        var boom = new SeedBoomAbstract(scene.Game.world, new WorldCoordinate(0, 31, 8, -1), scene.Game.GetNewID());
        boom.RealizeInRoom();
        // Ticks until the bomb marks itself for deletion, for at most 100 ticks; the checks below
        // show it left the update list after falling below its starting tile.
        for (int tick = 0; tick < 100 && !boom.realizedObject.slatedForDeletetion; tick++) scene.Tick();
        Assert.DoesNotContain(boom.realizedObject, scene.Room.updateList);
        Assert.True(boom.realizedObject.firstChunk.pos.y < scene.Room.MiddleOfTile(boom.pos).y);
        Assert.Single(scene.All<Explosion>());
        Assert.Single(scene.All<SootMark>());
        Assert.Contains(scene.Room.playedSounds, s => s.id == SoundID.Bomb_Explode);
        // The Bombadier stays at full health while the nearby plain vulture loses some.
        Assert.Equal(1f, Health(b));
        Assert.True(Health(plain) < 1f);
        // The string from ToString is parsed back into a SeedBoomAbstract with the same ID and
        // position.
        var loaded = Assert.IsType<SeedBoomAbstract>(SaveState.AbstractPhysicalObjectFromString(scene.Game.world, boom.ToString()));
        Assert.Equal((boom.ID, boom.pos), (loaded.ID, loaded.pos));
    }

    [Fact]
    public void A_Bombadier_shrugs_off_explosions_mutes_its_jets_calls_from_high_up_and_explodes_once_on_death()
    {
        var scene = new Scene();
        var b = scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier);
        var plain = scene.Spawn<Vulture>(Kind.Vulture, 50);
        // An explosion hit of 5 damage leaves health at 1 and stun at 0.
        b.Violence(null, null, b.mainBodyChunk, null, Creature.DamageType.Explosion, 5f, 0f);
        Assert.Equal((1f, 0), (Health(b), b.stun));
        b.stun = 3;
        // A zero-damage blunt hit still raises a stun of 3 to 13.
        b.Violence(null, null, b.mainBodyChunk, null, Creature.DamageType.Blunt, 0f, 0f);
        Assert.Equal(13, b.stun);
        b.stun = 0;
        // Both thrusters are set to 5. After one tick the plain vulture's thrust is 4 and its jet
        // sound plays at volume 1, while the Bombadier keeps 5 and its jet sound stays silent.
        b.thrusters[0].thrust = plain.thrusters[0].thrust = 5;
        scene.Tick();
        Assert.Equal((5, 0f), (b.thrusters[0].thrust, b.jetSound.volume));
        Assert.Equal((4, 1f), (plain.thrusters[0].thrust, plain.jetSound.volume));
        // With the wings in fly mode, no call is heard at 290 above the room top, and exactly one
        // call is heard at 400, pitched between 1.2 and 3.7.
        foreach (var wing in b.tentacles) wing.mode = VultureTentacle.Mode.Fly;
        b.mainBodyChunk.HardSetPosition(new Vector2(600f, scene.Room.PixelHeight + 290f));
        scene.Tick();
        Assert.DoesNotContain(scene.Room.playedSounds, s => s.id == SoundID.In_Room_Deer_Summoned);
        b.mainBodyChunk.HardSetPosition(new Vector2(600f, scene.Room.PixelHeight + 400f));
        scene.Tick();
        Assert.InRange(Assert.Single(scene.Room.playedSounds, s => s.id == SoundID.In_Room_Deer_Summoned).pitch, 1.2f, 3.7f);
        // Calling Die twice still makes only one explosion.
        b.Die();
        b.Die();
        Assert.Single(scene.All<Explosion>());
    }

    [Fact]
    public void A_hit_on_the_masked_head_drops_one_BoomMask_and_makes_the_hitter_disliked()
    {
        var scene = new Scene();
        var b = scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier);
        var player = scene.Spawn<Player>(Kind.Slugcat, 25);
        var head = b.bodyChunks[4];
        // The head velocity (1, 2) plus the hit direction (4, 0) gives the mask's starting
        // velocity (5, 2).
        head.vel = new Vector2(1f, 2f);
        // Two head hits still drop only a single BoomMask.
        for (int hit = 0; hit < 2; hit++)
            b.Violence(player.mainBodyChunk, new Vector2(4f, 0f), head, null, Creature.DamageType.Blunt, 0.05f, 0f);
        var mask = Assert.Single(scene.All<BoomMask>());
        Assert.Equal((head.pos, new Vector2(5f, 2f)), (mask.firstChunk.pos, mask.firstChunk.vel));
        // The mask's colour seed is the Bombadier's ID random seed.
        Assert.Equal(b.abstractCreature.ID.RandomSeed, mask.AbstractMask.colorSeed);
        var memory = b.State.socialMemory.GetOrInitiateRelationship(player.abstractCreature.ID);
        Assert.Equal((-1f, 1f), (memory.like, memory.know));
        // A plain vulture hit the same way drops an ordinary VultureMask.
        var plain = scene.Spawn<Vulture>(Kind.Vulture, 50);
        plain.Violence(null, Vector2.zero, plain.bodyChunks[4], null, Creature.DamageType.Blunt, 0.05f, 0f);
        Assert.Single(scene.All<VultureMask>());
    }

    [Fact]
    public void A_BoomMask_comes_to_rest_is_worn_drawn_saved_and_scored()
    {
        var scene = new Scene();
        var mask = scene.Mask(77, y: 8);
        scene.Tick(60);
        // A contact y of -1 shows the mask rests on the floor.
        Assert.Equal(-1, mask.firstChunk.ContactPoint.y);
        Assert.InRange(mask.onGroundPos, -1, 1);
        Assert.Contains(scene.Room.playedSounds, s => s.id == SoundID.Vulture_Mask_Terrain_Impact);
        var player = scene.Spawn<Player>(Kind.Slugcat);
        // Standing, a graphics module and a hand at the face are all needed for wearing; the Rules
        // tests show that sitting, swimming or a hand away from the face keeps donned at 0.
        player.standing = true;
        player.InitiateGraphicsModule();
        player.Grab(mask, 0);
        Assert.Equal(SoundID.Vulture_Mask_Pick_Up, scene.Room.playedSounds.Last().id);
        scene.Tick(20);
        ((PlayerGraphics)player.graphicsModule).hands[0].pos = player.mainBodyChunk.pos;
        scene.Tick(30);
        Assert.True(mask.donned > 0.9f);
        var leaser = new RoomCamera.SpriteLeaser(mask, new RoomCamera(scene.Room));
        mask.DrawSprites(leaser, new RoomCamera(scene.Room), 1f, Vector2.zero);
        Assert.Equal(3, leaser.sprites.Count(s => s.element.name.StartsWith("BombadierMask")));
        // A second mask made with seed 77 has the same ColorA, so the colour follows the seed.
        Assert.Equal(scene.Mask(77).ColorA, mask.ColorA);
        var loaded = SaveState.AbstractPhysicalObjectFromString(scene.Game.world, mask.AbstractMask.ToString());
        Assert.Equal(77, Assert.IsType<BoomMask.AbstractBoomMask>(loaded).colorSeed);
        var properties = Content.Get<Fisob>(CreatureTemplateType.BoomMask).Properties(mask);
        // The start values are the opposite of the expected answers, so equality below proves that
        // each property method wrote its ref argument.
        bool throwable = true;
        var grabability = Player.ObjectGrabability.CantGrab;
        int collect = 0, pickUp = 0, use = 5;
        properties.Throwable(player, ref throwable);
        properties.Grabability(player, ref grabability);
        properties.ScavCollectScore(null, ref collect);
        properties.ScavWeaponPickupScore(null, ref pickUp);
        properties.ScavWeaponUseScore(null, ref use);
        Assert.Equal((false, Player.ObjectGrabability.OneHand, 10, 2, 0), (throwable, grabability, collect, pickUp, use));
    }

    [Fact]
    public void Other_creatures_heed_the_mask_spare_the_Bombadier_and_it_eats_dead_Miros_birds()
    {
        var scene = new Scene();
        var player = scene.Spawn<Player>(Kind.Slugcat);
        var mask = scene.Mask(3);
        player.Grab(mask, 0);
        var scavenger = scene.Spawn<Scavenger>(Kind.Scavenger);
        // A scavenger ignores the masked player at 0.9 but treats an unmasked slugcat as its
        // template says.
        Assert.Equal(new Relationship(Feeling.Ignores, 0.9f), Relation(scavenger, player));
        Assert.Equal(StaticWorld.GetCreatureTemplate(Kind.Scavenger).CreatureRelationship(Kind.Slugcat), Relation(scavenger, scene.Abstract(Kind.Slugcat)));
        Assert.Equal(10, ((ScavengerAI)scavenger.abstractCreature.abstractAI.RealAI).CollectScore(mask, false));
        // A green lizard fears a BoomMask wearer at 0.6, against 0.4 for a wearer of the king
        // vulture's mask below.
        Assert.Equal(new Relationship(Feeling.Afraid, 0.6f), Relation(scene.Spawn<Lizard>(Kind.GreenLizard), player));
        var kingMasked = scene.Spawn<Player>(Kind.Slugcat);
        scene.Spawn<Vulture>(Kind.KingVulture).DropMask(default);
        kingMasked.Grab(scene.All<VultureMask>().Single(), 0);
        Assert.Equal(new Relationship(Feeling.Afraid, 0.4f), Relation(scene.Spawn<Lizard>(Kind.GreenLizard), kingMasked));
        var b = scene.Spawn<Bombadier>(CreatureTemplateType.Bombadier);
        b.Grab(scavenger, 0);
        // Held by the Bombadier, an ordinary scavenger with counter 10 leaves it unhurt, while at
        // 25 it strikes.
        scavenger.grabbedAttackCounter = 10;
        scavenger.MeleeGetFree(b, true);
        Assert.Equal(1f, Health(b));
        scavenger.grabbedAttackCounter = 25;
        scavenger.MeleeGetFree(b, true);
        Assert.True(Health(b) < 1f);
        var miros = scene.Spawn<MirosBird>(Kind.MirosBird);
        // The Bombadier eats a living Miros bird at 0.2 and a dead one at 0.7.
        Assert.Equal(new Relationship(Feeling.Eats, 0.2f), Relation(b, miros));
        miros.Die();
        Assert.Equal(new Relationship(Feeling.Eats, 0.7f), Relation(b, miros));
    }

    [Fact]
    public void The_Bombadier_is_treated_as_a_vulture()
    {
        var scene = new Scene();
        Assert.True(StaticWorld.GetCreatureTemplate(CreatureTemplateType.Bombadier).IsVulture);
        Assert.False(StaticWorld.GetCreatureTemplate(Kind.Scavenger).IsVulture);
        Assert.True(ArenaCreatureSpawner.IsMajorCreature(CreatureTemplateType.Bombadier));
        var b = scene.Abstract(CreatureTemplateType.Bombadier);
        var lizard = scene.Abstract(Kind.GreenLizard);
        foreach (var creature in new[] { b, lizard })
        {
            creature.Realize();
            // Both creatures arrive through a border vessel; the Bombadier is placed above the
            // room top while the lizard comes in at half the room height.
            scene.Game.shortcuts.CreatureArrived(new ShortcutHandler.BorderVessel(creature.realizedCreature, scene.Room));
        }
        Assert.True(b.realizedCreature.mainBodyChunk.pos.y > scene.Room.PixelHeight);
        Assert.Equal(scene.Room.PixelHeight / 2f, lizard.realizedCreature.mainBodyChunk.pos.y);
        var overseer = scene.Abstract(Kind.Overseer);
        scene.Room.abstractRoom.creatureAttraction[Kind.Overseer] = 0.5f;
        // With creature attraction 0.5, the interest is 0.25 × 0.5 × a factor between 0.5 and 1.5,
        // seeded from both IDs, so it lies between 0.0625 and 0.1875.
        float expected = 0.25f * 0.5f * Mathf.Lerp(0.5f, 1.5f, scene.Game.SeededRandom(overseer.ID.RandomSeed + b.ID.RandomSeed));
        var ai = (OverseerAbstractAI)overseer.abstractAI;
        Assert.Equal(expected, ai.HowInterestingIsCreature(b), 5);
        // A dead Bombadier draws one tenth of that interest.
        b.state.dead = true;
        Assert.Equal(expected / 10f, ai.HowInterestingIsCreature(b), 5);
    }
}
