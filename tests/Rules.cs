/*
 * Pins down the rules behind the job tests, mostly by setting a Bombadier or BoomMask case beside
 * the cases that must differ: stunned, dead or plain vultures, other lizard kinds, fresh
 * scavengers, and sitting or swimming players. ModManager.MSC and the StaticWorld templates are
 * global, so the tests that switch MSC on restore it in finally. The test that rebuilds
 * StaticWorld with MSC on rebuilds it again afterwards.
 */
using MoreSlugcats;
using static bombardier.Tests.Scene;

namespace bombardier.Tests;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class Rules
{
    /// <summary>
    /// Spawns one vulture of the given type, lets setUp change it, then ticks up to 300 times. It
    /// returns the tick on which the first SeedBoom appears, or 0 if none does.
    /// </summary>
    static int TicksToFirstBomb(Kind type, Action<Vulture> setUp)
    {
        var scene = new Scene();
        setUp(scene.Spawn<Vulture>(type));
        for (int tick = 1; tick <= 300; tick++)
        {
            scene.Tick();
            if (scene.All<SeedBoom>().Length > 0) return tick;
        }
        return 0;
    }

    [Fact]
    public void The_bomb_countdown_runs_faster_in_flight_and_stops_while_stunned_dead_or_a_plain_vulture()
    {
        // In fly mode the first bomb comes on tick 84, against tick 251 in the job test. A long
        // stun, death or a plain Vulture give no bomb in 300 ticks.
        Assert.Equal(84, TicksToFirstBomb(CreatureTemplateType.Bombadier, v => { foreach (var wing in v.tentacles) wing.mode = VultureTentacle.Mode.Fly; }));
        Assert.Equal(0, TicksToFirstBomb(CreatureTemplateType.Bombadier, v => v.stun = 1000));
        Assert.Equal(0, TicksToFirstBomb(CreatureTemplateType.Bombadier, v => v.Die()));
        Assert.Equal(0, TicksToFirstBomb(Kind.Vulture, v => { }));
    }

    [Fact]
    public void Lizards_fear_a_seen_mask_unless_black_or_red_less_with_use_and_else_go_by_their_like_of_the_player()
    {
        var scene = new Scene();
        var player = scene.Spawn<Player>(Kind.Slugcat);
        player.Grab(scene.Mask(3), 0);
        Assert.Equal(new Relationship(Feeling.Afraid, 0.8f), Relation(scene.Spawn<Lizard>(Kind.BlueLizard), player));
        // Eats at (1/3)^0.9 is the fall-back relation that black and red lizards, and a green
        // lizard that has not seen the mask, hold toward the masked player.
        var eats = new Relationship(Feeling.Eats, Mathf.Pow(1f / 3f, 0.9f));
        foreach (var kind in new[] { Kind.BlackLizard, Kind.RedLizard }) Assert.Equal(eats, Relation(scene.Spawn<Lizard>(kind), player));
        Assert.Equal(eats, Relation(scene.Spawn<Lizard>(Kind.GreenLizard), player, seen: false));
        var green = scene.Spawn<Lizard>(Kind.GreenLizard);
        ((LizardAI)green.abstractCreature.abstractAI.RealAI).usedToVultureMask = 649;
        Assert.Equal(0.3f, Relation(green, player).intensity, 4);
        ((LizardAI)green.abstractCreature.abstractAI.RealAI).usedToVultureMask = 700;
        Assert.Equal(eats, Relation(green, player));
        // Once it likes the player fully, the lizard ignores the player at intensity 0.
        green.State.socialMemory.GetOrInitiateRelationship(player.abstractCreature.ID).like = 1f;
        Assert.Equal(new Relationship(Feeling.Ignores, 0f), Relation(green, player));
    }

    [Fact]
    public void Each_scavenger_gets_used_to_the_mask_on_its_own_count()
    {
        var scene = new Scene();
        var player = scene.Spawn<Player>(Kind.Slugcat);
        player.Grab(scene.Mask(3), 0);
        var used = scene.Spawn<Scavenger>(Kind.Scavenger);
        // After 899 calls, the next call gives this scavenger an intensity of 0.45, half the 0.9
        // that a fresh scavenger still gives.
        for (int i = 0; i < 899; i++) Relation(used, player);
        Assert.Equal(0.45f, Relation(used, player).intensity, 4);
        Assert.Equal(0.9f, Relation(scene.Spawn<Scavenger>(Kind.Scavenger), player).intensity);
    }

    [Fact]
    public void A_held_scavenger_strikes_a_Bombadier_only_as_its_counter_rule_allows()
    {
        var scene = new Scene();
        // Spawns a grabber holding a new scavenger with the given counter, lets the scavenger try
        // MeleeGetFree, and reports whether the holder lost health.
        bool Strikes(Kind grabber, Kind kind, int counter)
        {
            var holder = scene.Spawn<Vulture>(grabber);
            var scavenger = scene.Spawn<Scavenger>(kind);
            holder.Grab(scavenger, 0);
            scavenger.grabbedAttackCounter = counter;
            scavenger.MeleeGetFree(holder, true);
            return Health(holder) < 1f;
        }
        var elite = MoreSlugcatsEnums.CreatureTemplateType.ScavengerElite;
        // An elite scavenger strikes a Bombadier at 25 and 150 but not at 50, and an ordinary one
        // does not at 75; against a plain Vulture, an ordinary scavenger strikes already at 10.
        Assert.Equal((true, true, false, false, true), (Strikes(CreatureTemplateType.Bombadier, elite, 25), Strikes(CreatureTemplateType.Bombadier, elite, 150),
            Strikes(CreatureTemplateType.Bombadier, elite, 50), Strikes(CreatureTemplateType.Bombadier, Kind.Scavenger, 75), Strikes(Kind.Vulture, Kind.Scavenger, 10)));
    }

