/*
 * Registers the Bombadier with the Fisobs creature framework. It supplies the icon, sandbox and
 * expedition scoring, devtools display, world-file names, path template and relationships. It also
 * provides the factories that build its realized creature, AI, abstract AI and state.
 * CreateTemplate starts from the King Vulture formula and then overrides individual template
 * fields. EstablishRelationships sets both how this creature treats others and how they treat it.
 * The constructor also calls Hooks.Apply, so the hooks are installed whenever this object is
 * constructed.
 */
using Fisobs.Core;
using System.Collections.Generic;
using DevInterface;
using UnityEngine;
using RWCustom;
using Fisobs.Creatures;
using Fisobs.Sandbox;

namespace bombardier;

sealed class BombadierCritob : Critob
{
    internal BombadierCritob() : base(CreatureTemplateType.Bombadier)
    {
        Icon = new SimpleIcon("Vulture_icon", new Color(0.75f, 0.3f, 0.00f));

        LoadedPerformanceCost = 100f;

        SandboxPerformanceCost = new SandboxPerformanceCost(1.1f, 0.65f);
        // The sandbox kill score defaults to 16, the same figure ExpeditionScore returns.
        RegisterUnlock(KillScore.Configurable(16), SandboxUnlockID.Bombadier);
        Hooks.Apply();
    }
    public override int ExpeditionScore() => 16;
    public override Color DevtoolsMapColor(AbstractCreature acrit) => new(0.75f, 0.15f, 0f);

    public override string DevtoolsMapName(AbstractCreature acrit) => "BV";

    public override IEnumerable<string> WorldFileAliases() => new[] { "BomberVulture", "Bombadier", "BOMBADIER", "Bombadier Vulture" };

    public override void TileIsAllowed(AImap map, IntVector2 tilePos, ref bool? allow)
    {
        // Only tiles whose terrain proximity is above 1 are allowed, so a tile at proximity 1,
        // right next to terrain, is rejected.
        allow = map.getTerrainProximity(tilePos) > 1;
    }

    public override IEnumerable<RoomAttractivenessPanel.Category?> DevtoolsRoomAttraction() => new RoomAttractivenessPanel.Category?[] { RoomAttractivenessPanel.Category.LikesOutside, RoomAttractivenessPanel.Category.Flying, RoomAttractivenessPanel.Category.Dark };

    public override CreatureTemplate CreateTemplate()
    {
        // The formula starts from KingVulture, but its prebaked pathing comes from MirosBird.
        // BetweenRooms connections cost 10 against 1 for Standard, so routes that change rooms
        // weigh far more than moves inside a room.
        var cfg = new CreatureFormula(CreatureTemplate.Type.KingVulture, Type, "Bombadier")
        {
            TileResistances = new()
            {
                Air = new (1f, PathCost.Legality.Allowed),
                OffScreen = new (1f, PathCost.Legality.Allowed),
            },
            ConnectionResistances = new()
            {
                Standard = new(1f, PathCost.Legality.Allowed),
                OutsideRoom = new(1f, PathCost.Legality.Allowed),
                SkyHighway = new(2f, PathCost.Legality.Allowed),
                OffScreenMovement = new(3f, PathCost.Legality.Allowed),
                BetweenRooms = new(10f, PathCost.Legality.Allowed),
            },
            DefaultRelationship = new(CreatureTemplate.Relationship.Type.Ignores, 0.0f),
            DamageResistances = new()
            {
                Base = 13.65f,
                Explosion = 1.2f,
                Electric = 0.8f
            },
            StunResistances = new()
            {
                Base = 3.6f,
                Explosion = 120f,
                Electric = 0.57f
            },
            HasAI = true,
            Pathing = PreBakedPathing.Ancestral(CreatureTemplate.Type.MirosBird)
        };
        // Fields the formula does not cover are set directly on the built template before it is
        // returned.
        var t = cfg.IntoTemplate();
        t.abstractedLaziness = 8;
        t.wormGrassImmune = true;
        t.instantDeathDamageLimit = 20.384f;
        t.canSwim = false;
        t.canFly = true;
        t.offScreenSpeed = 1f;
        t.bodySize = 5.1f;
        t.grasps = 1;
        t.stowFoodInDen = true;
        t.shortcutSegments = 5;
        t.visualRadius = 12000f;
        t.movementBasedVision = 0.2f;
        t.waterVision = 0f;
        t.throughSurfaceVision = 0.3f;
        t.hibernateOffScreen = true;
        t.dangerousToPlayer = 1f;
        t.communityInfluence = 0.08f;
        t.socialMemory = true;
        t.meatPoints = 15;
        t.lungCapacity = 300f;
        t.waterRelationship = CreatureTemplate.WaterRelationship.AirAndSurface;
        t.BlizzardAdapted = false;
        t.BlizzardWanderer = false;
        return t;
    }

