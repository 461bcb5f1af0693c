/*
 * Wires the win screen's six buttons in Start. Two buttons forward to the LevelManager found by
 * name. The other four call ManagerAds to share, rate, or show achievements and leaderboards. Each
 * handler first plays the same beep.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour {

    private LevelManager levelManager;

	// Use this for initialization
	void Start ()
	{
	    // GameObject.Find returns only active objects, so LevelManager must be active when this
	    // panel starts.
	    levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        transform.FindChild("Menu").GetComponent<Button>().onClick.AddListener(OnMenuClick);
        transform.FindChild("NextLevel").GetComponent<Button>().onClick.AddListener(NextLevelClick);
		
        transform.FindChild("WinLeaderboard").GetComponent<Button>().onClick.AddListener(WinLeaderboard);
        transform.FindChild("WinAchievement").GetComponent<Button>().onClick.AddListener(WinAchievement);
        transform.FindChild("WinRate").GetComponent<Button>().onClick.AddListener(WinRate);
        transform.FindChild("WinShare").GetComponent<Button>().onClick.AddListener(WinShare);
	}

    void WinShare()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        ManagerAds.Instance.Share();
    }

    void WinRate()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Rate();
    }

    void WinAchievement()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowAchievementsUI();
    }

    void WinLeaderboard()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowLeaderboardsUI(string.Empty);
    }

    /// <summary>
    /// Level flow is left to LevelManager; this handler only plays the sound and forwards the
    /// click.
    /// </summary>
    void NextLevelClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        levelManager.NextLevel();
    }
    void OnMenuClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        levelManager.WinMenuClick();
    }
	
	// Update is called once per frame
	void Update () {
	
	}


}