    [Fact]
    public void With_safari_control_an_overseer_cares_only_for_its_own_target()
    {
        var scene = new Scene();
        var target = scene.Abstract(CreatureTemplateType.Bombadier);
        var ai = (OverseerAbstractAI)scene.Abstract(Kind.Overseer).abstractAI;
        ai.safariOwner = true;
        ai.targetCreature = target;
        Assert.NotEqual(1f, ai.HowInterestingIsCreature(target));
        // The finally resets the global flag so that later tests run without MSC.
        ModManager.MSC = true;
        try
        {
            Assert.Equal((1f, 0f), (ai.HowInterestingIsCreature(target), ai.HowInterestingIsCreature(scene.Abstract(CreatureTemplateType.Bombadier))));
        }
        finally { ModManager.MSC = false; }
    }

    [Fact]
    public void The_More_Slugcats_links_are_made_only_with_MSC()
    {
        _ = Host.Plugin;
        var spitLizard = MoreSlugcatsEnums.CreatureTemplateType.SpitLizard;
        Assert.Equal(Feeling.Ignores, StaticWorld.GetCreatureTemplate(CreatureTemplateType.Bombadier).CreatureRelationship(spitLizard).type);
        ModManager.MSC = true;
        try
        {
            // InitStaticWorld is run again after MSC is switched on, and once more in finally
            // after it is switched off.
            StaticWorld.InitStaticWorld();
            Assert.Equal(new Relationship(Feeling.Eats, 0.81f), StaticWorld.GetCreatureTemplate(CreatureTemplateType.Bombadier).CreatureRelationship(spitLizard));
        }
        finally
        {
            ModManager.MSC = false;
            StaticWorld.InitStaticWorld();
        }
    }

    [Fact]
    public void A_BoomMask_is_not_worn_sitting_swimming_or_away_from_the_face()
    {
        // Each case breaks one of the three conditions the job test meets: standing, a
        // non-swimming body mode and a hand moved to the face.
        foreach (var (standing, mode, handAtFace) in new[] { (false, Player.BodyModeIndex.Default, true), (true, Player.BodyModeIndex.Swimming, true), (true, Player.BodyModeIndex.Default, false) })
        {
            var scene = new Scene();
            var player = scene.Spawn<Player>(Kind.Slugcat);
            var mask = scene.Mask(1);
            (player.standing, player.bodyMode) = (standing, mode);
            player.InitiateGraphicsModule();
            player.Grab(mask, 0);
            scene.Tick(20);
            if (handAtFace) ((PlayerGraphics)player.graphicsModule).hands[0].pos = player.mainBodyChunk.pos;
            scene.Tick(30);
            Assert.Equal(0f, mask.donned);
        }
    }

    [Fact]
    public void A_loose_BoomMask_sounds_only_a_first_hard_landing_as_loud_as_its_speed()
    {
        var scene = new Scene();
        var mask = scene.Mask(1);
        var down = new IntVector2(0, -1);
        // Of the four impacts, only the first, hard at speed 6.5, plays the sound, at volume 0.6;
        // the later soft, non-hard and held ones play nothing.
        mask.TerrainImpact(0, down, 6.5f, true);
        mask.TerrainImpact(0, down, 3f, true);
        mask.TerrainImpact(0, down, 8f, false);
        scene.Spawn<Player>(Kind.Slugcat).Grab(mask, 0);
        mask.TerrainImpact(0, down, 8f, true);
        Assert.Equal(0.6f, Assert.Single(scene.Room.playedSounds, s => s.id == SoundID.Vulture_Mask_Terrain_Impact).volume, 4);
    }

    [Fact]
    public void A_BoomMask_saved_with_the_More_Slugcats_fields_keeps_its_colour_seed()
    {
        var scene = new Scene();
        var mask = scene.Mask(4321);
        // The mask is saved with MSC on and read back with MSC off.
        ModManager.MSC = true;
        string saved;
        try { saved = mask.AbstractMask.ToString(); }
        finally { ModManager.MSC = false; }
        Assert.Equal(4321, Assert.IsType<BoomMask.AbstractBoomMask>(SaveState.AbstractPhysicalObjectFromString(scene.Game.world, saved)).colorSeed);
    }

    [Fact]
    public void Disabling_another_mod_changes_nothing()
    {
        _ = Host.Plugin;
        // Disables a mod with another id.
        Host.RainWorld.OnModsDisabled(new[] { new ModManager.Mod { id = "someone.else" } });
        Assert.Equal(3, MultiplayerUnlocks.CreatureUnlockList.Count);
        Assert.Contains(CreatureTemplateType.Bombadier, Kind.values);
        Assert.Contains(SandboxUnlockID.BoomMask, MultiplayerUnlocks.SandboxUnlockID.values);
    }
}
