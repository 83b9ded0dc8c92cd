/*
 * A death action for animals. Like the humanlike version, it always leaves 40 candy, drops and
 * forbids everything the animal carried, and destroys the corpse.
 */
using RimWorld;
using UnityEngine;
using Verse;

namespace Mincho_The_Mint_Choco_Slime
{
    public class DeathActionWorker_DestroyCorpse_Animal : DeathActionWorker
    {
        public override bool DangerousInMelee
        {
            get { return false; }
        }
        public override void PawnDied(Corpse corpse)
        {
            FilthMaker.TryMakeFilth(corpse.Position, corpse.Map, MinchoDefOf.Mincho_Filth_BloodDef, 5);
            Thing mintchoco = ThingMaker.MakeThing(MinchoDefOf.Mincho_Mintchoco);
            mintchoco.stackCount = 40;
            GenPlace.TryPlaceThing(mintchoco, corpse.Position, corpse.Map, ThingPlaceMode.Direct);
            // This must run before Destroy, or the carried items would vanish with the corpse.
            corpse.InnerPawn.DropAndForbidEverything();
            corpse.Destroy();
        }
    }
}
