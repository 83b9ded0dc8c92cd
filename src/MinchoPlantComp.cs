/*
 * A plant that, every few long ticks, deals 40 Rotting damage to every other plant among the 56
 * radial cells around it that shares its room. Plants that are themselves Mincho_MintPlant are
 * spared.
 */
using RimWorld;
using Verse;
using Verse.Sound;

namespace Mincho_The_Mint_Choco_Slime
{
    public class MinchoPlantComp : RimWorld.Plant
    {

        private float count = 0;
        public override void TickLong()
        {
            base.TickLong();
            // count starts at 0 and is raised after this check. The first burst therefore comes on
            // the fifth long tick, and each later burst comes four long ticks after the one
            // before, because the reset to 0 is followed at once by an increment to 1.
            if (this.count >= 4)
            {
                IntVec3[] cellsInRadius = GenRadial.RadialPattern;

                // Starts at index 1 because index 0 of the radial pattern is the plant's own cell.
                for (int cell = 1; cell < 57; cell++)
                {
                    IntVec3 pos = Position + cellsInRadius[cell];
                    if (pos.InBounds(Map) && this.GetRoom(RegionType.Set_Passable) == pos.GetRoom(Map, RegionType.Set_Passable))
                    {
                        var thingsInPos = GridsUtility.GetThingList(pos, base.Map).FindAll(x => x.def != MinchoDefOf.Mincho_MintPlant && x.def.plant != null);
                        thingsInPos.ForEach(x => x.TakeDamage(new DamageInfo(DamageDefOf.Rotting, 40, 0f, -1f, null, null, null, DamageInfo.SourceCategory.ThingOrUnknown, null)));
                    }
                }

                this.count = 0;
            }
            this.count++;
        }
    }
}
