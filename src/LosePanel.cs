/*
 * Wires the lose screen's buttons. Restart and Menu hand off to the scene's LevelManager, which
 * resets Time.timeScale and loads a scene. The leaderboard, achievement, rate and share buttons
 * call straight into ManagerAds, and every handler plays the click sound first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LosePanel : MonoBehaviour
{
    private LevelManager levelManager;

    // Use this for initialization
    private void Start()
    {
        // Needs an active object named LevelManager in the scene, found once at Start.
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        // Each FindChild name must match a direct child, or GetComponent is called on null and
        // throws.
        transform.FindChild("Restart").GetComponent<Button>().onClick.AddListener(OnRestartClick);
        transform.FindChild("Menu").GetComponent<Button>().onClick.AddListener(OnMenuClick);
        transform.FindChild("LoseLeaderboard").GetComponent<Button>().onClick.AddListener(LoseLeaderboard);
        transform.FindChild("LoseAchievement").GetComponent<Button>().onClick.AddListener(LoseAchievement);
        transform.FindChild("LoseRate").GetComponent<Button>().onClick.AddListener(LoseRate);
        transform.FindChild("LoseShare").GetComponent<Button>().onClick.AddListener(LoseShare);
    }

    private void LoseShare()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Share();
    }

    private void LoseRate()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Rate();
    }

    private void LoseAchievement()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowAchievementsUI();
    }

    private void LoseLeaderboard()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowLeaderboardsUI(string.Empty);
    }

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

    // Update is called once per frame
    private void Update()
    {
    }
}