    public override void EstablishRelationships()
    {
        // Eats, Fears and Ignores set this creature's view of other types. FearedBy, AttackedBy
        // and EatenBy set other types' view of it. The number gives the strength of each
        // relationship.
        var self = new Relationships(Type);

        self.FearedBy(CreatureTemplate.Type.LizardTemplate, 1);
        self.AttackedBy(CreatureTemplate.Type.RedLizard, 0.2f);

        self.Eats(CreatureTemplate.Type.CicadaA, 0.25f);
        self.Eats(CreatureTemplate.Type.LizardTemplate, 0.75f);
        self.Eats(CreatureTemplate.Type.RedLizard, 0.81f);
        self.Eats(CreatureTemplate.Type.WhiteLizard, 0.5f);
        self.Eats(CreatureTemplate.Type.BlueLizard, 0.5f);
        self.Eats(CreatureTemplate.Type.CyanLizard, 0.5f);
        self.Eats(CreatureTemplate.Type.Salamander, 0.3f);
        self.Eats(CreatureTemplate.Type.Centipede, 0.4f);
        // RedCentipede is feared, while the plain Centipede above is eaten.
        self.Fears(CreatureTemplate.Type.RedCentipede, 0.9f);
        self.Eats(CreatureTemplate.Type.Slugcat, 0.5f);
        self.Eats(CreatureTemplate.Type.Scavenger, 0.88f);
        self.Fears(CreatureTemplate.Type.DaddyLongLegs, 1f);
        self.Eats(CreatureTemplate.Type.BrotherLongLegs, 0.4f);
        self.Eats(CreatureTemplate.Type.BigSpider, 0.28f);
        self.Eats(CreatureTemplate.Type.SpitterSpider, 0.28f);
        self.Eats(CreatureTemplate.Type.DropBug, 0.3f);
        self.FearedBy(CreatureTemplate.Type.BigSpider, 1f);
        self.FearedBy(CreatureTemplate.Type.SpitterSpider, 1f);
        self.FearedBy(CreatureTemplate.Type.DropBug, 1f);
        self.FearedBy(CreatureTemplate.Type.BigNeedleWorm, 1f);
        self.FearedBy(CreatureTemplate.Type.SmallNeedleWorm, 1f);
        self.FearedBy(CreatureTemplate.Type.Scavenger, 1f);
        self.FearedBy(CreatureTemplate.Type.Slugcat, 1f);
        self.FearedBy(CreatureTemplate.Type.CicadaA, 1f);
        self.Eats(CreatureTemplate.Type.EggBug, 0.15f);
        self.Eats(CreatureTemplate.Type.JetFish, 0.1f);
        // BigEel is both feared and recorded as a creature that eats this one.
        self.Fears(CreatureTemplate.Type.BigEel, 1f);
        self.EatenBy(CreatureTemplate.Type.BigEel, 1f);
        self.Eats(CreatureTemplate.Type.MirosBird, 0.2f);

        // These types come from the MoreSlugcats enums, so they are only added when that mod is
        // active.
        if (ModManager.MSC)
        {
            self.Eats(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.SpitLizard, 0.81f);
            self.Eats(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.EelLizard, 0.2f);
            self.Eats(MoreSlugcats.MoreSlugcatsEnums.CreatureTemplateType.ScavengerElite, 0.88f);
        }
        // Members of its own type ignore one another.
        self.Ignores(Type);
    }

    public override ArtificialIntelligence CreateRealizedAI(AbstractCreature acrit) => new VultureAI(acrit, acrit.world);

    public override Creature CreateRealizedCreature(AbstractCreature acrit) => new Bombadier(acrit, acrit.world);

    public override AbstractCreatureAI CreateAbstractAI(AbstractCreature acrit) => new VultureAbstractAI(acrit.world, acrit);

    /// <summary>
    /// The state is created with mask already set.
    /// </summary>
    public override CreatureState CreateState(AbstractCreature acrit) => new Vulture.VultureState(acrit)
    {
        mask = true
    };

    public override void LoadResources(RainWorld rainWorld)
    {
    }

    /// <summary>
    /// In arena, King Vulture is the type used as the fallback for this creature.
    /// </summary>
    public override CreatureTemplate.Type ArenaFallback() => CreatureTemplate.Type.KingVulture;
}
