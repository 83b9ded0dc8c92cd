// Stand-in for the game's loading of a mod from its folder: assemblies, defs in the game's XML format, keyed strings, then the startup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;

namespace Verse;

public static class DefDatabase
{
    public static readonly List<Def> AllDefs = new List<Def>();
    /// <summary>
    /// Returns null when no def matches. RimWorld's DefDatabase GetNamed also logs an error in that
    /// case.
    /// </summary>
    public static Def GetNamed(Type type, string defName) => AllDefs.FirstOrDefault(d => d.defName == defName && type.IsInstanceOfType(d));
    public static T Get<T>(string defName) where T : Def => (T)GetNamed(typeof(T), defName);
}

public static class ModLoader
{
    public static readonly List<Alert> alerts = new List<Alert>();
    private static readonly List<Action> crossRefs = new List<Action>();

    public static void LoadMod(string folder)
    {
        List<Type> types = Directory.GetFiles(Path.Combine(folder, "Assemblies"), "*.dll").SelectMany(f => Assembly.LoadFrom(f).GetTypes()).ToList();
        // Each def element is read as it stands. The game's Abstract and ParentName inheritance
        // between defs is not applied here.
        DefDatabase.AllDefs.AddRange(Elements(folder, "Defs").Select(e => (Def)Read(TypeNamed(e.Name.LocalName), e)));
        foreach (XElement e in Elements(folder, "Languages/English/Keyed")) Translator.keyed[e.Name.LocalName] = e.Value;
        crossRefs.ForEach(resolve => resolve());
        crossRefs.Clear();
        foreach (FieldInfo field in types.Where(t => t.IsDefined(typeof(DefOf))).SelectMany(t => t.GetFields()))
        {
            // An unmatched DefOf field is set to null here, without the error RimWorld logs.
            field.SetValue(null, DefDatabase.GetNamed(field.FieldType, field.Name));
        }
        foreach (Type type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))))
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        }
        alerts.AddRange(types.Where(t => t.IsSubclassOf(typeof(Alert)) && !t.IsAbstract).Select(t => (Alert)Activator.CreateInstance(t)));
    }

    private static IEnumerable<XElement> Elements(string folder, string part) =>
        Directory.GetFiles(Path.Combine(folder, part), "*.xml", SearchOption.AllDirectories).SelectMany(f => XDocument.Load(f).Root.Elements());

    // A def class outside Verse and RimWorld goes by its full name.
    private static Type TypeNamed(string name) => AppDomain.CurrentDomain.GetAssemblies()
        .Select(a => a.GetType(name) ?? a.GetType("Verse." + name) ?? a.GetType("RimWorld." + name)).First(t => t != null);

    // Children fill fields, <li> fills a list, Class picks a subclass; a def-typed field takes a defName, resolved once all is read.
    private static object Read(Type type, XElement e)
    {
        type = e.Attribute("Class") == null ? type : TypeNamed(e.Attribute("Class").Value);
        if (type == typeof(Type)) return TypeNamed(e.Value);
        if (type == typeof(string) || type.IsPrimitive) return Convert.ChangeType(e.Value, type, CultureInfo.InvariantCulture);
        object obj = Activator.CreateInstance(type);
        foreach (XElement child in e.Elements())
        {
            if (obj is IList list)
            {
                list.Add(Read(type.GetGenericArguments()[0], child));
                continue;
            }
            FieldInfo field = type.GetField(child.Name.LocalName);
            if (typeof(Def).IsAssignableFrom(field.FieldType)) crossRefs.Add(() => field.SetValue(obj, DefDatabase.GetNamed(field.FieldType, child.Value)));
            else field.SetValue(obj, Read(field.FieldType, child));
        }
        return obj;
    }
}
