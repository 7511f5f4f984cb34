using System;
using System.Globalization;
using Fisobs.Core;
using Fisobs.Items;
using Fisobs.Properties;
using Fisobs.Sandbox;

namespace bombardier
{
    /// <summary>
    /// Registers the mask with Fisobs under CreatureTemplateType.BoomMask.
    /// </summary>
    internal class BoommaskFisob : Fisob
    {
        public BoommaskFisob() : base(CreatureTemplateType.BoomMask)
        {
            SandboxPerformanceCost = new SandboxPerformanceCost(0.35f, 0f);
            RegisterUnlock(SandboxUnlockID.BoomMask);
        }
        public override AbstractPhysicalObject Parse(World world, EntitySaveData saveData, SandboxUnlock unlock)
        {
            
            string[] array = saveData.CustomData.Split(new char[] { ';' });
            if (array.Length < 5)
            {
                array = new string[5];
            }
            // The colour seed is the first field after the position, as AbstractBoomMask.ToString
            // saves it, so a loaded mask keeps its colours; with MSC the fourth is spriteOverride.
            string[] fields = saveData.CustomData.Split(new string[] { "<oA>" }, StringSplitOptions.None);
            int colorSeed = int.Parse(fields[0], CultureInfo.InvariantCulture);
            var B = new BoomMask.AbstractBoomMask(world, saveData.Pos, saveData.ID, colorSeed, true, fields.Length > 3 ? fields[3] : "");
            return B;
        }
        public override ItemProperties Properties(PhysicalObject forObject)
        {
            return new BoommaskProperties(forObject);
        }
        public class BoommaskProperties : ItemProperties
        {
            public BoommaskProperties(PhysicalObject forObject)
            {
            }
            public override void Throwable(Player player, ref bool throwable)
            {
                // Cannot be thrown; it is held in one hand.
                throwable = false;
            }
            public override void ScavCollectScore(Scavenger scavenger, ref int score)
            {
                // Scavengers value it at 10 for collecting, 2 as a weapon pickup, and 0 for weapon
                // use.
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
                grabability = Player.ObjectGrabability.OneHand;
            }
        }
    }
}
