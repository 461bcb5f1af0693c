/*
 * Prize wheel that costs 500 coins per spin. OnStartClick charges the coins, sets the spin flags
 * and starts a coroutine that ends the speed-up phase after a random delay. Update then rotates
 * the pointer, first accelerating and then easing to a stop. In the frame the pointer stops,
 * Update reads its z angle and maps it to one prize, which is credited to DataManager and shown in
 * the TurntableNotice popup. Start also wires share, rate and popup-close buttons and reuses the
 * menu panel's coin label and notice panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class TurntablePanel : MonoBehaviour
{
    private Transform turntablePointer;

    private Button turntableButton;

    /// <summary>
    /// IsEnd is true while idle, IsPress marks a paid spin in progress, and IsStart marks the
    /// speed-up phase. A spin sets IsStart true, the coroutine turns it false, and the stop sets
    /// IsEnd true.
    /// </summary>
    private bool IsPress;
    private bool IsStart;
    private bool IsEnd = true;

    /// <summary>
    /// zRot is the per-frame rotation in degrees; angleZ is the pointer's resting z angle, read
    /// once when a spin stops.
    /// </summary>
    private float angleZ;
    private float zRot;

    private Transform TurntableNotice;
    private Text GetPrizeText;

    private Transform mark;

    private MenuPanel menuPanel;
    private Text totalCoinsText;
    private Transform NoticePanel;
    // Use this for initialization
    void Start()
    {
        // GameObject.Find only sees active objects, so the Menu object must be active when this
        // Start runs.
        menuPanel = GameObject.Find("Menu").transform.FindChild("MenuPanel").GetComponent<MenuPanel>();
        totalCoinsText = menuPanel.TotalCoinsText;
        NoticePanel = menuPanel.NoticePanel;

        TurntableNotice = transform.FindChild("TurntableNotice");
        TurntableNotice.FindChild("CloseGifts").GetComponent<Button>().onClick.AddListener(CloseTurnNotice);
        GetPrizeText = TurntableNotice.FindChild("GiftsText").GetComponent<Text>();

        turntablePointer = transform.FindChild("pointer");
        turntableButton = turntablePointer.GetComponent<Button>();
        turntableButton.onClick.AddListener(OnStartClick);

        transform.FindChild("TurntableShare").GetComponent<Button>().onClick.AddListener(TurntableShareClick);
        transform.FindChild("TurntableRate").GetComponent<Button>().onClick.AddListener(TurntableRateClick);
        mark = transform.FindChild("Mark");
    }

    void TurntableRateClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        ManagerAds.Instance.Rate();
    }
    void TurntableShareClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        ManagerAds.Instance.Share();
    }
    void CloseTurnNotice()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        TurntableNotice.gameObject.SetActive(false);
    }

    void OnStartClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        // Coins are checked before the spin state, so a player short of 500 sees the notice even
        // during a spin.
        if (DataManager._instance.TotalCoins >= 500)
        {
            // Ignores clicks while a spin is running, so coins are taken only once per spin.
            if (IsEnd && !IsPress)
            {
                mark.gameObject.SetActive(true);

                DataManager._instance.TotalCoins -= 500;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                IsPress = true;
                IsStart = true;
                IsEnd = false;
                StartCoroutine(PointerRotation());
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    IEnumerator PointerRotation()
    {
        // The int overload of Random.Range excludes its maximum, so acceleration lasts 5, 6 or 7
        // seconds.
        yield return new WaitForSeconds(Random.Range(5, 8));
        IsStart = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Idle frames stop here, which also means the prize block below runs only in the single
        // frame where the stop sets IsEnd.
        if (IsEnd)
            return;
        if (IsPress)
        {
            if (IsStart)
            {
                // Each frame moves zRot a fraction 0.5 * deltaTime of the way toward 20. At 60 fps
                // that fraction is about 0.83 %, so the first frame turns about 0.17 degrees,
                // clockwise because the angle is negated.
                zRot = Mathf.Lerp(zRot, 20, 0.5f * Time.deltaTime);
                turntablePointer.Rotate(new Vector3(0, 0, -zRot));
            }
            else
            {
                zRot = Mathf.Lerp(zRot, 0, .5f * Time.deltaTime);
                // Once the step falls below 0.1 degrees the spin is finished: the flags return to
                // idle and the final angle is captured for the prize lookup.
                if (zRot < 0.1f)
                {
                    zRot = 0;
                    IsEnd = true;
                    IsPress = false;
                    angleZ = turntablePointer.localEulerAngles.z;
                    mark.gameObject.SetActive(false);
                }
                turntablePointer.Rotate(new Vector3(0, 0, -zRot));
            }
        }

        if (!IsPress && IsEnd)
        {
            TurntableNotice.gameObject.SetActive(true);
            // localEulerAngles.z lies in [0, 360), so the sector around zero wraps and is tested
            // at both ends. The other sectors are checked in ascending order; e.g. an angle of 120
            // fails every earlier bound and gives 500 coins.
            if (angleZ < 10 || angleZ >= 350)
            {
                DataManager._instance.GrenadeCount += 1;
                GetPrizeText.text = "Get 1 Grenade";
            }

            else if (angleZ < 35.5f)
            {
                DataManager._instance.TotalCoins += 100;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 100 Coins";
            }
            else if (angleZ < 55.5f)
            {
                DataManager._instance.MedicineCount += 1;
                GetPrizeText.text = "Get 1 Medicine";
            }
            else if (angleZ < 81)
            {
                DataManager._instance.TotalCoins += 200;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 200 Coins";
            }
            else if (angleZ < 100.7f)
            {
                DataManager._instance.GrenadeCount += 2;
                GetPrizeText.text = "Get 2 Grenades";
            }
            else if (angleZ < 126)
            {
                DataManager._instance.TotalCoins += 500;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 500 Coins";
            }
            else if (angleZ < 145.5f)
            {
                DataManager._instance.MedicineCount += 2;
                GetPrizeText.text = "Get 2 Medicines";
            }
            else if (angleZ < 170.5f)
            {
                DataManager._instance.TotalCoins += 1000;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 1000 Coins";
            }
            else if (angleZ < 190f)
            {
                DataManager._instance.GrenadeCount += 5;
                GetPrizeText.text = "Get 5 Grenades";
            }
            else if (angleZ < 215f)
            {
                DataManager._instance.TotalCoins += 2000;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 2000 Coins";
            }
            else if (angleZ < 234.5f)
            {
                DataManager._instance.MedicineCount += 5;
                GetPrizeText.text = "Get 5 Medicines";
            }
            else if (angleZ < 259.5f)
            {
                DataManager._instance.TotalCoins += 5000;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 5000 Coins";
            }
            else if (angleZ < 279.2f)
            {
                DataManager._instance.GrenadeCount += 10;
                GetPrizeText.text = "Get 10 Grenades";
            }
            else if (angleZ < 304.2f)
            {
                DataManager._instance.TotalCoins += 10000;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 10000 Coins";
            }
            else if (angleZ < 324.5f)
            {
                DataManager._instance.MedicineCount += 10;
                GetPrizeText.text = "Get 10 Medicines";
            }
            else if (angleZ < 350)
            {
                DataManager._instance.TotalCoins += 50;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                GetPrizeText.text = "Get 50 Coins";
            }
        }
    }
}
