// Stand-ins for namespaces the mod names in `using` only, and for the race add-on's def class.
namespace UnityEngine { public struct Vector3 { } }
namespace Verse.AI { public class Job { } }
namespace Verse.Sound { public static class SoundStarter { } }
namespace Garam_RaceAddon { public class RaceAddonThingDef : Verse.ThingDef { } }
