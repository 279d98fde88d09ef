/*
 * Plays the game through the example host. Each test builds the main menu with Host.Start, drives
 * it with Host.Do commands on the simulated clock, and judges the outcome from GlobalState, the
 * in-memory platform stores and the log captured from Console. The constructor first resets the
 * static fields of the listed types, so no state carries over between tests. YourTurn, Tap and
 * Round play a round by waiting until the game listens, then tapping buttons by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game as a user plays it: the example's scenes and frame loop, driven by its typed commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The leaderboard id under which the tests seed and check PlayGamesPlatform.scores.
    /// </summary>
    const string Leaderboard = "CgkIg5KfgooKEAIQAQ";
    /// <summary>
    /// Receives all console output once the constructor redirects Console to it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // The game, the stand-ins and the host keep their state in static fields: each test starts from a clean one.
        var types = new[] { typeof(GlobalState), typeof(Host), typeof(Engine), typeof(Input), typeof(PlayerPrefs), typeof(Social), typeof(PlayGamesPlatform), typeof(Advertisement), typeof(Analytics) };
        // Collections, readonly ones included, are emptied in place, and other fields that are
        // neither readonly nor const go to their type's default. Auto-property backing fields are
        // included, so PlayGamesPlatform.Instance returns to null. Initializers are not rerun, so
        // Advertisement.ready becomes false and Advertisement.result becomes Failed.
        foreach (var field in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            var value = field.GetValue(null);
            if (value is IList list) list.Clear();
            else if (value is IDictionary dictionary) dictionary.Clear();
            else if (!field.IsInitOnly && !field.IsLiteral) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        Console.SetOut(output);
        // Loads MainMenu and runs one frame, which builds the scene at its end; the menu's scripts
        // first run on the next frame.
        Host.Start();
    }

    string Run(params string[] commands)
    {
        foreach (var command in commands) Host.Do(command);
        // Returns the whole log so far, not just the lines these commands added.
        return output.ToString();
    }

    /// <summary>
    /// Gives null for an object that is hidden itself or sits under a hidden parent.
    /// </summary>
    static GameObject Shown(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static List<int> YourTurn()
    {
        // Polls in half-second waits, at most 60 times (30 simulated seconds), until the game
        // accepts taps. If it never does, it returns a copy of whatever LastColors then holds.
        for (int i = 0; i < 60 && !GlobalState.canListen; i++) Host.Do("wait 0.5");
        return GlobalState.LastColors.ToList();
    }

    static void Tap(IEnumerable<int> ids)
    {
        // Each tap takes a frame of its own, since touches are cleared at the end of every frame.
        foreach (var id in ids) Host.Do("tap " + id);
    }

    // Waits for the sequence, then taps it, or each colour's neighbour.
    static void Round(bool right) => Tap(YourTurn().Select(id => right ? id : (id + 1) % 4));

    /// <summary>
    /// Compares red, green and blue only, by total absolute difference under 0.01; alpha is
    /// ignored.
    /// </summary>
    static void Near(Color expected, Color actual) =>
        Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) < 0.01f, $"{actual} is not {expected}");

    [Theory]
    [InlineData(false, 70)]
    [InlineData(true, 120)]
    public void SignInReadsTheLeaderboardElseTheSavedHighScore(bool signedIn, int highScore)
    {
        // A saved score of 70 and a leaderboard score of 120 let the assertion tell which source
        // the high score came from.
        PlayerPrefs.SetInt("highscore", 70);
        PlayGamesPlatform.scores[Leaderboard] = 120;
        PlayGamesPlatform.signInSucceeds = signedIn;
        Run("wait 0.1");
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.Equal(signedIn, Social.localUser.authenticated);
        Assert.Equal(highScore, GlobalState.highScore);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LeaderboardButtonShowsTheBoardElseAMessage(bool signedIn)
    {
        PlayGamesPlatform.signInSucceeds = signedIn;
        var output = Run("wait 0.1", "leaderboard", "leaderboard");
        Assert.Equal(100, PlayGamesPlatform.achievementSteps["YOUR_ACHIEVEMENT_ID"]);
        Assert.Equal(signedIn, output.Contains("Leaderboard:"));
        // When signed out, a press should show this message box instead of the board.
        Assert.Equal(!signedIn, output.Contains("shown Message Box: \"Couldn't show leaderboard, make sure you're connected to the internet.\""));
    }

    [Fact]
    public void MenuGradientsRunAcrossAndBackInTwiceTheirDuration()
    {
        var background = Engine.objects.Single(o => o.name == "Background");
        var backgroundKeys = background.GetComponent<BackgroudnGradientMainMenu>().Background.colorKeys;
        var titleKeys = Engine.objects.Single(o => o.name == "Title").GetComponent<BackgroundGradient>().Background.colorKeys;
        var title = Shown("Title Text").GetComponent<TextMeshProUGUI>();
        // After 10 s both colours should sit on their gradient's last key, and after 20 s back on
        // the first.
        Run("wait 10");
        Near(backgroundKeys[^1].color, background.GetComponent<Image>().color);
        Near(titleKeys[^1].color, title.color);
        Run("wait 10");
        Near(backgroundKeys[0].color, background.GetComponent<Image>().color);
        Near(titleKeys[0].color, title.color);
    }

    [Fact]
    public void MenuLightsLightOneOfTheFirstThreeAboutOnceASecond()
    {
        for (int second = 0; second < 60; second++)
        {
            Run("wait 1");
            var lit = Engine.objects.Where(o => o.name.StartsWith("Menu Light ") && o.activeSelf).Select(o => o.name).ToList();
            // Exactly one menu light is active at each check, and never the fourth.
            Assert.Single(lit);
            Assert.NotEqual("Menu Light 3", lit[0]);
        }
        Assert.InRange(Regex.Matches(output.ToString(), "shown Menu Light").Count, 20, 64);
    }

    [Theory]
    [InlineData("classic", false)]
    [InlineData("scalable", true)]
    public void PlayStartsTheGameInTheChosenMode(string mode, bool scalable)
    {
        Run("wait 1", mode, "wait 3");
        Assert.NotNull(Shown("Main Camera"));
        Assert.Equal(scalable, GlobalState.isScalable);
        Assert.Equal(scalable, Shown("Segments Image") != null);
    }

    [Theory]
    [InlineData("classic", 0)]
    [InlineData("scalable", 5)]
    public void RoundsAreJudgedAndAMissCostsPointsDownToZero(string mode, int scoreAfterTenLost)
    {
        Run("wait 1", mode);
        var sequence = YourTurn();
        // Group 2 is the log between "Simon says:" and "Your turn!"; the lights shown there should
        // follow the sequence in order, with one beep each.
        var shown = Regex.Match(output.ToString(), "Get ready!(.*)Simon says:(.*)Your turn!", RegexOptions.Singleline).Groups[2].Value;
        Assert.Equal(sequence, Regex.Matches(shown, @"shown Light (\d)").Select(m => int.Parse(m.Groups[1].Value)));
        Assert.Equal(4, Regex.Matches(shown, "♪ Main Camera").Count);

        // A wrong round taps each colour's neighbour, for example 3 becomes 0, so every tap
        // misses.
        Tap(sequence.Select(id => (id + 1) % 4));
        Assert.Contains("Wrong! You have 2 lives left.", Run());
        Assert.Equal((0, 2), (GlobalState.currScore, GlobalState.currLives));
        Round(true);
        Assert.Contains("Correct! You won 10 points!", Run());
        Assert.Equal(10, GlobalState.currScore);
        Round(false);
        // After the miss, classic play should be back at 0 and scalable play at 5.
        Assert.Equal(scoreAfterTenLost, GlobalState.currScore);
    }

    [Fact]
    public void ScalableSequenceGrowsAfterSixRounds()
    {
        Run("wait 1", "scalable");
        for (int i = 0; i < 6; i++) Round(true);
        // Six correct rounds of four should grow the sequence to five colours and the reward to 20
        // points.
        Assert.Equal(5, YourTurn().Count);
        Assert.Equal("5", Shown("Segments").GetComponent<TextMeshProUGUI>().text);
        Assert.Contains("♪ Level Up", Run());
        Round(true);
        Assert.Contains("Correct! You won 20 points!", Run());
    }

    [Theory]
    [InlineData(6, 50)]
    [InlineData(7, 100)]
    public void ScalableRewardGrowsWithTheSequence(int segments, int reward)
    {
        Run("wait 1", "scalable");
        UnityEngine.Object.FindObjectOfType<MainGame>().NumberOfSegments = segments;
        Round(true);
        Assert.Equal(reward, GlobalState.currScore);
    }

    [Theory]
    [InlineData(false, 0, "HighScore(NEW!) : 10", 0)]
    [InlineData(true, 50, "HighScore: 50", 50)]
    [InlineData(true, 0, "HighScore(NEW!) : 10", 10)]
    public void GameOverKeepsAndReportsTheHighScore(bool signedIn, int leaderboardScore, string highScore, int reported)
    {
        PlayGamesPlatform.signInSucceeds = signedIn;
        PlayGamesPlatform.scores[Leaderboard] = leaderboardScore;
        Run("wait 1", "classic");
        // Four wins and three misses; every row expects a total of 10.
        foreach (var right in new[] { true, true, true, true, false, false, false }) Round(right);
        Assert.Equal("Game Over\n\n Total Score: 10\n " + highScore, Shown("Game Over Text").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(GlobalState.highScore, PlayerPrefs.GetInt("highscore"));
        // Signed out, nothing is reported and the seeded 0 stays. Signed in, the board ends at the
        // higher of its seed and the new 10: 50 in one row, 10 in the other.
        Assert.Equal(reported, PlayGamesPlatform.scores[Leaderboard]);
    }

    [Fact]
    public void PauseIgnoresTapsUntilResumed()
    {
        // The first pause comes before the player's turn and should leave the pause screen hidden.
        Run("wait 1", "classic", "wait 3", "pause");
        Assert.Null(Shown("Pause Screen"));
        var sequence = YourTurn();
        // Paused during the player's turn, the taps should change nothing.
        Run("pause");
        Tap(sequence);
        Assert.NotNull(Shown("Pause Screen"));
        Assert.Empty(GlobalState.PlayerSelectedColors);
        Run("resume");
        Assert.Null(Shown("Pause Screen"));
        // GamePaused is still expected to be true right after resume, and 0.2 s later taps count
        // again.
        Assert.True(GlobalState.GamePaused);
        Run("wait 0.2");
        Tap(sequence);
        Assert.Equal(10, GlobalState.currScore);
    }

    [Theory]
    [InlineData("restart")]
    [InlineData("menu", "wait 1", "classic")]
    public void AfterGameOverANewGameStartsAfresh(params string[] commands)
    {
        Run("wait 1", "classic");
        for (int i = 0; i < 3; i++) Round(false);
        Run(commands);
        var sequence = YourTurn();
        // A fresh game: four colours, no score, three lives.
        Assert.Equal((4, 0, 3), (sequence.Count, GlobalState.currScore, GlobalState.currLives));
        Tap(sequence);
        Assert.Equal(10, GlobalState.currScore);
    }

    [Theory]
    [InlineData(true, ShowResult.Finished, "Completed")]
    [InlineData(true, ShowResult.Skipped, "Skipped")]
    [InlineData(true, ShowResult.Failed, "Failed")]
    [InlineData(false, ShowResult.Finished, null)]
    public void AnAdLogsHowItEnded(bool ready, ShowResult result, string status)
    {
        Advertisement.ready = ready;
        Advertisement.result = result;
        // Called directly, with no frame run. A ready ad should log one event with its status, and
        // an ad that is not ready logs none.
        AdsMain.ShowAd();
        Assert.Equal(status == null ? new string[0] : new[] { "NormalAd " + status }, Analytics.events.Select(e => e.name + " " + e.data["status"]));
    }

    [Fact]
    public void AScoreOfAHundredEarnsItsAchievement()
    {
        Run("wait 1", "classic");
        for (int i = 0; i < 9; i++) Round(true);
        Assert.False(PlayGamesPlatform.achievementSteps.ContainsKey("CgkIg5KfgooKEAIQAw"));
        Round(true);
        Run("wait 0.1");
        Assert.True(PlayGamesPlatform.achievementSteps.ContainsKey("CgkIg5KfgooKEAIQAw"));
        Assert.False(PlayGamesPlatform.achievementSteps.ContainsKey("CgkIg5KfgooKEAIQBA"));
    }
}
