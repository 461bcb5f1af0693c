/*
 * Lets the player pick one of three maps. Each map button stores a scene build index of 1, 2 or 3
 * in DataManager.LastSelectScene, which the loading screen passes to LoadSceneAsync. It then hides
 * this panel and opens the level panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPanel : MonoBehaviour
{
    private Transform levelPanel;
    // Use this for initialization
    private void Start()
    {
        levelPanel =GameObject.Find("Level").transform.FindChild("LevelPanel");
        transform.FindChild("Map1").GetComponent<Button>().onClick.AddListener(MapOne);
        transform.FindChild("Map2").GetComponent<Button>().onClick.AddListener(MapTwo);
        transform.FindChild("Map3").GetComponent<Button>().onClick.AddListener(MapThree);
        // The leaderboard buttons sit inside each map button, so the path names the parent; all
        // three share one handler.
        transform.FindChild("Map1/One_Leaderboard").GetComponent<Button>().onClick.AddListener(LeaderboardClick);
        transform.FindChild("Map2/Two_Leaderboard").GetComponent<Button>().onClick.AddListener(LeaderboardClick);
        transform.FindChild("Map3/Three_Leaderboard").GetComponent<Button>().onClick.AddListener(LeaderboardClick);
    }

    private void MapThree()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        // This is scene 3 in the build settings; the level number is chosen afterwards on the
        // level panel.
        DataManager._instance.LastSelectScene = 3;
        gameObject.SetActive(false);
        levelPanel.gameObject.SetActive(true);
    }

    private void MapTwo()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        DataManager._instance.LastSelectScene = 2;
        gameObject.SetActive(false);
        levelPanel.gameObject.SetActive(true);
    }

    private void MapOne()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        DataManager._instance.LastSelectScene = 1;
        gameObject.SetActive(false);
        levelPanel.gameObject.SetActive(true);
    }
    void LeaderboardClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowLeaderboardsUI(string.Empty);
    }
    private void Update()
    {
    }
}
