/*
 * Runs a Simon-style memory loop. The ShowColors coroutine lights a random sequence of
 * NumberOfSegments lights and records it in GlobalState.LastColors. Once GlobalState.roundEnded is
 * set and PlayerSelectedColors has the same length, Update compares the two lists, adjusts score
 * and lives, and then either starts the next sequence or shows the game-over screen. All round
 * state lives in static GlobalState fields, so other scripts reading or writing them share it. In
 * scalable mode the sequence grows longer as GlobalState.scalableCurrRound rises. Achievements and
 * the high score are reported through Play Games.
 */
using System.Collections;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MainGame : MonoBehaviour
{
    /// <summary>
    /// Length of each shown sequence. It starts at 4 and can grow to 12 in scalable mode. The
    /// ShowColors loop rereads it on every pass.
    /// </summary>
    [HideInInspector] public int NumberOfSegments = 4;
    /// <summary>
    /// Count of possible color ids, 0 to NumberOfColors-1. These ids index Lights directly, so
    /// Lights must have exactly this many entries.
    /// </summary>
    [HideInInspector] public int NumberOfColors = 4;


    [Header("Resources")]
    public Button pauseBtn;
    public GameObject[] Lights;
    public GameObject GameOverScreen;
    public GameObject PauseScreen;
    public TextMeshProUGUI MessagesText;
    public TextMeshProUGUI ScoreText;
    public TextMeshProUGUI LivesText;
    public TextMeshProUGUI segmentsText;
    public TextMeshProUGUI gameOverText;
    public GameObject imageSegments;

    [Header("Sound")]
    public AudioSource beep;
    public AudioSource LevelUp;

    /// <summary>
    /// Rounds evaluated since the last reset. Update uses it only to force the score to zero while
    /// it is still 0.
    /// </summary>
    private int currRound;

    /// <summary>
    /// Resets the shared GlobalState round fields for a fresh session, hides all lights and starts
    /// the first sequence. Coroutines in this class are started by their method name as a string,
    /// so renaming a coroutine breaks its start call without a compile error.
    /// </summary>
    void Start()
    {
        GlobalState.LastColors.Clear();
        GlobalState.PlayerSelectedColors.Clear();
        GameOverScreen.SetActive(false);
        GlobalState.gameOver = false;
        GlobalState.roundEnded = false;
        GlobalState.GamePaused = false;
        GlobalState.currLives = 3;
        GlobalState.scalableCurrRound = 0;

        DisableAll();


        StartCoroutine("ShowColors");
    }

    void DisableAll()
    {
        foreach (var item in Lights)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Plays the level-up sound and blinks the segment counter red, white, red, white over 1.5
    /// seconds of scaled time.
    /// </summary>
    IEnumerator FlashSegmentText()
    {
        LevelUp.Play();
        segmentsText.color = Color.red;

        yield return new WaitForSeconds(0.5f);

        segmentsText.color = Color.white;

        yield return new WaitForSeconds(0.5f);

        segmentsText.color = Color.red;

        yield return new WaitForSeconds(0.5f);

        segmentsText.color = Color.white;
    }

    void Update()
    {
        // Once the app has run 600 real seconds, this increments the achievement by 100 on every
        // frame from then on.
        if (Time.realtimeSinceStartup >= 600)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("CgkIg5KfgooKEAIQAg", 100,
                        success => { });
        }

        ////////////////////// Achievements //////////////////////
        if (GlobalState.currScore >= 100)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("CgkIg5KfgooKEAIQAw", 100,
                success => { });
        }
        if (GlobalState.currScore >= 500)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("CgkIg5KfgooKEAIQBA", 100,
                success => { });
        }
        if (GlobalState.currScore >= 1000)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("CgkIg5KfgooKEAIQBQ", 100,
                success => { });
        }
        if (GlobalState.currScore >= 2000)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("CgkIg5KfgooKEAIQBw", 100,
                success => { });
        }



        // The score is held at zero until a round has been evaluated.
        if (currRound == 0 && GlobalState.currScore != 0)
        {
            GlobalState.currScore = 0;
        }

        // Repeats Start's reset for a restart requested through GlobalState.newGame and clears the
        // flag so the reset runs once. It does not start ShowColors itself.
        if (GlobalState.newGame)
        {
            GlobalState.currLives = 3;
            GlobalState.currScore = 0;
            GlobalState.scalableCurrRound = 0;
            NumberOfSegments = 4;
            GlobalState.LastColors.Clear();
            GlobalState.PlayerSelectedColors.Clear();
            GameOverScreen.SetActive(false);
            GlobalState.gameOver = false;
            GlobalState.GamePaused = false;

            DisableAll();
            GlobalState.newGame = false;

            currRound = 0;
        }

        // The pause button is enabled only while ShowColors is not playing a sequence.
        pauseBtn.interactable = GlobalState.canPause;
        if (!GlobalState.GamePaused)
        {
            // Growth is checked only while canListen is false, so the length never changes while
            // the player is answering. Each branch requires the previous length, so lengths rise
            // one step at a time. For example, scalableCurrRound 6 with 4 segments gives 5. No
            // step fires at exactly 10 to 15 or at a multiple of 10 from 30 on.
            if (GlobalState.isScalable && !GlobalState.canListen)
            {
                if (GlobalState.scalableCurrRound > 5 && GlobalState.scalableCurrRound < 10 && NumberOfSegments == 4)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 5;
                }
                else if (GlobalState.scalableCurrRound > 15 && GlobalState.scalableCurrRound < 30 && NumberOfSegments == 5)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 6;
                }
                else if (GlobalState.scalableCurrRound > 30 && GlobalState.scalableCurrRound < 40 && NumberOfSegments == 6)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 7;
                }
                else if (GlobalState.scalableCurrRound > 40 && GlobalState.scalableCurrRound < 50 && NumberOfSegments == 7)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 8;
                }
                else if (GlobalState.scalableCurrRound > 50 && GlobalState.scalableCurrRound < 60 && NumberOfSegments == 8)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 9;
                }
                else if (GlobalState.scalableCurrRound > 60 && GlobalState.scalableCurrRound < 70 && NumberOfSegments == 9)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 10;
                }
                else if (GlobalState.scalableCurrRound > 70 && GlobalState.scalableCurrRound < 80 && NumberOfSegments == 10)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 11;
                }
                else if (GlobalState.scalableCurrRound > 80 && GlobalState.scalableCurrRound < 90 && NumberOfSegments == 11)
                {
                    StartCoroutine("FlashSegmentText");
                    NumberOfSegments = 12;
                }

                segmentsText.text = NumberOfSegments.ToString();
                imageSegments.SetActive(true);
            }
            else if (!GlobalState.isScalable)
            {
                segmentsText.text = string.Empty;
                imageSegments.SetActive(false);
            }

            // A round is judged once, when roundEnded is set and both lists have equal length,
            // which keeps the indexing below in range. If both lists are empty, no mismatch is
            // found and the round counts as correct.
            if ((GlobalState.PlayerSelectedColors.Count == GlobalState.LastColors.Count) && GlobalState.roundEnded && !GlobalState.gameOver)
            {
                currRound++;
                bool lost = false;
                for (var i = 0; i < GlobalState.LastColors.Count; i++)
                {
                    var last = GlobalState.LastColors[i];
                    var player = GlobalState.PlayerSelectedColors[i];
                    if (last != player)
                    {
                        lost = true;
                        break;
                    }
                }

                if (!lost && !GlobalState.newGame && !GlobalState.GamePaused)
                {
                    int wonPoints;
                    // Points depend on sequence length in scalable mode: 4 gives 10, 5 gives 20, 6
                    // gives 50, and 7 or more gives 100. Fixed mode always gives 10.
                    if (GlobalState.isScalable)
                    {
                        if (NumberOfSegments == 4)
                        {
                            GlobalState.currScore += 10;
                            wonPoints = 10;
                        }
                        else if (NumberOfSegments == 5)
                        {
                            GlobalState.currScore += 20;
                            wonPoints = 20;
                        }
                        else if (NumberOfSegments == 6)
                        {
                            GlobalState.currScore += 50;
                            wonPoints = 50;
                        }
                        else
                        {
                            GlobalState.currScore += 100;
                            wonPoints = 100;
                        }
                    }
                    else
                    {
                        wonPoints = 10;
                        GlobalState.currScore += 10;
                    }

                    MessagesText.text = "Correct! You won " + wonPoints.ToString() + " points!";
                }
                else
                {
                    currRound++;
                    GlobalState.currLives--;
                    // A wrong answer costs 10 points in fixed mode and 5 in scalable mode, with
                    // the score floored at zero. For example, a score of 7 drops to 0 in fixed
                    // mode and to 2 in scalable mode.
                    if (!GlobalState.isScalable)
                    {
                        if (GlobalState.currScore >= 10)
                        {
                            GlobalState.currScore -= 10;
                        }
                        else
                        {
                            GlobalState.currScore = 0;
                        }
                    }
                    else
                    {
                        if (GlobalState.currScore >= 5)
                        {
                            GlobalState.currScore -= 5;
                        }
                        else
                        {
                            GlobalState.currScore = 0;
                        }
                    }

                    MessagesText.text = "Wrong! You have " + GlobalState.currLives.ToString() + " lives left.";
                }

                if (GlobalState.currLives == 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so x is 1 or 2 and an
                    // ad shows about half the time.
                    int x = UnityEngine.Random.Range(1, 3);
                    if (x == 1)
                    {
                        AdsMain.ShowAd();
                    }
                    
                    bool newRecord = false;
                    // The leaderboard gets the score only when it beats the stored high score and
                    // the user is signed in. The preference is saved either way.
                    if (GlobalState.highScore < GlobalState.currScore)
                    {
                        GlobalState.highScore = GlobalState.currScore;
                        if(Social.localUser.authenticated)
                        {
                            Social.ReportScore(GlobalState.highScore, "CgkIg5KfgooKEAIQAQ", success => { });
                        }
                        newRecord = true;
                    }
                    SavePlayerPrefs();

                    MessagesText.text = string.Empty;
                    GameOverScreen.SetActive(true);

                    // For example, a new best of 120 reads "Game Over", a blank line, "Total
                    // Score: 120", then "HighScore(NEW!) : 120".
                    string gameOverMessage = "Game Over\n\n Total Score: " + GlobalState.currScore.ToString() + "\n HighScore";

                    if (newRecord)
                    {
                        gameOverMessage += "(NEW!) : ";
                    }
                    else
                    {
                        gameOverMessage += ": ";
                    }

                    gameOverMessage += GlobalState.highScore.ToString();

                    gameOverText.text = gameOverMessage;


                    // Setting gameOver blocks further evaluation in the check above until a new
                    // game resets it.
                    GlobalState.gameOver = true;
                }

                // Clearing roundEnded and both lists before restarting ShowColors stops the
                // finished round from being judged again on the next frame.
                if (!GlobalState.gameOver)
                {
                    GlobalState.roundEnded = false;
                    GlobalState.LastColors.Clear();
                    GlobalState.PlayerSelectedColors.Clear();
                    DisableAll();
                    StartCoroutine("ShowColors");
                }
            }

            ScoreText.text = "Score: " + GlobalState.currScore.ToString();
            LivesText.text = "Lives: " + GlobalState.currLives.ToString();
        }

    }

    /// <summary>
    /// While GamePaused is true, Update skips segment growth, round evaluation and label refresh.
    /// It still handles newGame and the pause button state.
    /// </summary>
    public void PauseGame()
    {
        GlobalState.GamePaused = true;
        PauseScreen.SetActive(true);
    }

    /// <summary>
    /// Unpausing is delayed by ActivateListenTimer. The same half-chance ad roll as at game over
    /// follows.
    /// </summary>
    public void ResumeGame()
    {
        PauseScreen.SetActive(false);
        StartCoroutine("ActivateListenTimer");

        int x = UnityEngine.Random.Range(1, 3);
        if (x == 1)
        {
            AdsMain.ShowAd();
        }
    }

    /// <summary>
    /// The realtime wait ignores Time.timeScale. For 0.1 s after the pause screen hides, GamePaused
    /// stays true and Update still skips rounds.
    /// </summary>
    IEnumerator ActivateListenTimer()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        GlobalState.GamePaused = false;
    }

    /// <summary>
    /// Stores the high score under the "highscore" preference key.
    /// </summary>
    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("highscore", GlobalState.highScore);
    }

    /// <summary>
    /// Blocks pausing for the whole sequence. The sequence takes 2 seconds of messages plus 1.1
    /// seconds per light, so 4 segments take about 6.4 seconds.
    /// </summary>
    IEnumerator ShowColors()
    {
        GlobalState.canPause = false;
        yield return new WaitForSecondsRealtime(1f);
        MessagesText.text = "Get ready!";
        yield return new WaitForSecondsRealtime(1f);
        MessagesText.text = "Simon says:";
        GlobalState.canListen = false;
        // A mismatch is only logged. Indexing Lights with a color id still assumes the lengths
        // match.
        if (Lights.Length != NumberOfColors)
        {
            Debug.LogError("Missmatch!");
        }
        GlobalState.LastColors.Clear();
        GlobalState.PlayerSelectedColors.Clear();

        yield return new WaitForEndOfFrame();

        for (int i = 0; i < NumberOfSegments; i++)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            // Color ids can repeat, because each step draws independently from 0 to
            // NumberOfColors-1.
            int colorId = UnityEngine.Random.Range(0, NumberOfColors);
            GlobalState.LastColors.Add(colorId);
            Lights[colorId].SetActive(true);
            beep.Play();

            yield return new WaitForSecondsRealtime(1f);

            Lights[colorId].SetActive(false);
        }

        // Input is accepted only after the whole sequence has been shown.
        GlobalState.canListen = true;
        MessagesText.text = "Your turn!";

        // scalableCurrRound rises once per shown sequence. Update reads it to decide when to
        // lengthen the next one.
        if (GlobalState.isScalable)
        {
            GlobalState.scalableCurrRound++;
        }
        GlobalState.canPause = true;
    }
}
