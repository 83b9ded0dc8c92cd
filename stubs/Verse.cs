// Stand-in for the game's core (namespace Verse): the members the mod calls, doing the game's work plainly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;

namespace Verse;

public class Def { public string defName, label; }
public class PlantProperties { }
public class PawnKindDef : Def { public ThingDef race; }
public class RecipeDef : Def { }
public class DamageDef : Def { }
public class MessageTypeDef : Def { }
public class BodyPartDef : Def { }
public class StaticConstructorOnStartup : Attribute { }
public enum RegionType { Set_Passable }
public enum ThingPlaceMode { Direct }
public class Room { }

public class ThingDef : Def
{
    public Type thingClass = typeof(Thing);
    public List<CompProperties> comps = new List<CompProperties>();
    public RaceProperties race;
    public PlantProperties plant;
    public bool impassable;
}

public class RaceProperties
{
    public bool humanlike;
    public BodyDef body;
    public Type deathActionWorkerClass;
    public bool Animal => !humanlike;
}

public class BodyDef : Def { public List<BodyPartRecord> parts = new List<BodyPartRecord>(); }

public class BodyPartRecord
{
    public BodyPartDef def;
    public string LabelCap => char.ToUpper(def.label[0]) + def.label.Substring(1);
}

public class CompProperties
{
    public Type compClass;
    public CompProperties() { }
    public CompProperties(Type compClass) { this.compClass = compClass; }
}

public class ThingComp
{
    public Thing parent;
    public virtual void CompTickRare() { }
    public virtual void PostSpawnSetup(bool respawningAfterLoad) { }
}

public struct IntVec3
{
    public int x, y, z;
    public IntVec3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
    public static IntVec3 operator +(IntVec3 a, IntVec3 b) => new IntVec3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public static class GenRadial
{
    // Nearest cells first; the own cell, alone at distance 0, comes first.
    public static readonly IntVec3[] RadialPattern = (from x in Enumerable.Range(-6, 13) from z in Enumerable.Range(-6, 13)
                                                      orderby x * x + z * z select new IntVec3(x, 0, z)).ToArray();
}

public static class GridsUtility
{
    public static List<Thing> GetThingList(this IntVec3 c, Map map) => map.things.FindAll(t => t.Position.Equals(c));
    public static bool InBounds(this IntVec3 c, Map map) => c.x >= 0 && c.z >= 0 && c.x < map.size && c.z < map.size;
    public static Room GetRoom(this IntVec3 c, Map map, RegionType type) => map.RoomAt(c);
}

public static class Find
{
    public static readonly List<Map> Maps = new List<Map>();
}

public class Map
{
    public readonly int size;
    public int ticksGame;
    public readonly List<Thing> things = new List<Thing>();
    internal Room[] rooms;

    public Map(int size)
    {
        this.size = size;
        Find.Maps.Add(this);
    }

    // Rooms join passable cells; a cell holding an impassable thing belongs to none.
    internal Room RoomAt(IntVec3 c)
    {
        if (rooms == null)
        {
            rooms = new Room[size * size];
            for (int i = 0; i < rooms.Length; i++) Fill(new IntVec3(i % size, 0, i / size), new Room());
        }
        return rooms[c.x + c.z * size];
    }

    private void Fill(IntVec3 c, Room room)
    {
        if (!c.InBounds(this) || rooms[c.x + c.z * size] != null || c.GetThingList(this).Any(t => t.def.impassable)) return;
        rooms[c.x + c.z * size] = room;
        foreach (IntVec3 d in GenRadial.RadialPattern.Skip(1).Take(4)) Fill(c + d, room);
    }

    /// <summary>
    /// Every thing gets Tick on each tick, TickRare on multiples of 250 and TickLong on multiples
    /// of 2000. RimWorld ticks each thing only at the rate its def's tickerType names, and spreads
    /// rare and long ticks over the interval.
    /// </summary>
    public void DoTicks(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ticksGame++;
            foreach (Thing t in things.ToList())
            {
                t.Tick();
                if (ticksGame % 250 == 0) t.TickRare();
                if (ticksGame % 2000 == 0) t.TickLong();
            }
        }
    }
}

