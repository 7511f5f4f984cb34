/*
 * Defines a vulture subclass with doubled body chunk mass and radius, longer wing tentacles and a
 * thicker neck. It takes no damage from explosions, keeps its stun from dropping below a floor,
 * silences the jet sound each tick, and calls Hooks.Explode on its first death. After the base
 * graphics module is built, it is swapped for BombadierGraphics.
 */
using RWCustom;
using UnityEngine;
using static Vulture;

namespace bombardier;

sealed class Bombadier : Vulture
{
    public bool IsBombadier => Template.type == CreatureTemplateType.Bombadier;

    internal Bombadier(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        // The four body chunks each get twice their mass and twice their radius.
        float bombadierTweak = 2f;

        bodyChunks[0].mass *= bombadierTweak;

        bodyChunks[1].mass *= bombadierTweak;

        bodyChunks[2].mass *= bombadierTweak;

        bodyChunks[3].mass *= bombadierTweak;


        bodyChunks[0].rad *= bombadierTweak;

        bodyChunks[1].rad *= bombadierTweak;

        bodyChunks[2].rad *= bombadierTweak;

        bodyChunks[3].rad *= bombadierTweak;

        for (int i = 0; i < tentacles.Length; i++)
        {
            tentacles[i].idealLength = 270f;
        }
        neck.idealLength = 60f;
        for (int i = 0; i < neck.tChunks.Length; i++)
        {
            neck.tChunks[i].rad = 12f;
        }
        // The loop sets every neck chunk to radius 12, then the last one is narrowed to 8.
        neck.tChunks[neck.tChunks.Length - 1].rad = 8f;
        bodyChunkConnections[6].distance = 50f;
        abstractCreature.HypothermiaImmune = false;
    }

    public override void InitiateGraphicsModule()
    {
        base.InitiateGraphicsModule();
        // The base call builds the stock module first, and the check replaces it only if it is not
        // already a BombadierGraphics.
        if (graphicsModule is not BombadierGraphics)
        {
            graphicsModule = new BombadierGraphics(this);
        }
    }


    public override void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, Appendage.Pos onAppendagePos, DamageType type, float damage, float stunBonus)
    {
        var stunfloor = 13;

        if (type == DamageType.Explosion)
        {
            // Explosions deal zero damage here, but stunBonus and the hit itself still go to the
            // base call.
            damage *= 0f;
        }

        base.Violence(source, directionAndMomentum, hitChunk, onAppendagePos, type, damage, stunBonus);

        if (Stunned)
        {
            // Clamp both lowers and raises the stun: a stun of 40 becomes 39, while a stun of 5 is
            // raised to 13.
            stun = Mathf.Clamp(stun - 1, stunfloor, int.MaxValue);
        }
    }

    public override void Update(bool eu)
    {
        base.Update(eu);

        if (jetSound != null)
        {
            jetSound.volume = 0f;
        }
    }

    public override void Die()
    {
        // Explodes once, on the death itself.
        if (!dead)
        {
            base.Die();
            Hooks.Explode(this);
        }
    }

    public override Color ShortCutColor() => new(0.75f, 0.15f, 0f);

    public bool Bommber => this.abstractCreature.creatureTemplate.type == CreatureTemplateType.Bombadier;
}
