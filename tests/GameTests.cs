/*
 * Plays the game end to end through text commands and checks what it prints, one scenario per test
 * method. Each test's constructor resets the shared static state, starts the host on a fresh
 * temporary folder, and captures the console. Do sends commands to Host.Run and returns only the
 * output they produced. Seen picks one object's line out of the "show" listing. EnterLevel and
 * StartLevel replay the menu path into a level, so later tests begin mid-game.
 */
using System;
using System.IO;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, then the rules they rest on. Each starts a fresh game
/// (its own PlayerPrefs folder, MainMenu freshly loaded) and plays it through the start's commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects standard output: everything the commands print, including "show" listings and the
    /// platform calls such as OpenURL or Advertisement.Show.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Collects standard error, where sound calls such as PlayClipAtPoint land; it is never
    /// cleared, so it holds everything since the constructor.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test method.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        Console.SetError(log);
        // These values are static and would otherwise carry over between tests, which run one
        // after another because parallelization is disabled for the assembly.
        AudioListener.volume = 1;
        Input.axes.Clear();
        GameControll.AdOnes = false;
        Advertisement.result = ShowResult.Finished;
        // A new temporary directory per test means saved prefs such as TotalScore or car1 never
        // leak from one test into the next.
        Host.Start(Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    string Do(params string[] commands)
    {
        // Clearing first makes the returned text cover only these commands, not earlier ones.
        output.GetStringBuilder().Clear();
        foreach (var command in commands)
            Host.Run(command);
        return output.ToString();
    }

    /// <summary>The line that show prints for an active object (or "scene"), else null.</summary>
    string Seen(string name)
    {
        // Matching the exact name, or the name followed by a comma or space, keeps "exit" from
        // matching the "exitwind, canvas off" line; an object missing from the listing yields
        // null.
        return Do("show").Split(Environment.NewLine).FirstOrDefault(line => line == name || line.StartsWith(name + ",") || line.StartsWith(name + " "));
    }

    string EnterLevel(string level)
    {
        // Main menu, then bike select, then level select, then the named level; it returns
        // everything printed on the way, including the ads shown on entry.
        return Do("click play", "click playlevel", "level \"" + level + "\"");
    }

    void StartLevel(string level)
    {
        EnterLevel(level);
        // The start window appears after about 3.1 seconds, so waiting 4 is enough before Ok
        // dismisses it and the countdown starts.
        Do("wait 4", "click Ok");
    }

    [Fact]
    public void MenuOpens()
    {
        Assert.Equal("exitwind, canvas off", Seen("exitwind"));
        Assert.Equal("ratewind, canvas off", Seen("ratewind"));
        foreach (var button in new[] { "play", "moregames", "ratewind1", "exit" })
            Assert.Equal(button + ", button enabled", Seen(button));
        Assert.Contains("time scale 1", Seen("scene"));
        Assert.Contains("screen Landscape", Seen("scene"));
    }

    [Fact]
    public void PlayOpensTheBikeSelect()
    {
        Do("click play");
        Assert.StartsWith("scene InAppurchase", Seen("scene"));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        // The constructor set the volume to 1, so one click takes it to 0 and the second click
        // brings it back.
        Do("click triggerAudio");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("triggerAudio, sprite off, button enabled", Seen("triggerAudio"));
        Do("click triggerAudio");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("triggerAudio, sprite on, button enabled", Seen("triggerAudio"));
    }

    [Fact]
    public void RateWindowDisablesTheMenuAndLeadsOn()
    {
        // Once the rate window is open, the play button is disabled, so the click leaves the scene
        // on MainMenu.
        Do("click ratewind1", "click play");
        Assert.Equal("ratewind, canvas on", Seen("ratewind"));
        Assert.Equal("play, button disabled", Seen("play"));
        Assert.StartsWith("scene MainMenu", Seen("scene"));
        Assert.Contains("OpenURL market://details?id=" + allAds.PACKAGE_NAME, Do("click rateUrl"));
        Do("click later");
        Assert.Equal("ratewind, canvas off", Seen("ratewind"));
        Assert.Equal("exitwind, canvas on", Seen("exitwind"));
        Do("click back");
        Assert.Equal("exitwind, canvas off", Seen("exitwind"));
        Assert.Equal("play, button enabled", Seen("play"));
        // Escape on the main menu opens the rate window again.
        Do("key Escape");
        Assert.Equal("ratewind, canvas on", Seen("ratewind"));
    }

    [Fact]
    public void MoreGamesOpensTheDeveloperPage()
    {
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", Do("click moregames"));
    }

    [Fact]
    public void ExitWindow()
    {
        Do("click exit");
        Assert.Equal("exitwind, canvas on", Seen("exitwind"));
        Assert.Equal("exit, button disabled", Seen("exit"));
        Do("click Nopressed");
        Assert.Equal("exitwind, canvas off", Seen("exitwind"));
        Assert.Equal("exit, button enabled", Seen("exit"));
        // Engine.quit records that the quit was requested, in addition to the printed call.
        Assert.Contains("Application.Quit", Do("click yespressed"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ShareStartsASendIntent()
    {
        Assert.Contains("startActivity android.intent.action.SEND text/plain android.intent.extra.TEXT=https://play.google.com/store/apps/details?id=" + allAds.PACKAGE_NAME, Do("click shareText"));
    }

    [Fact]
    public void BikeSelectOpens()
    {
        // A saved total is shown on arrival; bike 0 needs no purchase, so its price is blank and
        // playlevel shows in place of the buy button.
        PlayerPrefs.SetInt("TotalScore", 500);
        Do("click play");
        Assert.Equal("score, text \"500\"", Seen("score"));
        Assert.Equal("carprice, text \"\"", Seen("carprice"));
        Assert.NotNull(Seen("bikes[0]"));
        Assert.Null(Seen("bikes[1]"));
        Assert.NotNull(Seen("playlevel"));
        Assert.Null(Seen("bikeselect"));
    }

    [Fact]
    public void BrowseShowsPricesOwnedBikesAndStopsAtTheEnds()
    {
        PlayerPrefs.SetInt("car1", 1);
        Do("click play", "click nextteam");
        Assert.Equal("carprice, text \"\"", Seen("carprice"));
        Assert.NotNull(Seen("playlevel"));
        Do("click nextteam");
        // Bike 1 is marked owned, so its price is blank; bike 2 is not owned, so it shows 1800 and
        // the buy button replaces playlevel.
        Assert.Equal("carprice, text \"1800\"", Seen("carprice"));
        Assert.NotNull(Seen("bikeselect"));
        Assert.Null(Seen("playlevel"));
        Do("click nextteam");
        Assert.NotNull(Seen("bikes[2]"));
        // A third nextteam stayed on bikes[2], the last bike; backing up three times goes 2, 1, 0
        // and then stays at 0.
        Do("click backteam", "click backteam", "click backteam");
        Assert.NotNull(Seen("bikes[0]"));
        Assert.Null(Seen("bikes[1]"));
        Assert.Equal("carprice, text \"\"", Seen("carprice"));
    }

    [Fact]
    public void BuyWithPointsConfirmsChargesAndSaves()
    {
        PlayerPrefs.SetInt("TotalScore", 2000);
        Do("click play", "click nextteam");
        // Worked numbers: 2000 points minus the 1200 price leaves 800, as checked after BUYCAR;
        // declining with DNTBUYCAR must leave the total at 2000.
        Assert.Equal("carprice, text \"1200\"", Seen("carprice"));
        Do("click bikeselect");
        Assert.Equal("buycar, canvas on", Seen("buycar"));
        Do("click DNTBUYCAR");
        Assert.Equal("buycar, canvas off", Seen("buycar"));
        Assert.Equal(2000, PlayerPrefs.GetInt("TotalScore"));
        Do("click bikeselect", "click BUYCAR");
        Assert.Equal(800, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.Equal("score, text \"800\"", Seen("score"));
        Assert.NotNull(Seen("playlevel"));
        // Bike 2 costs 1800, more than the 800 left, so instead of the confirm window the
        // not-enough window opens and no points are taken.
        Do("click nextteam", "click bikeselect");
        Assert.Equal("notEnoughscr, canvas on", Seen("notEnoughscr"));
        Assert.Equal("buycar, canvas off", Seen("buycar"));
        Do("click OK");
        Assert.Equal("notEnoughscr, canvas off", Seen("notEnoughscr"));
        Assert.Equal(800, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void AFinishedAdUnlocksTheBikeFree()
    {
        // TotalScore is 0 here, so a purchase with points cannot be what unlocks the bike.
        Do("click play", "click nextteam", "click bikeselect");
        Assert.Contains("Advertisement.Show rewardedVideo", Do("click watchVideo"));
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalScore"));
        Assert.NotNull(Seen("playlevel"));
        Assert.Equal("notEnoughscr, canvas off", Seen("notEnoughscr"));
    }

    [Fact]
    public void LeaveTheBikeSelect()
    {
        // Escape from the bike select goes back to the main menu.
        Do("click play", "key Escape");
        Assert.StartsWith("scene MainMenu", Seen("scene"));
        Do("click back", "click play", "click playlevel");
        Assert.StartsWith("scene Madlevel", Seen("scene"));
    }

    [Fact]
    public void ChooseALevel()
    {
        Do("click play", "click playlevel");
        // A fresh profile lists Level 4 as not completed.
        Assert.Contains("Level 4: not completed", Do("show"));
        Do("level \"Level 4\"");
        // The level is given as an argument, such as A4, and "Level 4" uses index 3 of the
        // per-level arrays, as the next test checks.
        Assert.StartsWith("scene Level, arguments A4", Seen("scene"));
    }

    [Fact]
    public void LevelOpensWithItsObjectsSkinAndAds()
    {
        PlayerPrefs.SetInt("car1", 1);
        // Owning bike 1 and moving to it before entering selects it, which is why the snake skin
        // is Snakematerial[1].
        string shown = Do("click play", "click nextteam", "click playlevel", "level \"Level 4\"");
        Assert.Contains("Advertisement.Show loading", shown);
        Assert.Contains("Advertisement.Show entry", shown);
        Assert.StartsWith("Player_On, at (30, 0, 0)", Seen("Player_On"));
        foreach (var part in new[] { "LevelToOpen[3]", "LeveltextStatment[3]", "AnimalInfo[3]", "AnimalInfo[4]" })
            Assert.NotNull(Seen(part));
        foreach (var part in new[] { "LevelToOpen[0]", "LeveltextStatment[0]", "AnimalInfo[0]" })
            Assert.Null(Seen(part));
        Assert.Equal("Snake, skin Snakematerial[1]", Seen("Snake"));
        Assert.Equal("StartCanvas, canvas off", Seen("StartCanvas"));
        // The start canvas stays hidden for about three seconds and is shown by 3.1.
        Do("wait 3.1");
        Assert.Equal("StartCanvas, canvas on", Seen("StartCanvas"));
    }

    [Fact]
    public void CountdownRunsOutIntoTheFailWindow()
    {
        EnterLevel("Level 12");
        Do("wait 4");
        Assert.Null(Seen("Cfpp"));
        Do("click Ok");
        // Level 12's countdown starts at two minutes, shown only after Ok closes the start window.
        Assert.Equal("Timetxt, text \"02:00\"", Seen("Timetxt"));
        var game = (GameControll)UnityEngine.Object.FindObjectOfType(typeof(GameControll));
        // Seconds become two-digit minutes and seconds with the fraction dropped: 300 gives 5 and
        // 0, and 125.7 gives 2 minutes and 5 seconds.
        Assert.Equal("05:00", game.convertToHHMMSS(300));
        Assert.Equal("02:05", game.convertToHHMMSS(125.7f));
        Assert.NotNull(Seen("Cfpp"));
        // 121 seconds outlasts the 120-second countdown, so the fail ad and window appear and
        // player attacks are switched off.
        Assert.Contains("Advertisement.Show fail", Do("wait 121"));
        Assert.Equal("FailWind, canvas on", Seen("FailWind"));
        Assert.Contains("AttackTriggerC off", Seen("Player_On"));
        Do("wait 3");
        Assert.Null(Seen("Cfpp"));
    }

    [Fact]
    public void GoalSavesScoreMarksCompletedAndShowsSuccess()
    {
        PlayerPrefs.SetInt("TotalScore", 1000);
        StartLevel("Level 4");
        // Level 4 needs two of the first kind and then two of the second kind; with only the
        // horses counted, time runs at normal speed.
        Do("touch Ho", "set Horse_Count 2");
        Assert.Contains("time scale 1,", Seen("scene"));
        Do("set Goat_Count 2");
        // Reaching both counts slows time to 0.3 and drops the success panel; the success ad and
        // window follow within 10 seconds.
        Assert.Contains("time scale 0.3,", Seen("scene"));
        Assert.Equal("PanelSuccess, animator Down", Seen("PanelSuccess"));
        Assert.Contains("Advertisement.Show success", Do("wait 10"));
        Assert.Equal("SuccessWind, canvas on", Seen("SuccessWind"));
        Assert.Equal(1000 + 200 + 50, PlayerPrefs.GetInt("TotalScore"));
        Assert.True(MadLevelProfile.IsCompleted("Level 4"));
    }

    [Fact]
    public void TouchAnAnimal()
    {
        EnterLevel("Level 1");
        Do("touch Fo", "wait 0.5");
        // Sound calls go to standard error, so this checks log, not output.
        Assert.Contains("PlayClipAtPoint Sound_Play", log.ToString());
        Assert.Equal(50, GameControll.LevelScoreOnCollision);
        // One impulse and one burst of particles for the touch, not one each frame.
        Assert.Equal("Fo, kinematic False, velocity (1, 1, 0)", Seen("Fo"));
        Assert.Equal("Particle_Generate(Clone)", Seen("Particle_Generate(Clone)"));
    }

    [Fact]
    public void ArrowSwitchesToTheSecondKindAtACountOf2()
    {
        EnterLevel("Level 4");
        Assert.Equal("Arrow, faces Ho", Seen("Arrow"));
        Do("set Horse_Count 1");
        Assert.Equal("Arrow, faces Ho", Seen("Arrow"));
        Do("set Horse_Count 2");
        Assert.Equal("Arrow, faces Go", Seen("Arrow"));
    }

    [Fact]
    public void SprintDrainsManaOnlyWhileMoving()
    {
        EnterLevel("Level 1");
        var status = GameObject.FindWithTag("Player").GetComponent<StatusC>();
        // Jump held for several frames is one press.
        Input.buttons.Add("Jump");
        // Jump is held as a raw button for several frames before release, with no movement yet, so
        // mana must stay full.
        Do("wait 0.2");
        Input.buttons.Remove("Jump");
        Do("wait 1");
        Assert.Equal(100, status.mana);
        // Moving forward while sprinting drains mana slowly, between 0.1 and 1 per second here, at
        // a top speed of 15.
        Do("axis Vertical 1", "wait 1");
        Assert.InRange(status.mana, 99f, 99.9f);
        Assert.Contains("top speed 15", Seen("Player_On"));
        float drained = status.mana;
        // Jump toggles the sprint off, dropping the top speed to 6 and letting mana refill.
        Do("button Jump");
        Assert.Contains("top speed 6", Seen("Player_On"));
        Assert.True(status.mana > drained);
        // Running out of mana ends the sprint.
        Do("wait 1", "button Jump");
        status.mana = 0.01f;
        Do("wait 0.1");
        Assert.Contains("top speed 6", Seen("Player_On"));
        Assert.True(status.mana > 0);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndNeverOverAnotherWindow()
    {
        EnterLevel("Level 1");
        // The start window is still up, so the pause button does nothing until Ok closes it.
        Do("wait 4", "click PauseButton");
        Assert.Equal("PauseWind, canvas off", Seen("PauseWind"));
        Do("click Ok", "click PauseButton");
        Assert.Equal("PauseWind, canvas on", Seen("PauseWind"));
        Assert.Equal("PanelPause, animator Right", Seen("PanelPause"));
        // Time stops only after the pause panel's animation, so a second passes before the scale
        // reads 0 and the timer freezes.
        Do("wait 1");
        Assert.Contains("time scale 0,", Seen("scene"));
        string timer = Seen("Timetxt");
        Do("wait 5");
        Assert.Equal(timer, Seen("Timetxt"));
        Do("click Resume", "wait 1");
        Assert.Contains("time scale 1,", Seen("scene"));
        Assert.Equal("PauseWind, canvas off", Seen("PauseWind"));
        Assert.NotEqual(timer, Seen("Timetxt"));
        Do("key Escape");
        Assert.Equal("PauseWind, canvas on", Seen("PauseWind"));
        // Resumed before the panel's animation is over: time does not stop after all.
        Do("click Resume", "wait 1");
        Assert.Contains("time scale 1,", Seen("scene"));
        Assert.Equal("PauseWind, canvas off", Seen("PauseWind"));
    }

    [Fact]
    public void PlayerDies()
    {
        StartLevel("Level 1");
        // Setting the flag directly triggers the fail path within a tenth of a second.
        Assert.Contains("Advertisement.Show fail", Do("set PlayerDead true", "wait 0.1"));
        Assert.Equal("FailWind, canvas on", Seen("FailWind"));
        Assert.Contains("PlayerInputControllerC off", Seen("Player_On"));
        Assert.Equal("PanelFail, animator Up", Seen("PanelFail"));
    }

    [Fact]
    public void QuestPanelSlidesInAndOut()
    {
        EnterLevel("Level 1");
        // Each click on animplay flips the quest panel's animation direction.
        Do("click animplay");
        Assert.Equal("QuestCanvas, animator Left", Seen("QuestCanvas"));
        Do("click animplay");
        Assert.Equal("QuestCanvas, animator Right", Seen("QuestCanvas"));
    }

    [Fact]
    public void AfterALevel()
    {
        Assert.Contains("Advertisement.Show entry", EnterLevel("Level 1"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", Do("click RateUrl"));
        // A restart shows the loading ad again but not the entry ad.
        string restarted = Do("click Restart");
        Assert.Contains("Advertisement.Show loading", restarted);
        Assert.DoesNotContain("Advertisement.Show entry", restarted);
        Assert.StartsWith("scene Level, arguments A1", Seen("scene"));
        Do("click LoadLevelSelectScreen");
        Assert.StartsWith("scene Madlevel", Seen("scene"));
        // Nextlevel leaves the level for the level select after between 2.8 and 3.1 seconds.
        Do("level \"Level 1\"", "click Nextlevel", "wait 2.8");
        Assert.StartsWith("scene Level", Seen("scene"));
        Do("wait 0.3");
        Assert.StartsWith("scene Madlevel", Seen("scene"));
        Do("level \"Level 1\"", "click HomeButton");
        Assert.StartsWith("scene MainMenu", Seen("scene"));
    }

    [Fact]
    public void SkippedAdLeavesTheBikeLocked()
    {
        // Only a finished ad unlocks the bike; the constructor sets Finished, so this test changes
        // the result before watching.
        Advertisement.result = ShowResult.Skipped;
        Do("click play", "click nextteam", "click bikeselect", "click watchVideo");
        Assert.Equal(0, PlayerPrefs.GetInt("car1"));
        Assert.NotNull(Seen("bikeselect"));
        Assert.Null(Seen("playlevel"));
    }
}
