/*
 * Runs the game end to end under xUnit and checks what it prints. Each test writes a PlayerPrefs
 * file, passes Program.Main a script of player commands through Console input, captures all
 * output, and asserts on the text screens and on PlayerPrefs afterwards. The constructor points
 * PLAYERPREFS_FILE at a fresh temp file before the test body runs, and Dispose deletes it, so no
 * save carries over between tests. Helpers cut the output into screens, each starting with "==
 * scene", and read the cube's position so movement can be checked by number. A few tests also find
 * live objects and step Engine.Frame themselves after Play returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the example with the player's commands and reads its screen, from a fresh
// PlayerPrefs file
public class GameTests : IDisposable
{
    /// <summary>
    /// Path.GetTempFileName creates an empty file, so a test that never calls Save starts from a
    /// save with no keys, which the game treats as a fresh game.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        // xUnit builds a new instance for every test, so each test gets its own file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    // The whole output of a run of these commands, one a line
    static string Play(string commands, params string[] args)
    {
        // Both Console streams are replaced on every call, so each Play reads only its own
        // commands and returns only its own output.
        StringWriter screen = new StringWriter();
        Console.SetIn(new StringReader(commands));
        Console.SetOut(screen);
        // Arguments such as "--platform Android" let a test pick the platform the UI is built for.
        Program.Main(args);
        return screen.ToString();
    }

    // The screen after the last command
    static string Last(string output)
    {
        // LastIndexOf returns -1 when no scene was printed, and Substring then throws, so Last
        // only suits runs that loaded a scene.
        return output.Substring(output.LastIndexOf("== scene"));
    }

    void Save(string lines)
    {
        File.WriteAllText(prefs, lines);
    }

    // The cube's position on a screen
    static Vector3 Cube(string screen)
    {
        // The text between "cube (" and ") colour" is split on ", " and parsed, so "cube (0.0,
        // 1.0, 0.0) colour" gives (0, 1, 0).
        float[] xyz = Regex.Match(screen, @"cube \((.+)\) colour").Groups[1].Value.Split(", ").Select(float.Parse).ToArray();
        return new Vector3(xyz[0], xyz[1], xyz[2]);
    }

    static int Count(string output, string line)
    {
        // Escaping makes lines like "Restarting game..." match literally instead of treating each
        // dot as any character.
        return Regex.Matches(output, Regex.Escape(line)).Count;
    }

    [Fact]
    public void MainMenuOpensFromTheSave()
    {
        // With the empty save, Resume cannot be clicked, and the game reports this before the
        // first screen, at the default volume of 1.
        string fresh = Play("click Resume");
        Assert.Contains("Resume is not interactable\n== scene 0\n", fresh);
        Assert.Contains("[main menu] Play | Resume (not interactable) | Settings | Credits | Quit", fresh);
        Assert.Contains("music stopped, volume 1", fresh);
        Assert.Equal(1f, PlayerPrefs.GetFloat("CurrentGameVolume"));
        // Overwriting the file between two runs in one test makes the second Play start at level 3
        // with volume 0.25 and colour 2.
        Save("CurrentLevelScene=3\nCurrentGameVolume=0.25\nCurrentCubeColor=2");
        string saved = Play("");
        Assert.Contains("[main menu] Play | Resume | Settings | Credits | Quit", saved);
        Assert.Contains("cube (0.0, 0.0, 0.0) colour 0FCA00", saved);
        Assert.Contains("music stopped, volume 0.25", saved);
    }

    [Fact]
    public void MainMenuHidesQuitOnAndroid()
    {
        // The newline straight after Credits shows that Quit is missing, not just placed later.
        Assert.Contains("[main menu] Play | Resume (not interactable) | Settings | Credits\n", Play("", "--platform", "Android"));
    }

    [Fact]
    public void NewGameAsksBeforeOverwritingASave()
    {
        Save("CurrentLevelScene=4");
        // With a save present, Play asks first. Cancel goes back to the menu, and Continue then
        // loads scene 1 and replaces the saved 4 with 1.
        string output = Play("click Play\nclick Cancel\nclick Play\nclick Continue");
        Assert.Contains("== scene 0\n[main menu] Play | Resume | Settings | Credits | Quit\n[confirm new game] Continue | Cancel", output);
        Assert.Contains("== scene 1", Last(output));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevelScene"));
    }

    [Fact]
    public void NewGameAfterTheFinishedGameChoosesTheDifficulty()
    {
        // A saved scene 46, the end credits, makes Play open the difficulty selector instead of
        // the confirmation. Insane is stored as 2.
        Save("CurrentLevelScene=46");
        string output = Play("click Play\nclick Back\nclick Play\nclick Insane");
        Assert.Contains("== scene 0\n[difficulty selector] Easy | Normal | Insane | Back", output);
        Assert.Contains("Game difficulty is currently set to INSANE\n== scene 1", output);
        Assert.Contains("music playing", Last(output));
        Assert.Equal(2, PlayerPrefs.GetInt("GameDifficulty"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevelScene"));
    }

    [Fact]
    public void ResumeLoadsTheSavedLevel()
    {
        Save("CurrentLevelScene=7");
        // The short wait lets a frame pass, so the loaded level shows its number and playing
        // music.
        string output = Last(Play("click Resume\nwait 0.1"));
        Assert.Contains("== scene 7\n", output);
        Assert.Contains("level: 7", output);
        Assert.Contains("music playing", output);
    }

    [Fact]
    public void SettingsAreSavedAndHoldInTheLevels()
    {
        // "toggle" turns on "sound effects off". All four changes are saved at once, and the
        // second run reads them back.
        string output = Play("click Settings\nvolume 0.4\ntoggle\nclick Orange\nclick Back");
        Assert.Contains("volume: 0.4\nsound effects off: on\ncube (0.0, 0.0, 0.0) colour FF8E00\nmusic stopped, volume 0.4", output);
        Assert.Contains("[main menu]", Last(output));
        // After about 2.2 seconds of running straight, the cube has hit an obstacle, and the hit
        // sound is reported as muted.
        output = Play("click Settings\nclick Back\nclick Play\nclick Normal\nwait 2.2");
        Assert.Contains("volume: 0.4\nsound effects off: on\ncube (0.0, 0.0, 0.0) colour FF8E00", output);
        Assert.Contains("colour FF8E00", Last(output));
        Assert.Contains("sound hit (muted)", Last(output));
        Assert.Contains("volume 0.4", Last(output));
    }

    [Fact]
    public void CreditsAreShownAndHidden()
    {
        string output = Play("click Credits\nclick Back");
        Assert.Contains("== scene 0\n[credits] Back\n", output);
        Assert.Contains("[main menu]", Last(output));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // The output ends at the quit message, so the "click Play" after Quit prints nothing.
        Assert.EndsWith("music stopped, volume 1\nThe game has ended.\n", Play("click Quit\nclick Play"));
    }

    [Fact]
    public void LevelRunsForwardAndSteers()
    {
        // Holding D for 0.2 seconds moves the cube right. The score is its rounded z, and the
        // camera follows at an offset of (0, 1, -5).
        Save("CurrentLevelScene=3\nGameDifficulty=2\nCurrentCubeColor=4");
        string output = Last(Play("click Resume\nhold D 0.2\nwait 0.5"));
        Vector3 cube = Cube(output);
        Assert.InRange(cube.x, 2f, 7f);
        Assert.Contains("score: " + Math.Round(cube.z), output);
        Assert.Contains("camera " + (cube + new Vector3(0f, 1f, -5f)), output);
        Assert.Contains("colour A700FF", output);
        Assert.Contains("level: 3", output);
        Assert.DoesNotContain("[touch buttons]", output);
    }

    [Fact]
    public void TouchButtonsSteerOnAndroidAndOnlyPauseOnWebGL()
    {
        Save("CurrentLevelScene=1");
        // On Android, Left moves the cube to negative x. On WebGL, Left is reported as not shown,
        // and only Pause remains.
        string android = Last(Play("click Resume\ntouch left 0.2\nwait 0.5", "--platform", "Android"));
        Assert.Contains("[touch buttons] Left | Right | Pause", android);
        Assert.InRange(Cube(android).x, -7f, -2f);
        string webGL = Play("click Resume\ntouch left 0.2\nclick Pause", "--platform", "WebGLPlayer");
        Assert.Contains("Left is not shown", webGL);
        Assert.Contains("[touch buttons] Pause\n[pause menu] Resume | Retry | Menu", Last(webGL));
    }

    [Fact]
    public void PauseStopsTimeAndMusicUntilResumed()
    {
        Save("CurrentLevelScene=2\nGameDifficulty=0");
        string output = Play("click Resume\nwait 0.5\npress Escape\nwait 1\npress Escape\npress Escape\nclick Resume\npress Escape\nclick Retry\npress Escape\nclick Menu");
        // Skip(3) drops the empty head, the menu and the screen after Resume, so screens[i] is the
        // screen after command i + 2. For example, screens[1] follows the first Escape and
        // screens[9] follows Menu.
        string[] screens = output.Split("== scene").Skip(3).ToArray();
        Assert.Contains("pause menu level: LEVEL 2 (EASY)", screens[1]);
        Assert.Contains("music paused", screens[1]);
        // Identical positions show that the one-second wait moved nothing while paused.
        Assert.Equal(Cube(screens[1]), Cube(screens[2]));
        Assert.Contains("music playing", screens[3]);
        Assert.DoesNotContain("[pause menu]", screens[3]);
        Assert.Contains("[pause menu]", screens[4]);
        Assert.DoesNotContain("[pause menu]", screens[5]);
        Assert.Contains("cube (0.0, 1.0, 0.0)", screens[7]);
        Assert.Contains("music playing", screens[7]);
        // " 0" ends the "== scene" header, so this checks that Menu loaded scene 0.
        Assert.Contains(" 0\n[main menu]", screens[9]);
        Assert.Contains("music stopped", screens[9]);
    }

    [Fact]
    public void CrashPlaysTheHitSoundAndRestartsOnceASecondLater()
    {
        Save("CurrentLevelScene=1\nSFXEnabled=1");
        string output = Play("click Resume\nwait 2.5\nhold D 0.3\nwait 1");
        // screens[1] follows the crash during "wait 2.5", screens[2] shows the cube frozen while D
        // is held, and screens[3] shows the restarted level after one more second.
        string[] screens = output.Split("== scene").Skip(2).ToArray();
        Assert.Contains("sound hit\n", screens[1]);
        Assert.Equal(Cube(screens[1]), Cube(screens[2]));
        Assert.InRange(Cube(screens[3]).z, 0f, 30f);
        Assert.Equal(1, Count(output, "Level failed!"));
        Assert.Equal(1, Count(output, "Restarting game..."));
    }

    [Fact]
    public void FallRestartsTheLevelOnce()
    {
        Save("CurrentLevelScene=1");
        // Holding right for a second drives the cube off the ground. A single restart puts it back
        // at x 0, y 1.
        string output = Play("click Resume\nhold RightArrow 1\nwait 3");
        Assert.Equal(1, Count(output, "Level failed!"));
        Assert.Equal(1, Count(output, "Restarting game..."));
        Assert.Contains("cube (0.0, 1.0, ", Last(output));
    }

    [Fact]
    public void CompletingALevelSavesTheNextAndNextLoadsIt()
    {
        Save("CurrentLevelScene=1\nSFXEnabled=0");
        // A short steer right clears the obstacle, so the cube reaches the end within 5 seconds.
        string output = Play("click Resume\nhold D 0.2\nwait 5\nclick Next");
        Assert.Contains("Player completed level.", output);
        Assert.Contains("[level complete] Next", output);
        Assert.Contains("sound complete (muted)", output);
        Assert.Contains("== scene 2\n", Last(output));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelScene"));
    }

    [Fact]
    public void FinishingTheGameLeadsThroughTheEndCreditsToTheMenu()
    {
        Save("CurrentLevelScene=45");
        // Completing level 45 loads the end credits in scene 46. Restart leads to a menu where
        // Resume is not interactable even though 46 is saved, and Play then opens the difficulty
        // selector.
        string output = Play("click Resume\nhold A 0.2\nwait 5\nclick Next\nclick Restart\nclick Play");
        Assert.Contains("== scene 46\n[end credits] Restart", output);
        Assert.Contains("== scene 0\n[main menu] Play | Resume (not interactable) | Settings | Credits | Quit", output);
        Assert.Contains("[difficulty selector]", Last(output));
        Assert.Equal(46, PlayerPrefs.GetInt("CurrentLevelScene"));
    }

    [Fact]
    public void MusicManagerIsKeptAcrossScenesAsTheOnlyOne()
    {
        Save("CurrentLevelScene=1");
        Assert.Contains("music playing", Last(Play("click Resume")));
        // The manager found before scene 0 loads must be the only one left after a frame.
        MusicManager kept = Object.FindObjectOfType<MusicManager>();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Assert.Same(kept, Assert.Single(Object.FindObjectsOfType<MusicManager>()));
    }

    [Fact]
    public void UnknownDifficultyBecomesNormalAndIsSaved()
    {
        // 7 is outside 0 to 2, so it is shown as Normal and written back as 1.
        Save("CurrentLevelScene=1\nGameDifficulty=7");
        Assert.Contains("pause menu level: LEVEL 1 (NORMAL)", Play("click Resume\npress Escape"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameDifficulty"));
    }

    [Fact]
    public void ReachingTheEndAfterACrashCompletesNothing()
    {
        Save("CurrentLevelScene=1");
        Play("click Resume\nwait 0.5");
        // A crash's flag is set, then the cube is carried round the obstacle towards the end
        PlayerCollision collision = Object.FindObjectOfType<PlayerCollision>();
        // The cube is moved to z 110 with the crash flag already set. After 50 frames the flag
        // reads false, no LevelComplete exists, and the save still holds level 1.
        collision.playerHitObstacle = true;
        Object.FindObjectOfType<Rigidbody>().position = new Vector3(5f, 1f, 110f);
        for (int frame = 0; frame < 50; frame++)
        {
            Engine.Frame();
        }
        Assert.False(collision.playerHitObstacle);
        Assert.Null(Object.FindObjectOfType<LevelComplete>());
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevelScene"));
    }
}
