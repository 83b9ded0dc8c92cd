/*
 * The game's DefOf mechanism fills each static field with the loaded def whose defName matches the
 * field name. Renaming either the field or the def breaks that binding.
 */
using Garam_RaceAddon;
using RimWorld;
using Verse;

namespace Mincho_The_Mint_Choco_Slime
{
    [DefOf]
    public static class MinchoDefOf
    {
        public static ThingDef Mincho_Minmoong;
        public static ThingDef Mincho_Minchonyang;
        /// <summary>
        /// Typed as the Garam RaceAddon def class rather than the base ThingDef.
        /// </summary>
        public static RaceAddonThingDef Mincho_ThingDef;
        public static ThingDef Mincho_MintPlant;
        public static ThingDef Mincho_Mintchoco;
        public static RecipeDef Mincho_Make_Mintchoco;
        public static RecipeDef Mincho_Make_MintchocoCake;
        public static RecipeDef Mincho_Make_MintchocoCake_Bulk;
        public static RecipeDef Mincho_Make_Mintchoco_Bulk;
        public static ThingDef Mincho_Filth_BloodDef;
        public static HediffDef Mincho_Animal_AutoRecovery;
        public static HediffDef Mincho_Melt;
        public static HediffDef Mincho_Frozen;
        public static PawnKindDef Mincho_Hoper;
    }
}
