using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Timed survival mode: keeps one zombie per spawn point alive for 100 seconds, then shows the win
/// screen.
/// </summary>
public class LevelOne : MonoBehaviour
{
    private readonly List<GameObject> emenies = new List<GameObject>();
    public Transform PlayerSpawn;
    public GameObject[] Emeny;
    private int CurrentLevelIndex;
    public float Damage;
    [HideInInspector]
    public int GetCoins;
    private bool isDead;
    private Transform LoseImage;
    private Transform[] NpcSpawnPoint;
    private GameObject PausePanel;
    public Text ShowGetCoinsText;
    public Text ShowLevelText;
    public Text ShowLoseCoinsText;
    public Text ShowLoseLevelText;
    public float Speed;
    private float totalTime = 100f;
    public Text timeText;
    public GameObject WinShow;

    private void Start()
    {
        SetPlayerPosition();
        CurrentLevelIndex = DataManager._instance.LastSelectLevel;
        // GetComponentsInChildren includes this object's own Transform, so it is skipped.
        NpcSpawnPoint = transform.GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Debug.Log(NpcSpawnPoint.Length);

        LoseImage = GameObject.Find("LosePanel").transform.FindChild("LoseImage");
        PausePanel = GameObject.Find("PausePanel").transform.FindChild("Pause").gameObject;
    }

    public void OnPauseClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowInterstitial(() =>
        {
            Time.timeScale = 0;
            PausePanel.SetActive(true);
        });
    }

    private void SetPlayerPosition()
    {
        var player = GameObject.Find("FPS Main");
        player.transform.position = PlayerSpawn.position;
        player.transform.rotation = PlayerSpawn.rotation;
    }

    // Update is called once per frame
    private void Update()
    {
        totalTime -= Time.deltaTime;
        // Truncates to whole seconds; totalTime goes negative after expiry but the win check below
        // handles that.
        var ts = new TimeSpan(0, 0, (int) totalTime);
        timeText.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        if (totalTime > 0)
        {
            if (totalTime < 30)
            {
                // Multiplies every frame, so Damage and Speed grow geometrically while below 30 s,
                // not a single tripling.
                Damage *= 3;
                Speed *= 3;
            }
            else if (totalTime < 60)
            {
                Damage *= 2;
                Speed *= 2;
            }
            else
            {
                Damage *= 1;
                Speed *= 1;
            }
            SpawnEmeny();
        }
        else
        {
            // Checked every frame after time runs out, until the win callback sets the dead flag.
            if (!isDead && totalTime < 1)
                GameWin();
        }
    }

    private void SpawnEmeny()
    {
        GameObject emeny;
        if (emenies.Count < NpcSpawnPoint.Length)
        {
            // The bound shrinks as emenies grows during the loop, so one call fills only part of
            // the gap; later frames top it up.
            for (var i = 0; i < NpcSpawnPoint.Length - emenies.Count; i++)
            {
                var arrayIndex = Random.Range(0, Emeny.Length);
                emeny = Instantiate(Emeny[arrayIndex]);
                emeny.SetActive(false);
                // Uses points from index 0 upward each time, so refills go to the first points,
                // not the ones whose zombie died.
                emeny.transform.position = NpcSpawnPoint[i].position;
                emeny.transform.rotation = NpcSpawnPoint[i].rotation;
                emeny.SetActive(true);
                emenies.Add(emeny);
            }
        }
        Debug.Log(emenies.Count);
        Debug.Log(NpcSpawnPoint.Length);
    }

    private void GameWin()
    {
        ManagerAds.Instance.ShowInterstitial(() =>
        {
            isDead = true;
            ShowGetCoinsText.text = GetCoins.ToString();
            ShowLevelText.text = CurrentLevelIndex.ToString();
            StartCoroutine(ShowWinImage());
        });
    }

    private IEnumerator ShowWinImage()
    {
        yield return new WaitForSeconds(1f);
        WinShow.SetActive(true);
    }

    private void Lose()
    {
        isDead = true;
        ManagerAds.Instance.ShowInterstitial(() =>
        {
            ShowLoseCoinsText.text = GetCoins.ToString();
            ShowLoseLevelText.text = CurrentLevelIndex.ToString();
            StartCoroutine(ShowLoseImage());
        });
    }

    private IEnumerator ShowLoseImage()
    {
        yield return new WaitForSeconds(1f);
        LoseImage.gameObject.SetActive(true);
    }
}
