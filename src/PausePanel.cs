/*
 * Wires the pause menu's buttons in Start. Each handler plays the click sound, then forwards
 * either to the scene's LevelManager (resume, restart, menu) or to ManagerAds (leaderboard,
 * achievements, rating, sharing). The LevelManager is found by object name, so an active object
 * called "LevelManager" must exist before the pause menu starts, or the resume, restart and menu
 * buttons have nothing to call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    private LevelManager levelManager;

    private void Start()
    {
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        transform.FindChild("Resume").GetComponent<Button>().onClick.AddListener(OnResumeClick);
        transform.FindChild("Restart").GetComponent<Button>().onClick.AddListener(OnRestartClick);
        transform.FindChild("Menu").GetComponent<Button>().onClick.AddListener(OnMenuClick);
        transform.FindChild("PauseLeaderboard").GetComponent<Button>().onClick.AddListener(PauseLeaderboard);
        transform.FindChild("PauseAchievement").GetComponent<Button>().onClick.AddListener(PauseAchievement);
        transform.FindChild("PauseRate").GetComponent<Button>().onClick.AddListener(PauseRate);
        transform.FindChild("PauseShare").GetComponent<Button>().onClick.AddListener(PauseShare);
    }

    private void PauseLeaderboard()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowLeaderboardsUI(string.Empty);
    }

    private void PauseAchievement()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowAchievementsUI();
    }

    private void PauseRate()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Rate();
    }

    private void PauseShare()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Share();
    }

    /// <summary>
    /// Returning to the menu is left to LevelManager.MenuClick, so this panel holds no scene state
    /// of its own.
    /// </summary>
    private void OnMenuClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        levelManager.MenuClick();
    }

    private void OnRestartClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        levelManager.OnRestartClick();
    }

    /// <summary>
    /// Resuming is delegated as well. This panel does not restore time scale or hide itself
    /// directly.
    /// </summary>
    private void OnResumeClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        levelManager.ResumeClick();
    }

    private void Update()
    {
    }
}
