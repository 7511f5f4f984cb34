/*
 * Registers the mask with Fisobs, with a sandbox cost and unlock. It rebuilds an AbstractBoomMask
 * from saved custom data and supplies item properties: the mask is held in one hand, cannot be
 * thrown, and has fixed scavenger scores.
 */
using System;
using System.Globalization;
using Fisobs.Core;
using Fisobs.Items;
using Fisobs.Properties;
using Fisobs.Sandbox;

namespace bombardier
{
    internal class BoomMaskFisob : Fisob
    {
        public BoomMaskFisob() : base(CreatureTemplateType.BoomMask)
        {
            // Sandbox cost is 0.35 with no linear part.
            SandboxPerformanceCost = new SandboxPerformanceCost(0.35f, 0f);
            RegisterUnlock(SandboxUnlockID.BoomMask);
        }
        /// <summary>
        /// Loaded masks always get Bombadier true. int.Parse throws if the first field is not an
        /// integer, and a missing fourth field gives an empty override.
        /// </summary>
        public override AbstractPhysicalObject Parse(World world, EntitySaveData saveData, SandboxUnlock unlock)
        {
            // The colour seed is the first field after the position, as AbstractBoomMask.ToString
            // saves it, so a loaded mask keeps its colours; with MSC the fourth is spriteOverride.
            string[] fields = saveData.CustomData.Split(new string[] { "<oA>" }, StringSplitOptions.None);
            int colorSeed = int.Parse(fields[0], CultureInfo.InvariantCulture);
            return new BoomMask.AbstractBoomMask(world, saveData.Pos, saveData.ID, colorSeed, true, fields.Length > 3 ? fields[3] : "");
        }
        public override ItemProperties Properties(PhysicalObject forObject)
        {
            return new BoomMaskProperties(forObject);
        }
        public class BoomMaskProperties : ItemProperties
        {
            public BoomMaskProperties(PhysicalObject forObject)
            {
            }
            public override void Throwable(Player player, ref bool throwable)
            {
                throwable = false;
            }
            /// <summary>
            /// Scavengers value the mask at 10 for collecting, 2 for picking up as a weapon, and 0
            /// for using it as one.
            /// </summary>
            public override void ScavCollectScore(Scavenger scavenger, ref int score)
            {
                score = 10;
            }
            public override void ScavWeaponPickupScore(Scavenger scav, ref int score)
            {
                score = 2;
            }
            public override void ScavWeaponUseScore(Scavenger scav, ref int score)
            {
                score = 0;
            }
            public override void Grabability(Player player, ref Player.ObjectGrabability grabability)
            {
                // One-hand grabbing lets the mask sit in either grasp, which the wearing test in
                // BoomMask.Update depends on.
                grabability = Player.ObjectGrabability.OneHand;
            }
        }
    }
}
