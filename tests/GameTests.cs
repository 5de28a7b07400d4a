/*
 * These tests drive the built game scene through Program.Play by feeding it typed command lines
 * (press, move, release, wait, show, test) and then parse the text screen it writes. Each
 * assertion reads the position or shown content of a named object. Within one test, successive
 * Play calls act on the same scene, so each call continues from where the last one stopped. The
 * helpers build command sequences (Drag, Show) and cut fixed-width screen lines into fields (Line,
 * X, Y, Shows, Money). Some tests also reach game objects directly through FindObjectsByType and
 * singleton instances to set or read their state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in scene is shared state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that the start builds with typed lines, one test a job, and reads the screen.
/// Robots start at home (0, 3) and (2, 3); the fields lie at y -4: Mover -2, Money 0,
/// LevelBoost 2, Life 4, DamageBoost 6, Barricade 8.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for every fact, so the scene is rebuilt before each test.
    /// </summary>
    public GameTests()
    {
        GameScene.Build();
    }

    /// <summary>
    /// All lines are joined into one input, so Program.Play runs the whole sequence in a single
    /// call, and the returned text holds every snapshot that a "show" line printed.
    /// </summary>
    static string Play(params string[] lines)
    {
        var screen = new StringWriter();
        Program.Play(new StringReader(string.Join("\n", lines)), screen);
        return screen.ToString();
    }

    /// <summary>
    /// Drag(0, 3, 0, -4) gives "press 0 3", "move 0 -4" and "release", which picks up whatever sits
    /// at the first point and drops it at the second.
    /// </summary>
    static string[] Drag(float fromX, float fromY, float toX, float toY)
    {
        return new[] { $"press {fromX} {fromY}", $"move {toX} {toY}", "release" };
    }

    /// <summary>
    /// The steps are flattened in order and one "show" is appended, so the screen is a single
    /// snapshot taken after all of them. For example, Show(Drag(0, 3, 0, -4), new[] { "wait 5" })
    /// yields five lines ending in "show".
    /// </summary>
    static string[] Show(params string[][] steps)
    {
        return steps.SelectMany(s => s).Append("show").ToArray();
    }

    // The line of the named object on the screen, null when it is not shown.
    static string Line(string screen, string name)
    {
        // Padding the name to the 32-character name column makes "Robot 1" match only its own line
        // and not "Robot 1 bar" or "Robot 1 stats level".
        return screen.Split('\n').FirstOrDefault(l => l.StartsWith(name.PadRight(32)));
    }

    /// <summary>
    /// X and Y are 7-character fields at columns 32 and 39, and float.Parse accepts their leading
    /// and trailing spaces.
    /// </summary>
    static float X(string line) => float.Parse(line.Substring(32, 7));

    static float Y(string line) => float.Parse(line.Substring(39, 7));

    /// <summary>
    /// The shown content begins at column 48. It is either quoted text such as "Level: 3" or a kind
    /// and colour such as robot #7F7F7F.
    /// </summary>
    static string Shows(string line) => line.Substring(48);

    /// <summary>
    /// The Money text is quoted, so the quotes are trimmed before parsing. A missing Money line
    /// throws.
    /// </summary>
    static int Money(string screen) => int.Parse(Shows(Line(screen, "Money")).Trim('"'));

    [Fact]
    public void WorldScrollsAndTheTilesWrap()
    {
        var screen = Play("wait 11", "show");

        // After 11 seconds the tiles have wrapped, so tile 1 now lies to the right of tile 3.
        Assert.True(X(Line(screen, "Background 1")) > X(Line(screen, "Background 3")));
        Assert.True(X(Line(screen, "Background 2")) < -0.9f);
        // Path progress is shown as a bare number, without quotes.
        Assert.True(float.Parse(Shows(Line(screen, "Path progress"))) > 0.2f);
    }

    [Fact]
    public void DroppedOffTheFieldsARobotStandsBy_InCombatOrResettingItStays()
    {
        Play(Drag(0, 3, 0, -4));
        // Robot 1 is moved from the Money field to (-1, 1), which is on no field. The money read
        // here must then stay the same through the two-second wait.
        var screen = Play(Show(Drag(0, -4, -1, 1)));
        int money = Money(screen);
        screen = Play("wait 2", "show");
        Assert.Equal(money, Money(screen));
        Assert.Null(Line(screen, "Robot 1 bar"));
        Assert.Equal(-1f, X(Line(screen, "Robot 1")));

        // After 4 seconds on the Mover field the robot is at x -5. Pressing it there and dropping
        // it at (3, 0) must leave it in place.
        screen = Play(Show(Drag(-1, 1, -2, -4), new[] { "wait 4" }, Drag(-5, -4, 3, 0)));
        Assert.Equal(-5f, X(Line(screen, "Robot 1")), 1);
        // After 3 more seconds the robot is back home and grey, and a drag from home must not move
        // it.
        screen = Play(Show(new[] { "wait 3" }, Drag(0, 3, 3, 0)));
        Assert.StartsWith("robot #7F7F7F", Shows(Line(screen, "Robot 1")));
        Assert.Equal(0f, X(Line(screen, "Robot 1")));
    }

    [Fact]
    public void RobotOnTheMoneyFieldMinesMoney()
    {
        var screen = Play(Show(Drag(0, 3, 0, -4), new[] { "wait 5" }));

        // Five seconds on the Money field must raise the money into the range 9 to 12.
        Assert.InRange(Money(screen), 9, 12);
        Assert.StartsWith("#FFFF00", Shows(Line(screen, "Robot 1 bar")));
    }

    [Fact]
    public void RobotOnTheLevelBoostFieldGainsALevelAndFiveHealthATick()
    {
        // Level 3 and health 20 after 1.2 seconds fit two ticks of one level and five health each.
        var screen = Play(Show(Drag(2, 3, 2, -4), new[] { "wait 1.2" }));

        Assert.Equal("\"Level: 3\"", Shows(Line(screen, "Robot 2 stats level")));
        var robot = Object.FindObjectsByType<Roboter>(FindObjectsSortMode.None)[1];
        Assert.Equal(20f, robot.GetStatsController().GetHealth());
    }

    [Fact]
    public void BoostsAndBarricadesSellOnlyWithEnoughMoneyAndGetDearer()
    {
        // No money has been mined yet, so dropping Robot 2 on the Life field sells nothing and no
        // health line appears.
        var screen = Play(Show(Drag(2, 3, 4, -4)));
        Assert.Null(Line(screen, "Robot 2 health"));

        // Robot 1 is moved off the Money field after mining, which fixes the money so the
        // purchases below can be checked by exact differences.
        screen = Play(Show(Drag(0, 3, 0, -4), new[] { "wait 5.7" }, Drag(0, -4, -1, 1)));
        int money = Money(screen);
        Assert.InRange(money, 12, 13);
        // Pressing and releasing on the same spot drops the robot again and now buys Life for 3.
        screen = Play(Show(Drag(4, -4, 4, -4)));
        Assert.NotNull(Line(screen, "Robot 2 health"));
        Assert.Equal(money - 3, Money(screen));

        // The damage boost costs 5, so the total goes from money - 3 to money - 8.
        screen = Play(Show(Drag(4, -4, 6, -4)));
        Assert.Equal(money - 8, Money(screen));
        Assert.Equal(1.5f, Object.FindObjectsByType<Roboter>(FindObjectsSortMode.None)[1].GetStatsController().damageModifier);

        // The barricade costs 2, bringing the total to money - 10.
        screen = Play(Show(Drag(6, -4, 8, -4)));
        Assert.Equal(money - 10, Money(screen));
        Assert.NotNull(Line(screen, "Barricade"));

        // The barricade now costs 4 and the damage boost 10: neither sells for the 2 or 3 left.
        screen = Play(Show(Drag(8, -4, 8, -4), Drag(8, -4, 6, -4)));
        Assert.Equal(money - 10, Money(screen));
        Assert.Single(Object.FindObjectsByType<Barricade>(FindObjectsSortMode.None));
        Assert.Equal(1.5f, Object.FindObjectsByType<Roboter>(FindObjectsSortMode.None)[1].GetStatsController().damageModifier);
    }

    [Fact]
    public void RobotOnTheMoverFieldIsBeatenAndTheClosestStaffMemberTakesItsStats()
    {
        // After 3.2 seconds on the Mover field the Endboss must hold its x for a further second
        // without the robot yet counting as killed.
        var screen = Play(Show(Drag(0, 3, -2, -4), new[] { "wait 3.2" }));
        float bossX = X(Line(screen, "Endboss"));
        screen = Play("wait 1", "show");
        Assert.Equal(bossX, X(Line(screen, "Endboss")));
        Assert.Equal(0, HighScoreTrackerManager.Instance.GetKilledRobots());

        // Hovering at (-9, -3) shows Angestellter 3's stats. It must have reached Level 2 once the
        // robot was beaten and sent home grey.
        screen = Play(Show(new[] { "wait 3", "move -9 -3" }));
        Assert.Equal(1, HighScoreTrackerManager.Instance.GetKilledRobots());
        Assert.Equal("\"Level: 2\"", Shows(Line(screen, "Angestellter 3 stats level")));
        Assert.Equal(0f, X(Line(screen, "Robot 1")));
        Assert.StartsWith("robot #7F7F7F", Shows(Line(screen, "Robot 1")));
        // Angestellter 2 stays at Level 1, and the Endboss has moved past its held x.
        screen = Play(Show(new[] { "move -9 0" }));
        Assert.Equal("\"Level: 1\"", Shows(Line(screen, "Angestellter 2 stats level")));
        Assert.True(X(Line(screen, "Endboss")) < bossX);
    }

    [Fact]
    public void BarricadeStopsTheConvoyUntilTheStaffDestroyIt()
    {
        // One second of mining gives enough money for Robot 2 to buy the barricade on the next
        // drag.
        Play(Drag(0, 3, 0, -4).Append("wait 1").ToArray());
        Play(Drag(2, 3, 8, -4));
        var screen = Play("wait 2.5", "show");
        Assert.Equal(-5f, X(Line(screen, "Barricade")), 1);
        float bossX = X(Line(screen, "Endboss"));

        // Three more seconds must remove the barricade and let the Endboss move more than one unit
        // left.
        screen = Play("wait 3", "show");
        Assert.Null(Line(screen, "Barricade"));
        Assert.True(X(Line(screen, "Endboss")) < bossX - 1);
    }

    [Fact]
    public void EndbossIsBeatenAndTheWinningScreenCountsUp()
    {
        var screen = Play("wait 52", "show");
        Assert.Equal("\"0\"", Shows(Line(screen, "Endboss life")));
        Assert.NotNull(Line(screen, "Winning screen"));
        Assert.Null(Line(screen, "Path progress"));

        screen = Play("wait 8", "show");
        float documents = float.Parse(Shows(Line(screen, "Winning screen printed documents")).Trim('"'));
        Assert.InRange(documents, 40, 42);
        Assert.Equal("\"0.00\"", Shows(Line(screen, "Winning screen killed robots")));
        // The score is ten times the printed documents in "0.00" form. For example, 41 documents
        // must show "410.00".
        Assert.Equal($"\"{documents * 10:0.00}\"", Shows(Line(screen, "Winning screen score")));
    }

    [Fact]
    public void WithTheStaffGoneTheGameOverScreenOpensAndDraggingStops()
    {
        Play(Drag(2, 3, 2, -4));
        // Robot 2 levels up on the LevelBoost field for 15 seconds and then fights on the Mover
        // field for 8. The final drag of Robot 1 must fail, leaving its y at home's 3.
        var screen = Play(Show(new[] { "wait 15" }, Drag(2, -4, -2, -4), new[] { "wait 8" }, Drag(0, 3, 0, -4)));

        Assert.Null(Line(screen, "Angestellter 1"));
        Assert.NotNull(Line(screen, "Game over screen"));
        Assert.False(DragDropManager.Instance.gameObject.activeSelf);
        Assert.Equal(3f, Y(Line(screen, "Robot 1")));
    }

    [Fact]
    public void HoveringShowsTheRobotsStatsAndHighlightsThePauseButton()
    {
        Assert.Equal("\"Level: 1\"", Shows(Line(Play("move 0 3", "show"), "Robot 1 stats level")));
        Assert.Null(Line(Play("move 5 0", "show"), "Robot 1 stats level"));

        // "test" opens the pause menu, and it stays open for the hover in the next Play call.
        var screen = Play("test", "move 0 -1", "show");
        Assert.StartsWith("button highlighted", Shows(Line(screen, "Pause menu button")));
        screen = Play("move 5 5", "show");
        Assert.StartsWith("button #", Shows(Line(screen, "Pause menu button")));
    }

    [Fact]
    public void TestKeyTogglesThePauseMenu()
    {
        Assert.NotNull(Line(Play("test", "show"), "Pause menu"));
        // The second Play call toggles the same menu closed again.
        Assert.Null(Line(Play("test", "show"), "Pause menu"));
    }

    [Fact]
    public void FinalStopHoldsAlthoughTheCombatZoneResumesEveryFrame()
    {
        MoveManager.Instance.StopMoving(false);
        // After a non-final stop the Endboss is still moving, since even a Play with only "show"
        // gives a smaller x.
        float bossX = X(Line(Play("wait 0.1", "show"), "Endboss"));
        Assert.True(X(Line(Play("show"), "Endboss")) < bossX);

        MoveManager.Instance.StopMoving(true);
        bossX = X(Line(Play("show"), "Endboss"));
        Assert.Equal(bossX, X(Line(Play("wait 1", "show"), "Endboss")));
    }

    [Fact]
    public void DamageModifiersReplaceThenMultiply_TakenStatsAddALevelAndFiveHealthEach()
    {
        var robot = Object.FindObjectsByType<Roboter>(FindObjectsSortMode.None)[0].GetStatsController();
        var angestellter = Object.FindObjectsByType<Angestellter>(FindObjectsSortMode.None)[0].GetStatsController();

        // At 0.005 the multiplier text is empty, and adding 0.001 must leave damageModifier at
        // 0.005.
        robot.AddDamageModifier(0.005f);
        Assert.Equal("\"\"", Shows(Line(Play("move 0 3", "show"), "Robot 1 stats multiplier")));
        robot.AddDamageModifier(0.001f);
        Assert.Equal(0.005f, robot.damageModifier);
        robot.ResetModifiers();
        // After the reset, 1.5 and 2 must show as x3.0, which is 1.5 × 2.
        robot.AddDamageModifier(1.5f);
        robot.AddDamageModifier(2f);
        Assert.Equal("\"x3.0\"", Shows(Line(Play("wait 0.02", "show"), "Robot 1 stats multiplier")));
        robot.AddLevelModifier(2);
        Assert.Equal(9f, robot.GetDamage());

        // Taking Robot 1's stats must give the first Angestellter Level 4, health 35 and damage
        // 12.
        angestellter.ApplyStats(robot);
        Assert.Equal(4, angestellter.GetLevel());
        Assert.Equal(35f, angestellter.GetHealth());
        Assert.Equal(12f, angestellter.GetDamage());
    }
}