public class Thing
{
    public ThingDef def;
    /// <summary>
    /// Every thing starts at 100 hit points here, whereas RimWorld sets hit points from the def's
    /// maximum.
    /// </summary>
    public int stackCount = 1, HitPoints = 100;
    public IntVec3 Position;
    public Map Map;
    public bool Spawned, forbidden;
    public readonly List<ThingComp> comps = new List<ThingComp>();

    public virtual void Tick() { }
    public virtual void TickRare() => comps.ForEach(c => c.CompTickRare());
    public virtual void TickLong() { }
    public Room GetRoom(RegionType type) => Position.GetRoom(Map, type);

    public void TakeDamage(DamageInfo dinfo)
    {
        HitPoints -= (int)dinfo.Amount;
        if (HitPoints <= 0) Destroy();
    }

    // The thing leaves the map; Map and Position keep where it was last.
    public void Destroy()
    {
        // In RimWorld, a despawned thing's Map reads null.
        Map.things.Remove(this);
        Map.rooms = null;
        Spawned = false;
    }
}

public class Corpse : Thing { public Pawn InnerPawn; }

public struct DamageInfo
{
    public enum SourceCategory { ThingOrUnknown }
    public readonly float Amount;

    /// <summary>
    /// Only the amount is kept here; the other arguments are ignored, though RimWorld's DamageInfo
    /// holds them.
    /// </summary>
    public DamageInfo(DamageDef def, float amount, float armorPenetration, float angle, Thing instigator,
        BodyPartRecord hitPart, ThingDef weapon, SourceCategory category, Thing intendedTarget) => Amount = amount;
}

public static class ThingMaker
{
    public static Thing MakeThing(ThingDef def)
    {
        Thing thing = (Thing)Activator.CreateInstance(def.thingClass);
        thing.def = def;
        foreach (CompProperties props in def.comps)
        {
            ThingComp comp = (ThingComp)Activator.CreateInstance(props.compClass);
            comp.parent = thing;
            thing.comps.Add(comp);
        }
        return thing;
    }
}

public static class GenPlace
{
    /// <summary>
    /// Placement always succeeds on exactly this cell, even beside an equal stack. RimWorld's
    /// Direct placement can fail, or merge the thing into a stack already there.
    /// </summary>
    public static bool TryPlaceThing(Thing thing, IntVec3 cell, Map map, ThingPlaceMode mode)
    {
        thing.Position = cell;
        thing.Map = map;
        thing.Spawned = true;
        map.things.Add(thing);
        map.rooms = null;
        thing.comps.ForEach(c => c.PostSpawnSetup(false));
        return true;
    }
}

public class Pawn : Thing
{
    public PawnKindDef kindDef;
    public Faction Faction;
    public string name;
    public readonly Pawn_HealthTracker health;
    public readonly Pawn_EquipmentTracker equipment;
    public readonly Pawn_ApparelTracker apparel;

    public Pawn()
    {
        health = new Pawn_HealthTracker(this);
        equipment = new Pawn_EquipmentTracker { pawn = this };
        apparel = new Pawn_ApparelTracker { pawn = this };
    }

    public RaceProperties RaceProps => def.race;
    public bool IsColonist => Faction == Faction.OfPlayer && RaceProps.humanlike;
    public TaggedString NameShortColored => name;
    public override void Tick() => health.HealthTick();

    public void DropAndForbidEverything()
    {
        equipment.DropAllEquipment(Position, true);
        apparel.DropAll(Position, true, true);
    }

    // Leaves a corpse where the pawn stood, then runs the race's death action.
    public void Kill()
    {
        Destroy();
        Corpse corpse = new Corpse { def = new ThingDef { defName = "Corpse_" + def.defName }, InnerPawn = this };
        GenPlace.TryPlaceThing(corpse, Position, Map, ThingPlaceMode.Direct);
        ((DeathActionWorker)Activator.CreateInstance(RaceProps.deathActionWorkerClass)).PawnDied(corpse);
    }
}

