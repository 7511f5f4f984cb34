/*
 * Reskins a vulture's graphics. The constructor thins each wing to half its feathers and picks
 * body colours. InitiateSprites swaps in Bombadier atlas elements and aligns the shield sprites to
 * the body. DrawSprites recolours feathers, eyes and the front shield every frame, pins the
 * shields to the body and fades the back shields in or out. A rare Depth variant, or any
 * super-sized creature, gets a different palette, and AddToContainer moves the first back shield
 * into the GrabShaders container.
 */
using RWCustom;
using UnityEngine;
using Random = UnityEngine.Random;
using Color = UnityEngine.Color;

namespace bombardier;

sealed class BombadierGraphics : VultureGraphics
{
    public Bombadier bombadier;

    public bool Depth;

    public BoomMask.MaskTypes maskTypes;
    public BoomMaskGraphics maskGraphics;
    public BombadierGraphics(Bombadier ow) : base(ow)
    {
        bombadier = ow;

        // Halving the count and then copying every second feather thins each wing: with 14
        // feathers per wing, the new wing keeps old feathers 0, 2, ..., 12.
        feathersPerWing /= 2;
        var oldWings = wings;
        wings = new VultureFeather[2, feathersPerWing];
        for (int i = 0; i < 2; i++) for (int f = 0; f < feathersPerWing; f++)
            {
                wings[i, f] = oldWings[i, f * 2];
            }

        // The generator state is saved and then seeded from the creature ID, so the same ID always
        // gets the same colours. Afterwards the saved state is put back.
        var rs = Random.state;

        Random.InitState(vulture.abstractCreature.ID.RandomSeed);

        // Hue is always 0.1 because both Lerp ends are equal. The saturation t runs from 0.6 down
        // to -0.4, and Lerp clamps it to 0..0.6, giving a saturation between 0.72 and 0.75.
        ColorB = new HSLColor(Mathf.Lerp(0.1f, 0.1f, Random.value), Mathf.Lerp(0.75f, 0.7f, 0.6f - (Random.value * Random.value)), Mathf.Lerp(0.3f, 0.5f, Random.value * Random.value));
        ColorA = new HSLColor(ColorB.hue + Mathf.Lerp(-0.03f, 0.03f, Random.value), Mathf.Lerp(0.9f, 0.95f, Random.value), Mathf.Lerp(0.5f, 0.55f, Random.value));

        Random.state = rs;

        // This draw comes after the saved state is restored, so the 1 in 400 chance is not tied to
        // the creature ID.
        Depth = Random.value < 0.0025f;
        if (vulture.abstractCreature.superSizeMe)
            Depth = true;
        if (Depth)
        {
            // Depth colours are drawn from the restored generator rather than the ID seed.
            ColorB = new HSLColor(Mathf.Lerp(0.1f, 0.1f, Random.value), Mathf.Lerp(0.3f, 0.8f, 0.7f - (Random.value * Random.value)), Mathf.Lerp(0.3f, 0.5f, Random.value * Random.value));
            ColorA = new HSLColor(ColorB.hue + Mathf.Lerp(-0.03f, 0.03f, Random.value), Mathf.Lerp(0.9f, 0.95f, Random.value), Mathf.Lerp(0.5f, 0.55f, Random.value));

            Random.state = rs;
        }


    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        base.InitiateSprites(sLeaser, rCam);

        // Each wing's feather sprite and feather-colour sprite get Bombadier art in place of the
        // stock elements.
        for (int w = 0; w < vulture.tentacles.Length; w++)
            for (int i = 0; i < feathersPerWing; i++)
            {
                sLeaser.sprites[FeatherColorSprite(w, i)].element = Futile.atlasManager.GetElementWithName("BoomWingColor");
                sLeaser.sprites[FeatherSprite(w, i)].element = Futile.atlasManager.GetElementWithName("BoomWingSolid");
            }

        var frontshield = sLeaser.sprites[FrontShieldSprite(0)];
        var backshield = sLeaser.sprites[BackShieldSprite(0)];
        var backshield2 = sLeaser.sprites[BackShieldSprite(1)];
        var body = sLeaser.sprites[BodySprite];

        // The shields share the body's anchor so that, once DrawSprites copies the body's position
        // and rotation, they sit exactly over it.
        backshield2.anchorX = backshield.anchorX = frontshield.anchorX = body.anchorX;
        backshield2.anchorY = backshield.anchorY = frontshield.anchorY = body.anchorY;

        // The body sprite gets the BVBody element, the front shield gets BVBodyColor, and both
        // back shields get the element named Nada.
        body.element = Futile.atlasManager.GetElementWithName("BVBody");
        frontshield.element = Futile.atlasManager.GetElementWithName("BVBodyColor");
        backshield.element = Futile.atlasManager.GetElementWithName("Nada");
        backshield2.element = Futile.atlasManager.GetElementWithName("Nada");
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
        base.DrawSprites(sLeaser, rCam, timeStacker, camPos);

        for (int w = 0; w < 2; w++)
            for (int i = 0; i < feathersPerWing; i++)
            {
                // Colour sprites are forced visible each frame, and their tint is skipped in
                // shadow mode. Depth feathers move 90% of the way toward a pale orange mix, while
                // others move only 25%.
                sLeaser.sprites[FeatherColorSprite(w, i)].isVisible = true;
                if (!shadowMode)
                {
                    if (Depth)
                        sLeaser.sprites[FeatherColorSprite(w, i)].color = Color.Lerp(ColorB.rgb, Color.Lerp(new Color(0.8f, 0.5f, 0f, 0.4f), Color.white, 0.5f), 0.9f);
                    else sLeaser.sprites[FeatherColorSprite(w, i)].color = Color.Lerp(ColorB.rgb, Color.Lerp(new Color(0.8f, 0.5f, 0f, 0.4f), Color.white, 0.5f), 0.25f);
                }
            }

        var frontshield = sLeaser.sprites[FrontShieldSprite(0)];
        var backshield = sLeaser.sprites[BackShieldSprite(0)];
        var backshield2 = sLeaser.sprites[BackShieldSprite(1)];
        var body = sLeaser.sprites[BodySprite];
        var mask = sLeaser.sprites[MaskSprite];
        var eyes = sLeaser.sprites[EyesSprite];

        // The eyes keep 30% of their base colour and take the rest from red-orange for Depth, or
        // from amber otherwise.
        if (!spritesInShadowMode)
        {
            if (Depth)
                eyes.color = Color.Lerp(new Color(1f, 0.3f, 0f), eyes.color, 0.3f);
            else eyes.color = Color.Lerp(new Color(0.75f, 0.5f, 0f), eyes.color, 0.3f);
        }
        // headGraphic picks the numbered eye and mask elements; for example, 3 selects BVEyes3 and
        // BombadierMask3.
        eyes.element = Futile.atlasManager.GetElementWithName(string.Format("BVEyes{0}", this.headGraphic));
        mask.element = Futile.atlasManager.GetElementWithName(string.Format("BombadierMask{0}", this.headGraphic));
        // The shields copy the body's position and rotation every frame after the base drawing,
        // and only the front shield also copies its scale.
        backshield2.x = backshield.x = frontshield.x = body.x;
        backshield2.y = backshield.y = frontshield.y = body.y;
        backshield2.rotation = backshield.rotation = frontshield.rotation = body.rotation;
        frontshield.scale = body.scale;

        if (!spritesInShadowMode)
        {
            if (Depth)
                frontshield.color = Color.Lerp(ColorB.rgb, Color.Lerp(Color.magenta, Color.gray, 0.25f), 0.5f);
            else frontshield.color = Color.Lerp(ColorB.rgb, Color.Lerp(Color.red, Color.gray, 0.5f), 0.25f);
        }

        backshield2.color = backshield.color = Color.white;


        // Back shield alpha changes by 0.1 per frame. It fades toward 0 after death, drops
        // straight to 0 in shadow mode, and otherwise rises toward 1, taking 10 frames to go from
        // 0 to full.
        if (vulture != null && vulture.dead)
        {
            backshield.alpha = Mathf.Max(backshield.alpha - 0.1f, 0f);
            backshield2.alpha = Mathf.Max(backshield2.alpha - 0.1f, 0f);
        }
        else if (spritesInShadowMode)
        {
            backshield.alpha = (backshield2.alpha = 0f);
        }
        else
        {
            backshield.alpha = Mathf.Min(backshield.alpha + 0.1f, 1f);
            backshield2.alpha = Mathf.Min(backshield2.alpha + 0.1f, 1f);
        }
        // The second front shield is hidden every frame, after the base call has drawn it.
        sLeaser.sprites[FrontShieldSprite(1)].isVisible = false;
        
    }

    public override void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
        base.AddToContainer(sLeaser, rCam, newContatiner);

        var backshield = sLeaser.sprites[BackShieldSprite(0)];
        // The base call has already placed this sprite in newContatiner, so it is removed from
        // there before being added to GrabShaders.
        backshield.RemoveFromContainer();
        rCam.ReturnFContainer("GrabShaders").AddChild(backshield);
    }
}
