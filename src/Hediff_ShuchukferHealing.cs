/*
 * A hediff comp that, on every tick, cures one randomly chosen hediff named
 * Mincho_Humanlike_Body_Hediff on the same pawn. The properties class only names the comp class.
 * The countdown starts when the comp is created, is saved with the game and appears in debug
 * output.
 */
using RimWorld;
using Verse;
using System.Linq;

namespace Mincho_The_Mint_Choco_Slime
{
    public class HediffCompProperties_HealMincho_Humanlike_Body_Hediff : HediffCompProperties
    {
        public HediffCompProperties_HealMincho_Humanlike_Body_Hediff()
        {
            this.compClass = typeof(HediffComp_HealMincho_Humanlike_Body_Hediff);
        }
    }

    public class HediffComp_HealMincho_Humanlike_Body_Hediff : HediffComp
    {
        private int ticksToHeal;
        public new HediffCompProperties_HealMincho_Humanlike_Body_Hediff Props
        {
            get
            {
                return (HediffCompProperties_HealMincho_Humanlike_Body_Hediff)this.props;
            }
        }
        public override void CompPostMake()
        {
            base.CompPostMake();
            this.ResetTicksToHeal();
        }
        private void ResetTicksToHeal()
        {
            // Because the reset value is 1, the decrement in CompPostTick reaches zero on the very
            // next tick, so a cure is tried on every tick.
            this.ticksToHeal = 1;
        }
        public override void CompPostTick(ref float severityAdjustment)
        {
            this.ticksToHeal--;
            if (this.ticksToHeal <= 0)
            {
                this.TryCureRandomBodyHediff();
                this.ResetTicksToHeal();
            }
        }
        private void TryCureRandomBodyHediff()
        {
            Hediff hediff;
            // Picks one match at random and cures it; when the pawn has no match, nothing happens.
            if(this.Pawn.health.hediffSet.hediffs.Where(hd => hd.def.defName.Equals("Mincho_Humanlike_Body_Hediff")).TryRandomElement(out hediff))
            {
                HealthUtility.CureHediff(hediff);
            }
        }


        public override void CompExposeData()
        {
            // A missing key loads as 0, so the first tick after loading already tries a cure.
            Scribe_Values.Look<int>(ref this.ticksToHeal, "ticksToHeal", 0, false);
        }
        public override string CompDebugString()
        {
            return "ticksToHeal: " + this.ticksToHeal.ToString();
        }
    }
}
