/*
 * At startup, patches pawn generation so that every newly generated Mincho_Minmoong or
 * Mincho_Minchonyang gets the Mincho_Animal_AutoRecovery hediff at severity 0.1 after its initial
 * hediffs. The check uses the race def name, not the pawn kind. Pawns loaded from a save do not go
 * through generation, so this patch gives them nothing.
 */
using System;
using System.Reflection;
using HarmonyLib;
using RimWorld;
using Verse;

namespace Mincho_The_Mint_Choco_Slime
{
    [StaticConstructorOnStartup]
    public static class Harmony_MinchoAnimal
    {
        static Harmony_MinchoAnimal()
        {
            var harmony = new Harmony("Mincho_The_Mint_Choco_Slime");
            MethodInfo methodInfo = AccessTools.Method(typeof(PawnGenerator), "GenerateInitialHediffs");
            // Uses the same Harmony ID as the caravan-role patch.
            harmony.Patch(methodInfo, null, new HarmonyMethod(typeof(Harmony_MinchoAnimal), "GenerateInitialHediffsPostFix", null));
            
            Log.Message("Mincho_The_Mint_Choco_Slime_patched");
        }
        [HarmonyPostfix]
        public static void GenerateInitialHediffsPostFix(Pawn pawn, PawnGenerationRequest request)
        {
            if (pawn.def.defName == "Mincho_Minmoong" || pawn.def.defName == "Mincho_Minchonyang")
            {
                Hediff hediff = HediffMaker.MakeHediff(MinchoDefOf.Mincho_Animal_AutoRecovery, pawn, null);
                hediff.Severity = 0.1f;
                pawn.health.AddHediff(hediff, null, null, null);
            }
        }
    }
}
