// Stand-in for the Google Play Games plugin: a local player signs in at once; achievements and scores are kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private bool signedIn;
        private readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();
        private readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once, with no sign-in screen.
            signedIn = true;
            callback?.Invoke(true);
        }

        public bool IsAuthenticated()
        {
            return signedIn;
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (signedIn)
            {
                double known;
                achievementProgress.TryGetValue(id, out known);
                achievementProgress[id] = Math.Max(known, progress);
            }
            callback?.Invoke(signedIn);
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            if (signedIn)
            {
                int known;
                achievementSteps.TryGetValue(id, out known);
                // Steps keep adding up, with no cap at the achievement's total step count.
                achievementSteps[id] = known + steps;
            }
            callback?.Invoke(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
            {
                long best;
                // Only a higher score replaces the kept one, as if every board ranked larger
                // scores first.
                if (!bestScores.TryGetValue(board, out best) || score > best)
                {
                    bestScores[board] = score;
                }
            }
            callback?.Invoke(signedIn);
        }

        public void ShowAchievementsUI()
        {
            // Prints a line to the console instead of opening the achievements screen.
            Print("achievements", achievementProgress.Select(p => p.Key + (p.Value >= 100 ? " unlocked" : " " + Number(p.Value) + "%"))
                .Concat(achievementSteps.Select(s => s.Key + " " + Number(s.Value) + " steps")));
        }

        public void ShowLeaderboardUI()
        {
            Print("leaderboards", bestScores.Select(s => s.Key + " " + Number(s.Value)));
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Print("leaderboard " + leaderboardId, bestScores.Where(s => s.Key == leaderboardId).Select(s => Number(s.Value)));
        }

        private static string Number(IConvertible value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private void Print(string title, IEnumerable<string> entries)
        {
            string text = string.Join(", ", entries);
            Console.WriteLine(signedIn ? "[play games] " + title + ": " + (text.Length > 0 ? text : "none") : "[play games] not signed in");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    internal static class Placeholder
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    internal static class Placeholder
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal static class Placeholder
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    internal static class Placeholder
    {
    }
}
