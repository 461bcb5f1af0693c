/*
 * Wraps the Google Play Games plugin for the game. SignIn activates the platform and
 * authenticates, then hands the outcome to an optional callback. The other methods forward
 * achievement, score and UI requests to the platform's shared instance. Report calls give nothing
 * back to the caller and only log, through LogResult, whether they succeeded.
 */
using System;
using GooglePlayGames;
using UnityEngine;

public class PlayGamesScript : MonoBehaviour
{
    public void SignIn(Action<bool> callback)
    {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public bool IsLogin()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public void UnlockAchievement(string id)
    {
        // Reporting progress of 100 marks the achievement as unlocked.
        PlayGamesPlatform.Instance.ReportProgress(id, 100.0, success => LogResult("Unlock achievement " + id, success));
    }

    public void IncrementAchievement(string id, int steps)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(id, steps, success => LogResult("Increment achievement " + id, success));
    }

    public void ShowAchievementsUI()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, success => LogResult("Report score to " + leaderboardId, success));
    }

    public void ShowLeaderboardsUI()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ShowLeaderboardsUI(string leaderboardId)
    {
        // A null or empty id falls back to the screen that lists every leaderboard.
        if (string.IsNullOrEmpty(leaderboardId))
        {
            ShowLeaderboardsUI();
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
        }
    }

    private static void LogResult(string request, bool success)
    {
        Debug.Log(request + (success ? " succeeded" : " failed"));
    }
}
