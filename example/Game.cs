// The game's part, shared by the example and the tests: loads the mod once, lets each job happen on a new map, tells what came of it.
using System.Xml.Linq;
using HarmonyLib;
using RimWorld;
using Verse;

public static class Game
{
    /// <summary>
    /// Wall is impassable, so MintPlant's column of walls splits the map into separate rooms; Gear
    /// has no comps and serves as the dead pawn's equipment and apparel.
    /// </summary>
    private static readonly ThingDef Gear = new ThingDef { defName = "Gear" }, Wall = new ThingDef { defName = "Wall", impassable = true };
    private static readonly ThingDef Grass = new ThingDef { defName = "Grass", thingClass = typeof(Plant), plant = new PlantProperties() };
    private static Type minchoDefOf;

    public static string Start()
    {
        // minchoDefOf stays null until the first Start, so the mod loads once per process. A
        // second load would add every def and alert again, and MeltAlert's Single would then throw
        // on two alerts.
        if (minchoDefOf == null)
        {
            // This folder is four levels up from the build output, and it must hold Assemblies,
            // Defs and Languages/English/Keyed, because ModLoader lists the files in each.
            ModLoader.LoadMod(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            minchoDefOf = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Mincho_The_Mint_Choco_Slime.MinchoDefOf")).First(t => t != null);
            // The game's own defs that the jobs meet.
            DefDatabase.AllDefs.Add(new HediffDef { defName = "MissingBodyPart", hediffClass = typeof(Hediff_MissingPart) });
            DefDatabase.AllDefs.Add(new HediffDef { defName = "Scaria" });
        }
        // A field counts as bound only if it holds a Def. ModLoader sets a field it cannot match
        // to null, so "13 of 14" would mean one defName was not found.
        return $"MinchoDefOf: {minchoDefOf.GetFields().Count(f => f.GetValue(null) is Def)} of {minchoDefOf.GetFields().Length} fields bound; patched: "
            + string.Join(", ", Harmony.GetAllPatchedMethods().Select(m => m.Name).Order()) + "; MinchoComp on: "
            + string.Join(", ", DefDatabase.AllDefs.OfType<ThingDef>().Where(d => d.comps.Any(c => c.compClass.Name == "MinchoComp")).Select(d => d.defName));
    }

    public static string HeadRegrowth()
    {
        Map map = NewMap();
        Pawn headless = Spawn("Mincho_Hoper", Faction.OfPlayer, map, 1, 1), whole = Spawn("Mincho_Hoper", Faction.OfPlayer, map, 2, 1);
        // Removes the last part that GetNotMissingParts yields, which is the last part listed in
        // the race's body def.
        Add(headless, "MissingBodyPart", 1f, headless.health.hediffSet.GetNotMissingParts().Last());
        Messages.live.Clear();
        string before = Hediffs(headless);
        // 250 ticks on a fresh map end exactly on the first rare tick, since DoTicks rare-ticks
        // when ticksGame is a multiple of 250.
        map.DoTicks(250);
        return $"headless: [{before}] -> [{Hediffs(headless)}], whole: [{Hediffs(whole)}]; messages: {string.Join(" | ", Messages.live)}";
    }

    public static string MeltAlert()
    {
        Map map = NewMap();
        Alert alert = ModLoader.alerts.Single();
        Pawn melting = Spawn("Mincho_Hoper", Faction.OfPlayer, map, 1, 1);
        Add(Spawn("Mincho_Minmoong", Faction.OfPlayer, map, 2, 1), "Mincho_Melt");
        Add(Spawn("Mincho_Hoper", new Faction(), map, 3, 1), "Mincho_Melt");
        // The animal and the other faction's pawn are already melting here, so an active report at
        // this point would mean the alert counts one of them.
        bool before = alert.GetReport().active;
        Add(melting, "Mincho_Melt");
        AlertReport report = alert.GetReport();
        return $"'{alert.defaultLabel}' ({alert.defaultPriority}) active: {before} -> {report.active}, culprits: "
            + string.Join(", ", report.culprits.Select(p => p.name)) + "\n" + alert.GetExplanation();
    }

    public static string NewPawns() =>
        string.Join("; ", new[] { "Mincho_Minmoong", "Mincho_Minchonyang", "Mincho_Hoper" }.Select(kind => $"{kind}: [{Hediffs(Make(kind, null))}]"));

    public static string AutoRecovery()
    {
        Map map = NewMap();
        Pawn animal = Spawn("Mincho_Minmoong", Faction.OfPlayer, map, 1, 1);
        Add(animal, "Mincho_Frozen", 3f).permanent = true;
        Add(animal, "Scaria", 0.5f);
        Add(animal, "Mincho_Melt", 0.5f);
        // Relies on the hediff the animal got during generation being first in the list, ahead of
        // the three added above.
        Hediff recovery = animal.health.hediffSet.hediffs[0];
        // Running 1799 ticks and then 1 shows the countdown just before and just after it runs
        // out. The tests expect Frozen to drop from 3 to 1, Melt to go, Scaria to stay and the
        // countdown to restart at 1800.
        map.DoTicks(1799);
        string report = $"{Hediffs(animal)}; {Debug(recovery)}";
        map.DoTicks(1);
        report += $"\n-> {Hediffs(animal)}; {Debug(recovery)}";
        map.DoTicks(300);
        // This save comes 300 ticks after the restart, so the tests expect 1800 - 300 = 1500 both
        // saved and loaded.
        return report + "\n300 ticks later: " + SaveAndLoad(recovery);
    }

    public static string ShuchukferHealing()
    {
        Map map = NewMap();
        Pawn pawn = Spawn("Mincho_Hoper", Faction.OfPlayer, map, 1, 1);
        Hediff shuchukfer = Add(pawn, "Mincho_Shuchukfer");
        // The AddHediff used here keeps two hediffs of one def apart, so the report can show one
        // cured per tick.
        Add(pawn, "Mincho_Humanlike_Body_Hediff");
        Add(pawn, "Mincho_Humanlike_Body_Hediff");
        string report = Hediffs(pawn);
        for (int i = 0; i < 3; i++)
        {
            map.DoTicks(1);
            report += "\n-> " + Hediffs(pawn);
        }
        return report + "\n" + SaveAndLoad(shuchukfer);
    }

    public static string Death(string kind, Faction faction)
    {
        Map map = NewMap();
        Pawn pawn = Spawn(kind, faction, map, 1, 1);
        pawn.equipment.things.Add(ThingMaker.MakeThing(Gear));
        pawn.apparel.things.Add(ThingMaker.MakeThing(Gear));
        pawn.Kill();
        return string.Join(", ", new IntVec3(1, 0, 1).GetThingList(map).Select(t => $"{t.def.defName} x{t.stackCount}{(t.forbidden ? " forbidden" : "")}"));
    }

    /// <summary>
    /// The pawns are made with no faction. The stub's own rule would give a humanlike Chattel, so
    /// the Guard the tests expect for Mincho_Hoper differs from that rule.
    /// </summary>
    public static string CaravanRoles() =>
        string.Join(", ", new[] { "Mincho_Hoper", "Mincho_Minmoong" }.Select(kind => $"{kind} of no faction: {TraderCaravanUtility.GetTraderCaravanRole(Make(kind, null))}"));

    public static string MintPlant()
    {
        Map map = NewMap();
        ThingDef mint = DefDatabase.Get<ThingDef>("Mincho_MintPlant");
        Place(ThingMaker.MakeThing(mint), map, 5, 5);
        // A wall at x = 7 spans the whole 20-cell height, which splits the map into the cells with
        // x < 7 and those with x > 7.
        for (int z = 0; z < 20; z++) Place(ThingMaker.MakeThing(Wall), map, 7, z);
        Thing[] plants = { Place(ThingMaker.MakeThing(mint), map, 1, 5), Place(ThingMaker.MakeThing(Grass), map, 6, 5),
            Place(ThingMaker.MakeThing(Grass), map, 8, 5), Place(ThingMaker.MakeThing(Grass), map, 5, 10) };
        string report = "";
        // Chunks of 4, 1 and 8 long ticks of 2000 ticks each give the cumulative counts 4, 5 and
        // 13, read back as ticksGame / 2000.
        foreach (int longTicks in new[] { 4, 1, 8 })
        {
            map.DoTicks(longTicks * 2000);
            report += $"after {map.ticksGame / 2000} long ticks: " + string.Join(", ", plants.Select(p => p.Spawned ? p.HitPoints + " hp" : "dead")) + "\n";
        }
        return report;
    }

    private static Map NewMap()
    {
        // Clearing first leaves only the new map in Find.Maps, which PawnsFinder searches, so
        // pawns from earlier jobs don't count. The Map constructor adds itself to this list.
        Find.Maps.Clear();
        return new Map(20);
    }

    private static T Place<T>(T thing, Map map, int x, int z) where T : Thing
    {
        GenPlace.TryPlaceThing(thing, new IntVec3(x, 0, z), map, ThingPlaceMode.Direct);
        return thing;
    }

    private static Pawn Make(string kind, Faction faction) => PawnGenerator.GeneratePawn(new PawnGenerationRequest(DefDatabase.Get<PawnKindDef>(kind), faction));

    private static Pawn Spawn(string kind, Faction faction, Map map, int x, int z)
    {
        Pawn pawn = Make(kind, faction);
        pawn.name = $"{kind}@{x},{z}";
        return Place(pawn, map, x, z);
    }

    private static Hediff Add(Pawn pawn, string def, float severity = 1f, BodyPartRecord part = null)
    {
        Hediff hediff = HediffMaker.MakeHediff(DefDatabase.Get<HediffDef>(def), pawn, part);
        // The severity is set after MakeHediff applied the def's initial severity, so the given
        // value wins. Values below 0 are floored at 0 by the setter.
        hediff.Severity = severity;
        pawn.health.AddHediff(hediff, part, null, null);
        return hediff;
    }

    private static string Hediffs(Pawn pawn) => string.Join(", ", pawn.health.hediffSet.hediffs.Select(h => $"{h.def.defName} {h.Severity:0.##}"));
    private static string Debug(Hediff hediff) => ((HediffWithComps)hediff).comps[0].CompDebugString();

    private static string SaveAndLoad(Hediff hediff)
    {
        // Scribe's mode and node are static, so saving and loading share this one node, and mode
        // is left at LoadingVars afterwards.
        Scribe.mode = LoadSaveMode.Saving;
        Scribe.node = new XElement("hediff");
        hediff.ExposeData();
        Hediff loaded = HediffMaker.MakeHediff(hediff.def, hediff.pawn, null);
        Scribe.mode = LoadSaveMode.LoadingVars;
        loaded.ExposeData();
        return $"saved {Scribe.node.ToString(SaveOptions.DisableFormatting)}, loaded {Debug(loaded)}";
    }
}
