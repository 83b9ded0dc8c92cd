/*
 * At startup, patches the game's trader-caravan role lookup so that any pawn of kind Mincho_Hoper
 * comes back as a caravan guard, whatever role the game's method chose.
 */
using System.Reflection;
using HarmonyLib;
using RimWorld;
using Verse;

namespace Mincho_The_Mint_Choco_Slime
{
    [StaticConstructorOnStartup]
    public static class Harmony_GetTraderCaravanRole
    {
        static Harmony_GetTraderCaravanRole()
        {
            Log.Message("Mincho_The_Mint_Choco_Slime_patched");

            var harmony = new Harmony("Mincho_The_Mint_Choco_Slime");
            MethodInfo methodInfo = AccessTools.Method(typeof(TraderCaravanUtility), "GetTraderCaravanRole");
            harmony.Patch(methodInfo, null, new HarmonyMethod(typeof(Harmony_GetTraderCaravanRole), "GetTraderCaravanRolePostFix", null));
        }
        [HarmonyPostfix]
        public static void GetTraderCaravanRolePostFix(Pawn p, ref TraderCaravanRole __result)
        {
            if (p.kindDef.defName == "Mincho_Hoper")
            {
                __result = TraderCaravanRole.Guard;
            }
        }
    }
}
