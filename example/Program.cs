// Plays the game's part: loads the mod from the repository root and prints what each of its jobs did.
using RimWorld;
using static Game;

Console.WriteLine($"{Start()}\n\nHead regrowth: {HeadRegrowth()}\n\nMelt alert: {MeltAlert()}\nNew pawns: {NewPawns()}");
Console.WriteLine($"\nAuto-recovery: {AutoRecovery()}\n\nShuchukfer healing: {ShuchukferHealing()}");
Console.WriteLine($"\nDeaths: colonist: {Death("Mincho_Hoper", Faction.OfPlayer)}\nvisitor: {Death("Mincho_Hoper", new Faction())}");
Console.WriteLine($"animal: {Death("Mincho_Minchonyang", null)}\n\nCaravan roles: {CaravanRoles()}\n\nMint plant beside another mint plant, grass beside, grass behind a wall, grass 5 cells off:\n{MintPlant()}");
