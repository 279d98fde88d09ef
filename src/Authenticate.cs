/*
 * Sets up Google Play Games on start, signs the player in and fills GlobalState.highScore from the
 * online leaderboard or the stored local score. It also opens the leaderboard UI on request,
 * granting an achievement the first time, and shows a message through the Canvas's MessageBox when
 * the player is not signed in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class Authenticate : MonoBehaviour
{
    public GameObject Canvas;

    private void Start()
    {
        PlayGamesClientConfiguration conf = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .RequestServerAuthCode(false)
        .RequestIdToken()
        .Build();

        PlayGamesPlatform.InitializeInstance(conf);
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        Login();
    }

    public void ShowLeaderboard()
    {
        // GetInt returns 0 for a missing key, so the increment runs only on the first call, and
        // the flag is set without waiting for the increment to succeed.
        if (PlayerPrefs.GetInt("LeaderboardOpen") == 0)
        {
            PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID", 100, success => { });
            PlayerPrefs.SetInt("LeaderboardOpen", 1);
        }

        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Canvas.GetComponent<MessageBox>().ShowMessageBox("Couldn't show leaderboard, make sure you're connected to the internet.");
        }
    }

    void Login()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                // Without sign-in, the best score comes from the "highscore" preference.
                if (!success) GlobalState.highScore = PlayerPrefs.GetInt("highscore");
                else
                {
                    PlayGamesPlatform.Instance.LoadScores(
                        "CgkIg5KfgooKEAIQAQ",
                        LeaderboardStart.PlayerCentered,
                        1,
                        LeaderboardCollection.Public,
                        LeaderboardTimeSpan.AllTime,
                        (LeaderboardScoreData data) => {
                            // The query asks for a single player-centered all-time score, and a
                            // player with no score on the board gets 0.
                            GlobalState.highScore = (int)(data.PlayerScore?.value ?? 0);
                    });
                }
            });
        }
    }
}
