/*
 * Each test plays as a user would, through the host's text commands, or through Engine.Frame for
 * single frames, and then checks StageSingleton, tile and HUD state. The constructor clears
 * StageSingleton.Instance by reflection before restarting the engine, because Engine.Start empties
 * the object list but not that static, so the last test's object would otherwise remain as
 * Instance. Engine, Time and the singleton are all static, so the tests share them and cannot run
 * side by side. Positions are checked through the host's mapping of row r, column c to (-c, -r, r
 * - c).
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game does, then the rules they rest on; each starts the host's scene 0.
public class GameTests
{
    public GameTests()
    {
        typeof(StageSingleton).GetProperty("Instance").SetValue(null, null);
        Host.Start();
    }

    static StageSingleton Game => StageSingleton.Instance;

    static QMove Q => Host.Find<QMove>();

    /// <summary>
    /// Prefabs are off the engine list, so Find cannot reach the Coily prefab; it is read from a
    /// ball prefab that holds it.
    /// </summary>
    static GameObject CoilyPrefab => Host.Find<SpawnScript>().ballPrefabs[2].GetComponent<BallScript>().Coily;

    static void Play(params string[] commands)
    {
        foreach (var command in commands)
        {
            Host.Command(command);
        }
    }

    static StageScript Tile(int row, int column)
    {
        return Engine.objects.Select(g => g.GetComponent<StageScript>()).First(t => t != null && t.row == row && t.column == column);
    }

    static void Place(GameObject prefab, int row, int column)
    {
        Object.Instantiate(prefab).transform.position = new Vector3(-column, -row, row - column);
    }

    static BallScript[] Balls => Engine.objects.Select(g => g.GetComponent<BallScript>()).Where(b => b != null).ToArray();

    [Fact]
    public void MainMenuStartsAFreshRunShowsTheBoardAndExits()
    {
        Game.score = 5;
        Game.left = 3;
        Game.firstMove = false;
        Game.greenFreeze = true;
        Play("leaderboard");
        var menu = Host.Find<MenuScript>();
        Assert.True(menu.LeaderBoard.activeSelf);
        Play("back", "start");
        Assert.False(menu.LeaderBoard.activeSelf);
        Assert.NotNull(Q);
        // Start overrides the values set above: 3 lives, score 0, 28 tiles left (1 + 2 + ... + 7)
        // and 2 elevators.
        Assert.Equal((3, 0, 28, 2), (Game.lives, Game.score, Game.left, Game.elevatorsLeft));
        Assert.True(Game.firstMove && !Game.greenFreeze);
        Play("escape", "main menu", "exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BoardFillsTheTopTenAndTakesANewHighScoreInRankOrder()
    {
        Play("leaderboard");
        var board = Host.Find<LeaderBoardScript>();
        // The seeded board runs from "AA1:" with 1000 down to "AA10:" with 100, and lastScore is
        // that tenth score.
        Assert.Equal(("AA1:", "1000", "AA10:", "100"), (board.t[0].text, board.s[0].text, board.t[9].text, board.s[9].text));
        Assert.Equal(100, Game.lastScore);
        Game.newScore = 650;
        Game.newName = "NEW";
        Game.newHighScore = true;
        // One short wait lets the game take the pending score: 650 lands fifth, 100 drops out and
        // lastScore rises to 200.
        Play("wait 0.1");
        Assert.Equal(new[] { 1000, 900, 800, 700, 650, 600, 500, 400, 300, 200 }, Game.scores);
        Assert.Equal(("NEW", "AA5:"), (board.t[4].text, board.t[5].text));
        Assert.Equal(200, Game.lastScore);
    }

    [Fact]
    public void KeypadKeysJumpOntoTheNeighbouringTiles()
    {
        Play("start");
        // Each key moves one cell from where Q stands: 1 and 3 go down a row, and 3 also one
        // column right; 9 and 7 go up a row, and 7 also one column left.
        foreach (var (key, row, column) in new[] { ("1", 1, 0), ("3", 2, 1), ("9", 1, 1), ("7", 0, 0) })
        {
            Play(key);
            Assert.Equal((row, column), (Q.row, Q.column));
            Assert.Equal(new Vector3(-column, -row, row - column), Q.transform.position);
        }
    }

    [Fact]
    public void NoJumpInTheAirNorWhileFrozen()
    {
        Play("start");
        // The second key comes one frame after the first, and Q ends where the first key alone
        // takes it.
        Engine.Frame(Host.frame, KeyCode.Keypad1);
        Engine.Frame(Host.frame, KeyCode.Keypad3);
        Play("wait 1.2");
        Assert.Equal((1, 0), (Q.row, Q.column));
        Game.hitFreeze = true;
        Play("3");
        Assert.Equal((1, 0), (Q.row, Q.column));
    }

    [Fact]
    public void LandingClaimsAnUnclaimedTileAfterTheFirstMove()
    {
        Play("start", "1");
        Assert.Same(Tile(1, 0).PassedTile, Tile(1, 0).GetComponent<Renderer>().material);
        Assert.Equal((25, 27), (Game.score, Game.left));
        Assert.False(Tile(0, 0).isPassed);
        Play("9", "1");
        Assert.True(Tile(0, 0).isPassed);
        Assert.Equal((50, 26), (Game.score, Game.left));
    }

    [Fact]
    public void FallingOffCostsALifeAndStartsAgainAtTheTop()
    {
        // Key 7 from (1, 0) aims at column -1, off the pyramid. The life is gone only by the later
        // check, and Q is back on the top tile.
        Play("start", "1", "7", "wait 1");
        Assert.True(Game.fallFreeze && Game.stageClean);
        Assert.Equal(3, Game.lives);
        Play("wait 2");
        Assert.Equal(2, Game.lives);
        Assert.Equal(new Vector3(0, 0, 0), Q.transform.position);
        Assert.True(Game.firstMove && !Game.fallFreeze);
    }

    [Fact]
    public void ABallHitShowsTheDeathTextAndCostsALife()
    {
        // Standing on (1, 0) for 6 s lets a ball hit Q, and after the hit Q restarts on that same
        // tile, at (0, -1, 1).
        Play("start", "1", "wait 6");
        Assert.True(Host.deathText.activeSelf && Game.stageClean);
        Assert.Empty(Balls);
        Assert.Equal(3, Game.lives);
        Play("wait 2");
        Assert.False(Host.deathText.activeSelf);
        Assert.Equal(2, Game.lives);
        Assert.Equal(new Vector3(0, -1, 1), Q.transform.position);
    }

    [Fact]
    public void AGreenBallFreezesTheBallsForThreeSeconds()
    {
        Play("start", "wait 6.5");
        var purple = Balls.Single();
        // A green ball copy is dropped onto the top tile, where Q stands. The balls, purple
        // included, are still frozen 0.1 s later and free again 3.5 s after that.
        Place(Host.Find<SpawnScript>().ballPrefabs[1], 0, 0);
        Play("wait 0.1");
        Assert.True(Game.greenFreeze && purple.rb.isKinematic);
        Assert.Equal(100, Game.score);
        Play("wait 3.5");
        Assert.False(Game.greenFreeze || purple.rb.isKinematic);
    }

    [Fact]
    public void BallsDropJumpDownAndFallOffAndThePurpleOneTurnsIntoCoily()
    {
        Play("start");
        while (Balls.Length == 0)
        {
            Play("wait 0.1");
        }
        var purple = Balls.Single();
        Play("wait 3.5");
        Assert.True(purple.isPurple);
        // A y of -2 is row 2, and an x of 0 or -1 is column 0 or 1, as the ball may take either
        // way down.
        Assert.Equal(-2, purple.transform.position.y);
        Assert.Contains(purple.transform.position.x, new[] { 0f, -1f });
        Play("wait 3");
        var second = Balls.Single(b => b != purple);
        Assert.True(second.isRed || second.isGreen);
        Play("wait 6");
        Assert.DoesNotContain(purple.gameObject, Engine.objects);
        Assert.Equal(-6, Host.Find<CoilyScript>().transform.position.y);
        Play("wait 7");
        Assert.DoesNotContain(second.gameObject, Engine.objects);
    }

    [Fact]
    public void CoilyJumpsTowardQAndHitsHim()
    {
        Play("start", "1");
        Place(CoilyPrefab, 0, 0);
        Play("wait 3.5");
        Assert.True(Host.deathText.activeSelf && Game.hitFreeze);
        Assert.Null(Host.Find<CoilyScript>());
    }

    [Fact]
    public void CoilyFallsOffFollowingQOntoAnElevator()
    {
        // Four 3 presses take Q down the right edge to (4, 4), and Coily starts at (2, 2). Then 9
        // sends Q to row 3, column 4, the cell of the elevator at (-4, -3, -1).
        Play("start", "3", "3", "3", "3");
        Place(CoilyPrefab, 2, 2);
        Play("9", "wait 4");
        Assert.Null(Host.Find<CoilyScript>());
        Assert.Equal(100 + 25 + 500, Game.score);
        // Waits up to 5 s, in 0.1 s steps, for coilyDied to clear.
        for (int i = 0; i < 50 && Game.coilyDied; i++)
        {
            Play("wait 0.1");
        }
        Assert.False(Game.coilyDied || Game.stageClean);
        Assert.Empty(Balls);
    }

    [Fact]
    public void AnElevatorCarriesQOntoTheTopTile()
    {
        // Four 1 presses reach (4, 0). Then 7 aims at row 3, column -1, the cell of the elevator
        // at (1, -3, 4), which Host flags as the left one.
        Play("start", "1", "1", "1", "1", "7", "wait 1");
        Assert.True(Game.onLeftElevator);
        Play("wait 2.5");
        Assert.Equal((0, 0), (Q.row, Q.column));
        Assert.Equal(1, Game.elevatorsLeft);
        Assert.False(Game.onLeftElevator);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        // The 1 is sent while paused, with the stage's objects inactive and the time scale at 0,
        // and Q stays on row 0.
        Play("start", "escape", "1");
        var menu = Host.Find<GameMenuScript>();
        Assert.True(menu.pauseMenu.activeSelf && !menu.Objects.activeSelf);
        Assert.Equal((0f, 0), (Time.timeScale, Q.row));
        Play("escape");
        Assert.True(menu.Objects.activeSelf && !menu.pauseMenu.activeSelf);
        Play("escape", "resume");
        Assert.True(menu.Objects.activeSelf && !menu.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverWithoutAHighScoreReturnsToTheMainMenu()
    {
        // Three jumps off the top with 7, each followed by 3 s, use up all three lives.
        Play("start", "7", "wait 3", "7", "wait 3", "7", "wait 3");
        Assert.NotNull(Host.Find<MenuScript>());
        Assert.False(Game.newHighScore);
    }

    [Fact]
    public void HudFollowsTheScoreBlinksTheArrowsAndCountsLives()
    {
        Play("start", "1");
        var hud = Host.Find<TextManager>();
        Assert.Equal("25", hud.score.text);
        Assert.False(hud.Arrow1.activeSelf || hud.Arrow2.activeSelf || hud.Arrow3.activeSelf || hud.Arrow4.activeSelf);
        Play("wait 0.3");
        Assert.True(hud.Arrow1.activeSelf && hud.Arrow2.activeSelf && hud.Arrow3.activeSelf && hud.Arrow4.activeSelf);
        Play("7", "wait 3");
        Assert.False(hud.Life2.activeSelf);
        Assert.True(hud.Life1.activeSelf);
    }

    [Fact]
    public void AClearedPyramidGivesItsBonusAndTheHighScoreTakesAThreeLetterName()
    {
        Play("leaderboard", "start");
        Game.left = 0;
        // The first enter, with only two letters typed, leaves the name entry open.
        Play("wait 0.1", "A", "B", "enter");
        Assert.Equal(1000 + 2 * 100, Game.newScore);
        Assert.NotNull(Host.Find<HighScoreMenuScript>());
        Play("C", "delete", "D", "enter", "leaderboard");
        Assert.Equal("ABD", Game.newName);
        Assert.Equal(("ABD", "1200"), (Host.Find<LeaderBoardScript>().t[0].text, Host.Find<LeaderBoardScript>().s[0].text));
    }

    [Fact]
    public void OneGameStateLivesThroughSceneChanges()
    {
        var game = Game;
        Play("start", "escape", "main menu");
        Assert.Same(game, StageSingleton.Instance);
        // Scene 0 makes a new StageSingleton each time it is built, yet only one is left after the
        // return to the menu.
        Assert.Single(Engine.objects, g => g.GetComponent<StageSingleton>() != null);
    }
}
