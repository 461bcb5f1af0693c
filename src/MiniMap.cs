/*
 * Runs the in-level radar: one icon per enemy is placed on a rotating map, and arrows point toward
 * enemies that have attacked. Start builds the icon list from levelManager.EnemyManage. LateUpdate
 * then walks that list and the icon list by the same index, awards 100 coins and removes both
 * entries when an enemy is gone or has no hit points, and otherwise positions the icon. Enemies
 * flagged as attacking get an arrow, and each arrow's rotation is kept until its enemy dies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
    public GameObject Arrow;
    public Transform ArrowParent;
    /// <summary>
    /// ArrowIcon and AttackedEnemy are paired by index. Entry i of one belongs to entry i of the
    /// other, so they are added and removed together.
    /// </summary>
    private readonly List<GameObject> ArrowIcon = new List<GameObject>();
    private readonly List<GameObject> AttackedEnemy = new List<GameObject>();
    private float blood;
    public Transform enemyIcon;
    /// <summary>
    /// Index i here matches index i of levelManager.EnemyManage, because GetAllEnemy creates one
    /// icon per enemy in order and removals are made at the same index in both lists.
    /// </summary>
    private readonly List<Transform> EnemysIcons = new List<Transform>();
    private List<GameObject> Enemys;
    private LevelManager levelManager;
    private float MaxDistance;
    private float MinDistance;
    public Transform MiniMapUi;
    private int modeNum;
    private Transform PlayerCamera;
    [HideInInspector] public Text waveText;

    private void Start()
    {
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        waveText = transform.FindChild("Text").GetComponent<Text>();
        var mapRect = MiniMapUi.GetComponent<RectTransform>().rect;
        MinDistance = 30f;
        // The icon's distance from the centre is capped at half the map's shorter side. For a 200
        // by 150 map this is 75.
        MaxDistance = Mathf.Min(mapRect.width, mapRect.height)/2;
        PlayerCamera = GameObject.FindGameObjectWithTag("MainCamera").transform.parent;

        GetAllEnemy();

        transform.FindChild("PauseClick").GetComponent<Button>().onClick.AddListener(levelManager.OnPauseClick);
        transform.FindChild("ShopClick").GetComponent<Button>().onClick.AddListener(levelManager.OnShopClick);
    }

    private void LateUpdate()
    {
        if (levelManager)
        {
            // Iterates backwards so that RemoveAt(i) does not shift the entries still to be
            // visited.
            for (var i = levelManager.EnemyManage.Count - 1; i >= 0; i--)
            {
                Enemys = levelManager.EnemyManage;
                if (Enemys[i])
                    blood = Enemys[i].GetComponent<CharacterDamage>().hitPoints;

                if (!Enemys[i] || blood <= 0)
                {
                    levelManager.GetCoins += 100;
                    levelManager.GetCoinsText.text = levelManager.GetCoins.ToString();
                    Enemys.RemoveAt(i);
                    Destroy(EnemysIcons[i].gameObject);
                    EnemysIcons.RemoveAt(i);
                }
                else
                {
                    var enemyPos = new Vector2(Enemys[i].transform.position.x, Enemys[i].transform.position.z);
                    var playerPos = new Vector2(PlayerCamera.position.x, PlayerCamera.position.z);
                    var targetDirection = (enemyPos - playerPos).normalized;
                    var targetDistance = Vector2.Distance(playerPos, enemyPos);
                    // With MinDistance 30 and MaxDistance 75, a real distance of 10 becomes 20 and
                    // 100 becomes 65. Near enemies keep a gap from the centre, and far ones sit
                    // just inside the edge.
                    targetDistance = Mathf.Clamp(targetDistance, MinDistance, MaxDistance) - 10;
                    EnemysIcons[i].localPosition = targetDirection*targetDistance;
                    // Clearing IsAttack after reading it means each attack flag spawns one arrow,
                    // not one arrow per frame.
                    if (Enemys[i].GetComponent<NPCAttack>().IsAttack)
                    {
                        Enemys[i].GetComponent<NPCAttack>().IsAttack = false;
                        Enemys[i].GetComponent<NPCAttack>().IsAttackTwo = true;
                        var arrowIcon = Instantiate(Arrow);
                        arrowIcon.transform.SetParent(ArrowParent, false);
                        AttackedEnemy.Add(Enemys[i]);
                        ArrowIcon.Add(arrowIcon);
                    }
                }
            }

            // Rotating the map by the camera's yaw keeps the icon layout aligned with the player's
            // facing.
            MiniMapUi.localEulerAngles = new Vector3(0, 0, PlayerCamera.eulerAngles.y);
        }

        if (AttackedEnemy.Count > 0)
            for (var i = AttackedEnemy.Count - 1; i >= 0; i--)
            {
                if (!AttackedEnemy[i] || AttackedEnemy[i].GetComponent<CharacterDamage>().isDeath)
                {
                    AttackedEnemy.RemoveAt(i);
                    Destroy(ArrowIcon[i]);
                    ArrowIcon.RemoveAt(i);
                }
                else
                {
                    // Converts the enemy into the camera's local space and flattens it, so the
                    // angle measured next is relative to where the player is looking.
                    var pos = PlayerCamera.transform.InverseTransformPoint(AttackedEnemy[i].transform.position);
                    pos = new Vector3(pos.x, 0, pos.z);
                    var angle = angle_360(Vector3.forward, pos);
                    ArrowIcon[i].transform.localEulerAngles = new Vector3(0, 0, angle);
                }
            }
    }

    /// <summary>
    /// Turns the unsigned 0 to 180 angle into 0 to 360 using the side given by the cross product's
    /// y component. An enemy at local (-1,0,0) gives y below 0 and returns 90. One at (1,0,0)
    /// returns 360 minus 90, which is 270.
    /// </summary>
    private float angle_360(Vector3 from_, Vector3 to_)
    {
        if (Vector3.Cross(from_, to_).y < 0)
            return Vector3.Angle(from_, to_);
        return 360 - Vector3.Angle(from_, to_);
    }


    public void GetAllEnemy()
    {
        if (levelManager)
            for (var i = 0; i < levelManager.EnemyManage.Count; i++)
            {
                var icon = Instantiate(enemyIcon.gameObject);
                icon.SetActive(true);
                icon.transform.SetParent(MiniMapUi, false);
                EnemysIcons.Add(icon.transform);
            }
    }
}
