/*
 * Unlocks or resets Steam achievements through SteamUserStats and keeps its GameObject alive
 * across scene loads. Each change is followed by StoreStats, which sends the changed stats and
 * achievements to Steam.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;
using Random = UnityEngine.Random;

public class SteamScript : MonoBehaviour
{    
 
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;
    private CGameID m_GameID;
    private bool m_bRequestedStats;
    private bool m_bStatsValid;
    private bool m_bStoreStats;
    private void OnEnable()
    {
    }
    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
    }
    public void UnlockAchievement(string achievement)
    {
        SteamUserStats.SetAchievement(achievement);
        SteamUserStats.StoreStats();
    }
    /// <summary>
    /// Static, so it can be called without finding an instance of this component.
    /// </summary>
    public static void ResetAchievements()
    {
        // Passing true clears the achievements as well as the stats.
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.StoreStats();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Keeps this object, and the achievement calls on it, available after later scenes load.
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