public class Pawn_ApparelTracker
{
    public Pawn pawn;
    public readonly List<Thing> things = new List<Thing>();

    public void DropAll(IntVec3 cell, bool forbid, bool dropLocked)
    {
        foreach (Thing thing in things)
        {
            thing.forbidden = forbid;
            GenPlace.TryPlaceThing(thing, cell, pawn.Map, ThingPlaceMode.Direct);
        }
        things.Clear();
    }
}

public class Pawn_EquipmentTracker : Pawn_ApparelTracker
{
    public void DropAllEquipment(IntVec3 cell, bool forbid) => DropAll(cell, forbid, true);
}

public abstract class DeathActionWorker
{
    public virtual bool DangerousInMelee => false;
    public abstract void PawnDied(Corpse corpse);
}

public struct PawnGenerationRequest
{
    public readonly PawnKindDef KindDef;
    public readonly Faction Faction;
    public PawnGenerationRequest(PawnKindDef kind, Faction faction) { KindDef = kind; Faction = faction; }
}

public static class PawnGenerator
{
    public static Pawn GeneratePawn(PawnGenerationRequest request)
    {
        Pawn pawn = (Pawn)ThingMaker.MakeThing(request.KindDef.race);
        pawn.kindDef = request.KindDef;
        pawn.Faction = request.Faction;
        GenerateInitialHediffs(pawn, request);
        return pawn;
    }

    // The game's own starting hediffs are not part of this stand-in.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void GenerateInitialHediffs(Pawn pawn, PawnGenerationRequest request) { }
}

public class Pawn_HealthTracker
{
    private readonly Pawn pawn;
    public readonly HediffSet hediffSet;
    public Pawn_HealthTracker(Pawn pawn) => hediffSet = new HediffSet { pawn = this.pawn = pawn };

    /// <summary>
    /// The hediff is appended as is, so two of one def on the same part stay two. RimWorld merges
    /// such a new hediff into the one already there.
    /// </summary>
    public void AddHediff(Hediff hediff, BodyPartRecord part, DamageInfo? dinfo, object result)
    {
        hediff.pawn = pawn;
        hediff.Part = part ?? hediff.Part;
        hediffSet.hediffs.Add(hediff);
    }

    public void RestorePart(BodyPartRecord part) => hediffSet.hediffs.RemoveAll(h => h is Hediff_MissingPart && h.Part == part);

    // Hediffs that should go are dropped after the pass, so comps may heal or cure them meanwhile.
    public void HealthTick()
    {
        for (int i = 0; i < hediffSet.hediffs.Count; i++) hediffSet.hediffs[i].Tick();
        hediffSet.hediffs.RemoveAll(h => h.ShouldRemove);
    }
}

public class HediffSet
{
    public Pawn pawn;
    public readonly List<Hediff> hediffs = new List<Hediff>();

    public Hediff GetFirstHediffOfDef(HediffDef def, bool mustBeVisible) => hediffs.Find(h => h.def == def);
    public List<Hediff_MissingPart> GetMissingPartsCommonAncestors() => hediffs.OfType<Hediff_MissingPart>().ToList();
    public IEnumerable<BodyPartRecord> GetNotMissingParts() =>
        pawn.RaceProps.body.parts.Where(p => !GetMissingPartsCommonAncestors().Any(h => h.Part == p));
}

public class HediffDef : Def
{
    public Type hediffClass = typeof(HediffWithComps);
    public bool isBad = true, tendable;
    public float initialSeverity = 1f;
    public List<HediffCompProperties> comps = new List<HediffCompProperties>();
}

public class Hediff
{
    public HediffDef def;
    public Pawn pawn;
    public bool permanent;
    private float severity;

    public BodyPartRecord Part { get; set; }
    /// <summary>
    /// Only floors the value at 0, whereas RimWorld clamps it between the def's minimum and maximum
    /// severity.
    /// </summary>
    public float Severity { get => severity; set => severity = Math.Max(0f, value); }
    public virtual bool ShouldRemove => Severity <= 0f;
    public bool IsPermanent() => permanent;
    public void Heal(float amount) => Severity -= amount;
    public virtual void PostMake() { }
    public virtual void Tick() { }
    public virtual void ExposeData() { }
}

