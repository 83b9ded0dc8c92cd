/*
 * Each test runs one job in Game and compares its full report string with an expected one, so any
 * change in wording, order or numbers fails. xUnit builds a new instance for every test, and the
 * constructor calls Start each time. Start's static guard loads the mod only once, so all tests
 * share the same defs, alerts and patches. Each job builds its own map, so tests don't see each
 * other's pawns.
 */
using RimWorld;
using Xunit;
using static Game;

public class JobTests
{
    /// <summary>
    /// Shared by the three death tests: {0} is the candy count, either 40 or 5. The two forbidden
    /// Gear entries are the equipment and apparel that Death gives the pawn.
    /// </summary>
    private const string Left = "Mincho_Filth_BloodDef x5, Mincho_Mintchoco x{0}, Gear x1 forbidden, Gear x1 forbidden";

    public JobTests() => Start();

    [Fact]
    public void StartBindsDefOfPatchesBothMethodsAndAddsMinchoComp() => Assert.Equal("MinchoDefOf: 14 of 14 fields bound; patched: GenerateInitialHediffs, "
        + "GetTraderCaravanRole; MinchoComp on: Mincho_ThingDef, Mincho_Minmoong, Mincho_Minchonyang", Start());

    [Fact]
    public void HeadlessPawnRegrowsItsHeadOnARareTickAndAWholeOneIsLeftAlone() =>
        Assert.Equal("headless: [MissingBodyPart 1] -> [], whole: []; messages: PositiveEvent: Mincho head has grown back.", HeadRegrowth());

    [Fact]
    public void MeltAlertListsOnlyThePlayersMeltingHumanlikes() => Assert.Equal("'Mincho melting' (High) active: False -> True, "
        + "culprits: Mincho_Hoper@1,1\nThese Mincho are melting:\n\n  - Mincho_Hoper@1,1\n", MeltAlert().Replace("\r", ""));

    [Fact]
    public void NewMinchoAnimalsCarryAutoRecoveryAndHumanlikesDoNot() => Assert.Equal("Mincho_Minmoong: [Mincho_Animal_AutoRecovery 0.1]; "
        + "Mincho_Minchonyang: [Mincho_Animal_AutoRecovery 0.1]; Mincho_Hoper: []", NewPawns());

    [Fact]
    public void AutoRecoveryHealsOnItsCountdownSparesScariaAndSavesTheCountdown() => Assert.Equal(
        "Mincho_Animal_AutoRecovery 0.1, Mincho_Frozen 3, Scaria 0.5, Mincho_Melt 0.5; ticksToHeal: 1\n"
        + "-> Mincho_Animal_AutoRecovery 0.1, Mincho_Frozen 1, Scaria 0.5; ticksToHeal: 1800\n"
        + "300 ticks later: saved <hediff><ticksToHeal>1500</ticksToHeal></hediff>, loaded ticksToHeal: 1500", AutoRecovery());

    [Fact]
    public void ShuchukferCuresOneBodyHediffATickAndIdlesWithNone() => Assert.Equal("Mincho_Shuchukfer 1, Mincho_Humanlike_Body_Hediff 1, "
        + "Mincho_Humanlike_Body_Hediff 1\n-> Mincho_Shuchukfer 1, Mincho_Humanlike_Body_Hediff 1\n-> Mincho_Shuchukfer 1\n-> Mincho_Shuchukfer 1\n"
        + "saved <hediff><ticksToHeal>1</ticksToHeal></hediff>, loaded ticksToHeal: 1", ShuchukferHealing());

    [Fact]
    public void ColonistDeathLeaves40CandyAndForbiddenGear() => Assert.Equal(string.Format(Left, 40), Death("Mincho_Hoper", Faction.OfPlayer));

    [Fact]
    public void OtherHumanlikeDeathLeaves5Candy() => Assert.Equal(string.Format(Left, 5), Death("Mincho_Hoper", new Faction()));

    [Fact]
    public void AnimalDeathLeaves40CandyAndForbiddenGear() => Assert.Equal(string.Format(Left, 40), Death("Mincho_Minchonyang", null));

    [Fact]
    public void HoperIsAlwaysACaravanGuardAndOtherKindsKeepTheGamesRole() =>
        Assert.Equal("Mincho_Hoper of no faction: Guard, Mincho_Minmoong of no faction: Carrier", CaravanRoles());

    [Fact]
    public void MintPlantRotsOtherPlantsInItsRoomAndRadiusEveryFourthLongTick() => Assert.Equal(
        "after 4 long ticks: 100 hp, 100 hp, 100 hp, 100 hp\nafter 5 long ticks: 100 hp, 60 hp, 100 hp, 100 hp\n"
        + "after 13 long ticks: 100 hp, dead, 100 hp, 100 hp\n", MintPlant());
}
