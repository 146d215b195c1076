// Stand-in for Steamworks.NET: the callback types that SteamScript declares, and the user stats calls
// that it makes, keeping the achievements in memory instead of on Steam's servers.
using System.Collections.Generic;

namespace Steamworks
{
    public class Callback<T> { }
    public struct GameOverlayActivated_t { }
    public struct UserStatsReceived_t { }
    public struct UserStatsStored_t { }
    public struct UserAchievementStored_t { }
    public struct CGameID { }

    public static class SteamUserStats
    {
        static readonly HashSet<string> set = new HashSet<string>();
        static readonly List<string> stored = new List<string>();

        // The achievements stored so far, in the order they were stored.
        public static IReadOnlyList<string> Stored => stored;

        public static bool SetAchievement(string name)
        {
            set.Add(name);
            return true;
        }

        public static bool StoreStats()
        {
            foreach (string name in set)
                if (!stored.Contains(name)) stored.Add(name);
            stored.RemoveAll(name => !set.Contains(name));
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo) set.Clear();
            return true;
        }
    }
}