public class Hediff_MissingPart : Hediff
{
    public override bool ShouldRemove => false;
}

public class HediffWithComps : Hediff
{
    public readonly List<HediffComp> comps = new List<HediffComp>();

    public override void PostMake()
    {
        foreach (HediffCompProperties props in def.comps)
        {
            HediffComp comp = (HediffComp)Activator.CreateInstance(props.compClass);
            comp.parent = this;
            comp.props = props;
            comps.Add(comp);
        }
        comps.ForEach(c => c.CompPostMake());
    }

    public override void Tick()
    {
        float severityAdjustment = 0f;
        comps.ForEach(c => c.CompPostTick(ref severityAdjustment));
        Severity += severityAdjustment;
    }

    public override void ExposeData() => comps.ForEach(c => c.CompExposeData());
}

public class HediffCompProperties { public Type compClass; }

public class HediffComp
{
    public HediffWithComps parent;
    public HediffCompProperties props;
    public HediffCompProperties Props => props;
    public Pawn Pawn => parent.pawn;
    public virtual void CompPostMake() { }
    public virtual void CompPostTick(ref float severityAdjustment) { }
    public virtual void CompExposeData() { }
    public virtual string CompDebugString() => "";
}

public static class HediffMaker
{
    public static Hediff MakeHediff(HediffDef def, Pawn pawn, BodyPartRecord partRecord)
    {
        Hediff hediff = (Hediff)Activator.CreateInstance(def.hediffClass);
        hediff.def = def;
        hediff.pawn = pawn;
        hediff.Part = partRecord;
        hediff.Severity = def.initialSeverity;
        hediff.PostMake();
        return hediff;
    }
}

public enum LoadSaveMode { Saving, LoadingVars }

public static class Scribe
{
    public static LoadSaveMode mode;
    public static XElement node;
}

public static class Scribe_Values
{
    // Saving writes the value under its label unless it is the default; loading reads it, or the default.
    public static void Look<T>(ref T value, string label, T defaultValue, bool forceSave)
    {
        if (Scribe.mode == LoadSaveMode.Saving)
        {
            if (forceSave || !Equals(value, defaultValue)) Scribe.node.Add(new XElement(label, value));
            return;
        }
        XElement saved = Scribe.node.Element(label);
        value = saved == null ? defaultValue : (T)Convert.ChangeType(saved.Value, typeof(T), CultureInfo.InvariantCulture);
    }
}

public struct TaggedString
{
    private string text;
    public string Resolve() => text;
    public static implicit operator string(TaggedString s) => s.text;
    public static implicit operator TaggedString(string s) => new TaggedString { text = s };
}

public static class Translator
{
    // The game's own keyed strings that the mod uses, in this stand-in's words.
    public static readonly Dictionary<string, string> keyed = new Dictionary<string, string> { ["MessageBodyPartCuredByItem"] = "{0} has grown back." };

    public static TaggedString Translate(this string key, params object[] args)
    {
        string text = keyed.TryGetValue(key, out string found) ? found : key;
        return args.Length == 0 ? text : string.Format(text, args);
    }
}

public static class GenCollection
{
    private static readonly Random random = new Random();

    public static bool TryRandomElement<T>(this IEnumerable<T> source, out T result)
    {
        List<T> list = source.ToList();
        result = list.Count == 0 ? default : list[random.Next(list.Count)];
        return list.Count > 0;
    }
}

public static class Log
{
    /// <summary>
    /// Prints to the console rather than to the game's log.
    /// </summary>
    public static void Message(string text) => Console.WriteLine(text);
}

public static class Messages
{
    public static readonly List<string> live = new List<string>();
    /// <summary>
    /// Records the text, prefixed by its type's defName, instead of showing it on screen.
    /// </summary>
    public static void Message(string text, Thing lookTarget, MessageTypeDef type) => live.Add(type.defName + ": " + text);
}
