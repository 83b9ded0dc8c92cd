// Stand-in for the game's colony layer (namespace RimWorld): the members the mod calls, doing the game's work plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Verse;

namespace RimWorld;

public class DefOf : Attribute { }
public class Plant : Thing { }
public class Faction { public static readonly Faction OfPlayer = new Faction(); }
public enum AlertPriority { High }
public enum TraderCaravanRole { Carrier, Guard, Chattel }

public abstract class Alert
{
    public string defaultLabel;
    public AlertPriority defaultPriority;
    public virtual TaggedString GetExplanation() => "";
    public abstract AlertReport GetReport();
}

public struct AlertReport
{
    public bool active;
    public List<Pawn> culprits;
    public static AlertReport CulpritsAre(List<Pawn> culprits) => new AlertReport { active = culprits.Count > 0, culprits = culprits };
}

public static class PawnsFinder
{
    public static List<Pawn> AllMaps_SpawnedPawnsInFaction(Faction faction) =>
        Find.Maps.SelectMany(m => m.things).OfType<Pawn>().Where(p => p.Faction == faction).ToList();
}

public static class TraderCaravanUtility
{
    // Pack animals carry, a pawn of no faction is sold as chattel, anyone else guards.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TraderCaravanRole GetTraderCaravanRole(Pawn p) =>
        p.RaceProps.Animal ? TraderCaravanRole.Carrier : p.Faction == null ? TraderCaravanRole.Chattel : TraderCaravanRole.Guard;
}

public static class FilthMaker
{
    public static bool TryMakeFilth(IntVec3 c, Map map, ThingDef filthDef, int count)
    {
        Thing filth = ThingMaker.MakeThing(filthDef);
        filth.stackCount = count;
        return GenPlace.TryPlaceThing(filth, c, map, ThingPlaceMode.Direct);
    }
}

public static class HealthUtility
{
    // A cured hediff drops out on its pawn's next health pass.
    public static void CureHediff(Hediff hediff) => hediff.Severity = 0f;
}

public static class MessageTypeDefOf { public static MessageTypeDef PositiveEvent = new MessageTypeDef { defName = "PositiveEvent" }; }
public static class DamageDefOf { public static DamageDef Rotting = new DamageDef { defName = "Rotting" }; }
