/*
 * At startup, adds MinchoComp to the Minmoong, Minchonyang and Mincho race defs, so every pawn of
 * these races runs the head-regrowth check.
 */
using UnityEngine;
using Verse;
using RimWorld;
using Verse.Sound;
using Garam_RaceAddon;
using Verse.AI;

namespace Mincho_The_Mint_Choco_Slime
{
    [StaticConstructorOnStartup]
    public static class Mincho_The_Mint_Choco_Slime
    {
        static Mincho_The_Mint_Choco_Slime()
        {
            MinchoDefOf.Mincho_Minmoong.comps.Add(new CompProperties(typeof(MinchoComp)));
            MinchoDefOf.Mincho_ThingDef.comps.Add(new CompProperties(typeof(MinchoComp)));
            MinchoDefOf.Mincho_Minchonyang.comps.Add(new CompProperties(typeof(MinchoComp)));
        }
    }
}
