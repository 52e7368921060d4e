// Stand-in for Unity's Social API (the sign-in and achievements service): signs in, records each report, prints what it shows.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                // Sign-in succeeds at once here, whereas Unity's result depends on the platform's
                // service and may be false.
                System.Console.WriteLine("Social: signed in");
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private static LocalUser user = new LocalUser();
        private static readonly List<(string id, double progress)> reports = new List<(string id, double progress)>();

        static Social()
        {
            EngineHost.Resetting += () =>
            {
                user = new LocalUser();
                reports.Clear();
            };
        }

        public static ILocalUser localUser
        {
            get { return user; }
        }

        // Every achievement report so far, in order.
        public static IReadOnlyList<(string id, double progress)> Reports
        {
            get { return reports; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Reports are only recorded and printed, and are always answered true.
            reports.Add((achievementID, progress));
            System.Console.WriteLine("Social: achievement " + achievementID + " progress " + progress);
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ShowAchievementsUI()
        {
            System.Console.WriteLine("Social: showing achievements (" + reports.Count + " reported)");
            foreach ((string id, double progress) report in reports)
            {
                System.Console.WriteLine("Social:   " + report.id + " " + report.progress + "%");
            }
        }

        public static void ShowLeaderboardUI()
        {
            System.Console.WriteLine("Social: showing leaderboards");
        }
    }
}
