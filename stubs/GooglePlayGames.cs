// Stand-in for the Google Play Games sign-in service (GooglePlayGames): sign-in fails unless signInSucceeds is set;
// the leaderboards and achievements are kept in memory for this player alone.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// These builder options are ignored in this stub, and Build returns an empty
            /// configuration.
            /// </summary>
            public Builder EnableSavedGames() => this;
            public Builder RequestServerAuthCode(bool forceRefresh) => this;
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum LeaderboardStart { PlayerCentered }

    public enum LeaderboardCollection { Public }

    public enum LeaderboardTimeSpan { AllTime }

    public class Score
    {
        public long value;
    }

    public class LeaderboardScoreData
    {
        public Score PlayerScore;
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool signInSucceeds;
        /// <summary>The player's score on each leaderboard, by id.</summary>
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        /// <summary>The steps added to each achievement, by id.</summary>
        public static readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();

        public static void Activate() => Social.Active = Instance;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in in this stub only copies signInSucceeds and calls back at once, with no
            // Google Play services involved.
            authenticated = signInSucceeds;
            Debug.Log(authenticated ? "Play Games: signed in" : "Play Games: sign-in failed");
            callback(authenticated);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            if (!achievementSteps.ContainsKey(achievementId)) Debug.Log("Play Games: achievement " + achievementId + " incremented");
            achievementSteps[achievementId] = achievementSteps.GetValueOrDefault(achievementId) + steps;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) =>
            callback(new LeaderboardScoreData { PlayerScore = scores.TryGetValue(leaderboardId, out var value) ? new Score { value = value } : null });

        /// <summary>
        /// Logs the stored scores instead of opening the Play Games leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI() =>
            Debug.Log("Leaderboard:" + (scores.Count == 0 ? " no scores yet" : string.Concat(scores.Select(s => $" {s.Key}={s.Value}"))));
    }
}
