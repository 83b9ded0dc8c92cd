/*
 * Raises a high-priority alert that lists every spawned player-faction pawn on any map that is not
 * an animal and has a visible Mincho_Melt hediff. GetReport and GetExplanation both rebuild the
 * list through the same property, so the culprits and the text match at the moment they are asked
 * for.
 */
using RimWorld;
using System.Text;
using System.Collections.Generic;
using Verse;
using Verse.AI;

namespace Mincho_The_Mint_Choco_Slime
{
    public class Alert_Mincho_Melt : Alert
    {
        /// <summary>
        /// This buffer is cleared and refilled on every read, so a caller must not keep the
        /// returned list across reads.
        /// </summary>
        private List<Pawn> Mincho_MeltPawnsResult = new List<Pawn>();
        public Alert_Mincho_Melt()
        {
            this.defaultLabel = "AlertMincho_Melt".Translate();
            this.defaultPriority = AlertPriority.High;
        }
        private List<Pawn> Mincho_MeltPawns
        {
            get
            {
                this.Mincho_MeltPawnsResult.Clear();
                List<Pawn> pawns = PawnsFinder.AllMaps_SpawnedPawnsInFaction(Faction.OfPlayer);
                for (int i = 0; i < pawns.Count; i++)
                {
                    Pawn pawn = pawns[i];
                    if (pawn.health != null && !pawn.RaceProps.Animal && pawn.health.hediffSet.GetFirstHediffOfDef(MinchoDefOf.Mincho_Melt, true) != null)
                    {
                        this.Mincho_MeltPawnsResult.Add(pawn);
                    }
                }
                return this.Mincho_MeltPawnsResult;
            }
        }
        public override TaggedString GetExplanation()
        {
            StringBuilder names = new StringBuilder();
            foreach (Pawn current in Mincho_MeltPawns)
            {
                names.AppendLine("  - " + current.NameShortColored.Resolve());
            }
            // The bulleted names, one per line, fill the first placeholder of the translated
            // description.
            return string.Format("AlertMincho_MeltDesc".Translate(), names.ToString());
        }
        public override AlertReport GetReport()
        {
            return AlertReport.CulpritsAre(Mincho_MeltPawns);
        }
    }
}
