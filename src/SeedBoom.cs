using RWCustom;
using UnityEngine;

namespace bombardier;

/// <summary>
/// Save-side state of a bomb that a Bombadier drops; realizing it makes the SeedBoom.
/// </summary>
sealed class SeedBoomAbstract : AbstractPhysicalObject
{
    public SeedBoomAbstract(World world, WorldCoordinate pos, EntityID ID) : base(world, CreatureTemplateType.SeedBoom, null, pos, ID)
    {
    }

    public override void Realize()
    {
        base.Realize();
        if (realizedObject == null) realizedObject = new SeedBoom(this);
    }
}

/// <summary>
/// The dropped bomb: one body chunk drawn with one sprite. It falls, explodes where it hits the floor and is gone.
/// </summary>
sealed class SeedBoom : PhysicalObject, IDrawable
{
    public SeedBoom(SeedBoomAbstract abstr) : base(abstr)
    {
        bodyChunks = new[] { new BodyChunk(this, 0, Vector2.zero, 5f, 0.2f) };
        bodyChunkConnections = new BodyChunkConnection[0];
        gravity = 0.9f;
    }

    public override void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact)
    {
        base.TerrainImpact(chunk, direction, speed, firstContact);
        if (direction.y < 0 && !slatedForDeletetion)
        {
            Hooks.Explode(this);
            Destroy();
        }
    }

    public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new[] { new FSprite("pixel", true) { scale = firstChunk.rad * 2f } };
        AddToContainer(sLeaser, rCam, null);
    }

    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
        Vector2 pos = Vector2.Lerp(firstChunk.lastPos, firstChunk.pos, timeStacker);
        sLeaser.sprites[0].x = pos.x - camPos.x;
        sLeaser.sprites[0].y = pos.y - camPos.y;
        if (slatedForDeletetion || room != rCam.room)
        {
            sLeaser.CleanSpritesAndRemove();
        }
    }

    public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
        // The Bombadier's own shortcut colour.
        sLeaser.sprites[0].color = new Color(0.75f, 0.15f, 0f);
    }

    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
        (newContatiner ?? rCam.ReturnFContainer("Items")).AddChild(sLeaser.sprites[0]);
    }
}
