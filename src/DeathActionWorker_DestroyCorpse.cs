/*
 * A death action that turns a corpse into 5 mint-blood filth and a stack of Mincho_Mintchoco at
 * its cell. It then drops the pawn's gear there, forbidden, and destroys the corpse. Colonists
 * leave 40 candy; any other pawn leaves 5.
 */
using RimWorld;
using UnityEngine;
using Verse;

namespace Mincho_The_Mint_Choco_Slime
{
    public class DeathActionWorker_DestroyCorpse : DeathActionWorker
    {
        public override bool DangerousInMelee
        {
            get { return false; }
        }
        public override void PawnDied(Corpse corpse)
        {
            if (corpse.InnerPawn.IsColonist)
            {
                FilthMaker.TryMakeFilth(corpse.Position, corpse.Map, MinchoDefOf.Mincho_Filth_BloodDef, 5);
                Thing mintchoco = ThingMaker.MakeThing(MinchoDefOf.Mincho_Mintchoco);
                mintchoco.stackCount = 40;
                GenPlace.TryPlaceThing(mintchoco, corpse.Position, corpse.Map, ThingPlaceMode.Direct);
                // Gear must be dropped before the corpse is destroyed, or it would be lost with
                // it. The true flags forbid the dropped items.
                corpse.InnerPawn.equipment.DropAllEquipment(corpse.Position, true);
                corpse.InnerPawn.apparel.DropAll(corpse.Position, true, true);
                corpse.Destroy();
            }
            else
            {
                FilthMaker.TryMakeFilth(corpse.Position, corpse.Map, MinchoDefOf.Mincho_Filth_BloodDef, 5);
                Thing mintchoco = ThingMaker.MakeThing(MinchoDefOf.Mincho_Mintchoco);
                mintchoco.stackCount = 5;
                GenPlace.TryPlaceThing(mintchoco, corpse.Position, corpse.Map, ThingPlaceMode.Direct);
                corpse.InnerPawn.equipment.DropAllEquipment(corpse.Position, true);
                corpse.InnerPawn.apparel.DropAll(corpse.Position, true, true);
                corpse.Destroy();
            }
        }
    }
}
