/*
 * Regrows the Mincho_Head part. On every rare tick, a spawned pawn with no Mincho_Head left has
 * that part restored by RestorePart, and the player gets a positive message that names the part.
 * The pawn reference is set only when the parent spawns.
 */
using RimWorld;
using System.Linq;
using UnityEngine;
using Verse;
using Verse.AI;

namespace Mincho_The_Mint_Choco_Slime
{
    public class MinchoComp : ThingComp
    {
        public Pawn Pawn
        {
            get;
            private set;
        }

        public override void CompTickRare()
        {
            base.CompTickRare();
            // Pawn stays null until PostSpawnSetup runs, so this guard also skips any rare tick
            // that comes before spawning.
            if (Pawn != null && Pawn.Spawned)
            {
                if (!Pawn.health.hediffSet.GetNotMissingParts().Any(x => x.def.defName == "Mincho_Head"))
                {
                    var part = Pawn.health.hediffSet.GetMissingPartsCommonAncestors().Find(x => x.Part.def.defName == "Mincho_Head")?.Part;
                    if (part == null) { return; }
                    Pawn.health.RestorePart(part);
                    Messages.Message("MessageBodyPartCuredByItem".Translate(part.LabelCap), Pawn, MessageTypeDefOf.PositiveEvent);
                }
            }
        }
        public override void PostSpawnSetup(bool respawningAfterLoad)
        {
            base.PostSpawnSetup(respawningAfterLoad);
            Pawn = parent as Pawn;
        }
    }
}
