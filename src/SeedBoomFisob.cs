/*
 * Ties the SeedBoom object type to its sandbox unlock and turns saved entries back into
 * SeedBoomAbstract objects.
 */
using Fisobs.Core;
using Fisobs.Items;
using Fisobs.Sandbox;

namespace bombardier;

/// <summary>
/// Registers the SeedBoom with Fisobs under CreatureTemplateType.SeedBoom.
/// </summary>
sealed class SeedBoomFisob : Fisob
{
    public SeedBoomFisob() : base(CreatureTemplateType.SeedBoom)
    {
        RegisterUnlock(SandboxUnlockID.SeedBoom);
    }

    public override AbstractPhysicalObject Parse(World world, EntitySaveData saveData, SandboxUnlock unlock)
    {
        // CustomData and the unlock go unused, so a SeedBoom keeps nothing past its position and
        // ID.
        return new SeedBoomAbstract(world, saveData.Pos, saveData.ID);
    }
}
