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
    private readonly List<GameObject> enemies = new List<GameObject>();
    public Transform PlayerSpawn;
    public GameObject[] Emeny;
    private int CurrentLevelIndex;
    public float Damage;
    private float baseDamage;
    private float baseSpeed;
    [HideInInspector]
    public int GetCoins;
    private bool isOver;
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
        baseDamage = Damage;
        baseSpeed = Speed;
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
        // Truncates to whole seconds and stays at zero once totalTime goes negative after expiry.
        var ts = new TimeSpan(0, 0, (int) Mathf.Max(totalTime, 0));
        timeText.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        if (totalTime > 0)
        {
            if (totalTime < 30)
            {
                // Scales the inspector values, so Damage and Speed triple once below 30 s.
                Damage = baseDamage * 3;
                Speed = baseSpeed * 3;
            }
            else if (totalTime < 60)
            {
                Damage = baseDamage * 2;
                Speed = baseSpeed * 2;
            }
            else
            {
                Damage = baseDamage;
                Speed = baseSpeed;
            }
            SpawnEnemy();
        }
        else
        {
            // Checked every frame after time runs out, until GameWin sets isOver.
            if (!isOver && totalTime < 1)
                GameWin();
        }
    }

    private void SpawnEnemy()
    {
        GameObject enemy;
        // A destroyed zombie or one with no hit points left is dead, as on the minimap.
        enemies.RemoveAll(e => !e || e.GetComponent<CharacterDamage>().hitPoints <= 0);
        if (enemies.Count < NpcSpawnPoint.Length)
        {
            // One call fills the whole gap, one zombie for each point from the living count up.
            for (var i = enemies.Count; i < NpcSpawnPoint.Length; i++)
            {
                var arrayIndex = Random.Range(0, Emeny.Length);
                enemy = Instantiate(Emeny[arrayIndex]);
                enemy.SetActive(false);
                // Refills go to the last points, not always the ones whose zombie died.
                enemy.transform.position = NpcSpawnPoint[i].position;
                enemy.transform.rotation = NpcSpawnPoint[i].rotation;
                enemy.SetActive(true);
                enemies.Add(enemy);
            }
        }
        Debug.Log(enemies.Count);
        Debug.Log(NpcSpawnPoint.Length);
    }

    private void GameWin()
    {
        isOver = true;
        ManagerAds.Instance.ShowInterstitial(() =>
        {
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
        isOver = true;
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
