/*
 * Runs a wave-based zombie level. Awake places the player at a random child of PlayerNodeParent
 * and spawns an opening group of zombies. Update then counts down ambient scare sounds and calls
 * Win every frame until the level is won. Whenever EnemyManage is empty, Win either shows a wave
 * banner and spawns the next wave after a two-second delay, or, once Waves extra waves are done,
 * runs the win sequence after an interstitial. NextLevel and WinMenuClick bank GetCoins, unlock
 * the next level in DataManager and load a scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Read from DataManager in Start, shown on both result screens, and incremented by one when
    /// advancing.
    /// </summary>
    private int CurrentLevelIndex;
    public Transform[] EnemySpawnPoint;
    private GameObject EnemyTemp;
    public GameObject EvaluationPanel;
    [HideInInspector]
    public List<GameObject> EnemyManage = new List<GameObject>();
    [HideInInspector]
    public int GetCoins;
    public Text GetCoinsText;
    private InputControl inputControl;
    private bool IsWin;
    private Transform LoseImage;
    private MiniMap miniMap;
    private readonly List<Transform> PlayerPointSpawn = new List<Transform>();
    private GameObject PausePanel;
    public GameObject Player;
    public Transform PlayerNodeParent;
    private GameObject ShopPanel;
    public GameObject ShowCoinsText;
    public Text ShowGetCoinsText;
    public GameObject ShowHeadShotImage;
    public Text ShowLevelText;
    public Text ShowLoseCoinsText;
    public Text ShowLoseLevelText;
    private bool noSearch;
    /// <summary>
    /// Seconds until the next ambient scare sound; the first plays after 10 s and later ones every
    /// 20 s.
    /// </summary>
    private float terrorNum = 10;
    private readonly string[] terrorAudioClip = new string[] {"terror4", "terror5"};
    private readonly string[] terrorBg = new string[] {"terror1", "terror3"};
    /// <summary>
    /// Counts down only while the enemy list is empty and waves remain, and is re-armed to 2 s
    /// whenever a wave spawns.
    /// </summary>
    private float WaveDelay;
    /// <summary>
    /// Extra waves spawned so far, compared against Waves in Win.
    /// </summary>
    private int waveNum;
    private int Waves;
    public GameObject WinShow;
    public GameObject[] ZombiePrefab;

    /// <summary>
    /// Runs before Start, so the player is placed and the opening zombies exist before the first
    /// Update.
    /// </summary>
    private void Awake()
    {
        SetPlayerPosition();
        SetCurrentLevel();
    }

    // Use this for initialization
    private void Start()
    {
        // Read here, so a scene reload after NextLevel picks up the incremented level.
        CurrentLevelIndex = DataManager._instance.LastSelectLevel;
        // Integer Random.Range excludes the upper bound, so this gives 1 or 2 extra waves.
        Waves = Random.Range(1, 3);
        WaveDelay = 2f;
        // GameObject.Find only returns active objects, so these UI roots must be active when Start
        // runs; the panels under them are reached with FindChild and may be hidden.
        miniMap = GameObject.Find("MiniMapUi").GetComponent<MiniMap>();
        PausePanel = GameObject.Find("PausePanel").transform.FindChild("Pause").gameObject;
        ShopPanel = GameObject.Find("Shopping").transform.FindChild("ShopPanel").gameObject;
        LoseImage = GameObject.Find("LosePanel").transform.FindChild("LoseImage");
        IsWin = false;
        inputControl = Player.GetComponentInChildren<InputControl>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Once IsWin is set, no more scare sounds play and Win is no longer polled.
        if (!IsWin)
        {
            if (terrorNum <= 0)
            {
                terrorNum = 20;
                SoundsManager.Instance.PlayAudioEffect(terrorBg[Random.Range(0, terrorBg.Length)]);
            }
            else
            {
                terrorNum -= Time.deltaTime;
            }
            Win();
        }
    }

    public void ShowHeadShot()
    {
        ShowHeadShotImage.SetActive(true);
    }

    public void HideHeadShot()
    {
        ShowHeadShotImage.SetActive(false);
    }

    public void ShowGetCoins()
    {
        ShowCoinsText.SetActive(true);
    }

    public void HideGetCoinsText()
    {
        ShowCoinsText.SetActive(false);
    }

    /// <summary>
    /// Collects every direct child of PlayerNodeParent as a spawn point and copies the position and
    /// rotation of one chosen at random, so it needs at least one child.
    /// </summary>
    private void SetPlayerPosition()
    {
        for (var i = 0; i < PlayerNodeParent.childCount; i++)
        {
            PlayerPointSpawn.Add(PlayerNodeParent.GetChild(i));
        }
        var Index = Random.Range(0, PlayerPointSpawn.Count);
        Player.transform.position = PlayerPointSpawn[Index].position;
        Player.transform.rotation = PlayerPointSpawn[Index].rotation;
    }

    /// <summary>
    /// Called each frame from Update and does nothing while any zombie remains in EnemyManage.
    /// </summary>
    private void Win()
    {
        if (EnemyManage.Count == 0)
        {
            if (waveNum < Waves)
            {
                // The label counts the opening group as wave 1, so the first extra wave shows
                // 2WAVE and the second shows 3WAVE.
                var shownWave = 2 + waveNum;
                miniMap.waveText.gameObject.SetActive(true);
                miniMap.waveText.text = shownWave + "WAVE";
                WaveDelay -= Time.deltaTime;
                if (WaveDelay <= 0)
                {
                    SoundsManager.Instance.PlayAudioEffect(terrorAudioClip[Random.Range(0, terrorAudioClip.Length)]);
                    miniMap.waveText.gameObject.SetActive(false);
                    waveNum++;
                    // Random.Range(2, 5) gives 2 to 4, and the loop runs while i <= wavenumber, so
                    // each wave spawns 3 to 5 zombies.
                    var wavenumber = Random.Range(2, 5);
                    for (var i = 0; i <= wavenumber; i++)
                    {
                        {
                            var index = Random.Range(0, ZombiePrefab.Length);
                            // Kept inactive until position and rotation are set, so it becomes
                            // active already at its spawn point.
                            EnemyTemp = Instantiate(ZombiePrefab[index]);
                            EnemyTemp.SetActive(false);
                            EnemyManage.Add(EnemyTemp);
                            var spawnIndex = Random.Range(0, EnemySpawnPoint.Length);
                            // Integer Random.Range(-2, 2) yields -2 to 1, so x and z each shift by
                            // -2, -1, 0 or +1.
                            var randpos = EnemySpawnPoint[spawnIndex].position +
                                          new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2));
                            var rotation = EnemySpawnPoint[spawnIndex].rotation;

                            NavMeshHit hit;
                            // Snaps the point to the nearest NavMesh position within 5 units; if
                            // none is found, the raw jittered point is used.
                            if (NavMesh.SamplePosition(randpos, out hit, 5, NavMesh.AllAreas))
                            {
                                EnemyTemp.transform.position = hit.position;
                            }
                            else
                            {
                                EnemyTemp.transform.position = randpos;
                            }
                            EnemyTemp.transform.rotation = rotation;
                            EnemyTemp.SetActive(true);
                            // Re-armed so the next wave also waits 2 s once this one is cleared.
                            WaveDelay = 2f;
                        }
                    }
                    // Called once, after the whole wave has been placed.
                    miniMap.GetAllEnemy();
                }
            }
            else
            {
                // Reached once all extra waves are cleared; the result texts and IsWin are set
                // only inside the ad callback.
                ManagerAds.Instance.ShowInterstitial(() =>
                {
                    inputControl.fireHold = false;
                    // A value of 1 shows the evaluation panel; it is cleared to 0 here, so the
                    // panel appears on the first win only.
                    if (DataManager._instance.FirstEvaluation == 1)
                    {
                        DataManager._instance.FirstEvaluation = 0;
                        EvaluationPanel.SetActive(true);
                    }
                    IsWin = true;
                    ShowGetCoinsText.text = GetCoins.ToString();
                    ShowLevelText.text = CurrentLevelIndex.ToString();
                    StartCoroutine(ShowWinImage());
                });
            }
        }
    }

    /// <summary>
    /// Like the win path, this waits for the interstitial callback before filling the lose texts
    /// and showing LoseImage one second later.
    /// </summary>
    public void Lose()
    {
        ManagerAds.Instance.ShowInterstitial(() =>
        {
            inputControl.fireHold = false;
            ShowLoseCoinsText.text = GetCoins.ToString();
            ShowLoseLevelText.text = CurrentLevelIndex.ToString();
            StartCoroutine(ShowLoseImage());
        });
    }

    private IEnumerator ShowLoseImage()
    {
        // WaitForSeconds runs on scaled time, so this delay stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(1f);
        LoseImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Banks the coins, advances LastSelectLevel and unlocks it, then reloads the active scene so
    /// Awake and Start rebuild the level for the new index.
    /// </summary>
    public void NextLevel()
    {
        DataManager._instance.TotalCoins += GetCoins;
        CurrentLevelIndex += 1;
        DataManager._instance.LastSelectLevel = CurrentLevelIndex;
        DataManager._instance.SetLevelLockState(CurrentLevelIndex, false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Same bookkeeping as NextLevel, but loads build index 0 instead of reloading the current
    /// scene.
    /// </summary>
    public void WinMenuClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        DataManager._instance.TotalCoins += GetCoins;
        CurrentLevelIndex += 1;
        DataManager._instance.LastSelectLevel = CurrentLevelIndex;
        DataManager._instance.SetLevelLockState(CurrentLevelIndex, false);
        SceneManager.LoadScene(0);
    }

    private IEnumerator ShowWinImage()
    {
        yield return new WaitForSeconds(1f);
        WinShow.SetActive(true);
    }

    /// <summary>
    /// Spawns the opening group the same way as a wave. Random.Range(0, 3) gives 0 to 2, and the
    /// inclusive loop turns that into 1 to 3 zombies; the NavMesh search radius here is 100 instead
    /// of 5.
    /// </summary>
    private void SetCurrentLevel()
    {
        var number = Random.Range(0, 3);
        for (var i = 0; i <= number; i++)
        {
            {
                var index = Random.Range(0, ZombiePrefab.Length);
                EnemyTemp = Instantiate(ZombiePrefab[index]);
                EnemyTemp.SetActive(false);
                EnemyManage.Add(EnemyTemp);
                var spawnIndex = Random.Range(0, EnemySpawnPoint.Length);
                var randpos = EnemySpawnPoint[spawnIndex].position +
                              new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2));
                var rotation = EnemySpawnPoint[spawnIndex].rotation;

                NavMeshHit hit;
                if (NavMesh.SamplePosition(randpos, out hit, 100, NavMesh.AllAreas))
                {
                    EnemyTemp.transform.position = hit.position;
                }
                else
                {
                    EnemyTemp.transform.position = randpos;
                }
                EnemyTemp.transform.rotation = rotation;
                EnemyTemp.SetActive(true);
            }
        }
    }

    //pause panel
    public void OnRestartClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        // Time.timeScale is global and survives a scene load, so it is restored before reloading
        // from a paused state.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ResumeClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }

    public void OnPauseClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        // The game pauses only once the interstitial callback runs.
        ManagerAds.Instance.ShowInterstitial(() =>
        {
            Time.timeScale = 0;
            PausePanel.SetActive(true);
        });
    }

    public void MenuClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Freezes time while the shop panel is open.
    /// </summary>
    internal void OnShopClick()
    {
        Time.timeScale = 0;
        ShopPanel.SetActive(true);
    }

    /// <summary>
    /// Same steps as the ad callback in Win, run directly without an interstitial.
    /// </summary>
    private void ShowWin()
    {
        inputControl.fireHold = false;
        if (DataManager._instance.FirstEvaluation == 1)
        {
            DataManager._instance.FirstEvaluation = 0;
            EvaluationPanel.SetActive(true);
        }
        IsWin = true;
        ShowGetCoinsText.text = GetCoins.ToString();
        ShowLevelText.text = CurrentLevelIndex.ToString();
        StartCoroutine(ShowWinImage());
    }
}
