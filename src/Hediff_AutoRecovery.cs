/*
 * A hediff comp that heals its pawn in bursts. It counts down from tickMultiflier (1800 ticks by
 * default), and at zero it lowers the severity of every bad permanent hediff by healPoint. It then
 * heals every bad or tendable hediff except Scaria by the same amount and restarts the countdown.
 * Only the countdown is saved; healPoint is copied from the props on each reset and load.
 */
using System;
using UnityEngine;
using Verse;
using Verse.AI;
using RimWorld;

namespace Mincho_The_Mint_Choco_Slime
{
    public class HediffCompProperties_AutoRecovery : HediffCompProperties
    {
        /// <summary>
        /// Ticks between healing bursts; it is read again on every reset.
        /// </summary>
        public int tickMultiflier = 1800;

        public float healPoint = 1f;

        //初始化的时候
        public HediffCompProperties_AutoRecovery()
        {
            this.compClass = typeof(HediffComp_AutoRecovery);
        }
    }
    public class HediffComp_AutoRecovery : HediffComp
    {
        private int ticksToHeal;

        private float healPoint;

        public new HediffCompProperties_AutoRecovery Props
        {
            get
            {
                return (HediffCompProperties_AutoRecovery)this.props;
            }
        }
        public override void CompPostMake()
        {
            base.CompPostMake();
            this.ResetTicksToHeal();
        }
        private void ResetTicksToHeal()
        {
            this.healPoint = Props.healPoint;
            this.ticksToHeal = this.Props.tickMultiflier;
        }
        public override void CompPostTick(ref float severityAdjustment)
        {
            this.ticksToHeal--;
            if (this.ticksToHeal <= 0)
            {
                this.HealPermanentWounds();
                this.HealBadOrTendableHediffs();
                this.ResetTicksToHeal();
            }
        }
        private void HealPermanentWounds()
        {
            // Walks every hediff rather than one chosen at random; each bad permanent one drops by
            // healPoint. For example, a scar at severity 3 falls to 2 with the default of 1.
            foreach (Hediff hd in base.Pawn.health.hediffSet.hediffs)
            {
                if (hd.def.isBad && hd.IsPermanent())
                {
                    hd.Severity -= this.healPoint;
                }
            }
        }
        private void HealBadOrTendableHediffs()
        {
            foreach (Hediff hd in base.Pawn.health.hediffSet.hediffs)
            {
                // Scaria is skipped. Every other bad or tendable hediff is healed here, permanent
                // ones included, so a permanent wound can lose up to twice healPoint in one burst.
                if(hd.def.defName != "Scaria")
                {
                    if (hd.def.isBad || hd.def.tendable)
                    {
                        hd.Heal(healPoint);
                    }
                }
            }
        }


        public override void CompExposeData()
        {
            Scribe_Values.Look<int>(ref this.ticksToHeal, "ticksToHeal", 0, false);
            this.healPoint = Props.healPoint;
        }
        public override string CompDebugString()
        {
            return "ticksToHeal: " + this.ticksToHeal.ToString();
        }
    }
}
