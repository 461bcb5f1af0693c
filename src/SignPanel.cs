/*
 * Runs a seven-day sign-in panel whose progress lives in DataManager: the next day index, each
 * day's stamp image, button and countdown-text flags, and the last claim time as a string. Each
 * time the panel is enabled, Init rebuilds the stamps and buttons from those flags and, if the
 * countdown is showing, starts UpdateTime. A click on any sign button grants the reward for the
 * stored day index, stamps and disables that day, saves the claim time and starts the countdown.
 * When 24 hours have passed, UpdateTime hides the countdown and enables the next day's button.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class SignPanel : MonoBehaviour
{
    private Text timeText;
    public Image[] SignImages;
    /// <summary>
    /// Index of the next day to claim. It starts at 0, and after the seventh claim it equals the
    /// number of days.
    /// </summary>
    private int SignNum = 0;
    private UnityEngine.UI.Button[] SignBts;
    private Text getGiftsText;
    private Transform GiftsPanel;

    private DateTime lastSign;
    private Text totalCoinsText;

    void Awake()
    {
        // Awake runs before OnEnable, so these lookups are done before Init first reads them.
        timeText = transform.FindChild("WaittingText").GetComponent<Text>();
        SignBts = transform.FindChild("SignControl").GetComponentsInChildren<Button>();
    } 

    void OnEnable()
    {
        Init();
    }

    void Start()
    {
        // Listeners are added once here rather than in OnEnable, so showing the panel again does
        // not add them twice.
        transform.FindChild("SignShare").GetComponent<Button>().onClick.AddListener(SignShareClick);

        transform.FindChild("SignRate").GetComponent<Button>().onClick.AddListener(SignRateClick);
        GiftsPanel = transform.FindChild("GiftsPanel");
        getGiftsText = GiftsPanel.FindChild("GiftsText").GetComponent<Text>();
        GiftsPanel.FindChild("CloseGifts").GetComponent<Button>().onClick.AddListener(CloseGiftNotice);

        totalCoinsText = GameObject.Find("Menu").transform.FindChild("MenuPanel/coins/Text").GetComponent<Text>();
        for (int i = 0; i < SignBts.Length; i++)
        {
            SignBts[i].onClick.AddListener(OnSignClick);
        }
    }

    private void SignRateClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Rate();
    }

    private void SignShareClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Share();
    }

    private void CloseGiftNotice()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        GiftsPanel.gameObject.SetActive(false);
    }

    private void Init()
    {
        SignNum = DataManager._instance.SignNum;
        for (int i = 0; i < SignImages.Length; i++)
        {
            SignImages[i].gameObject.SetActive(DataManager._instance.GetSignImageState(i));
        }
        timeText.gameObject.SetActive(DataManager._instance.GetSignTextState());
        if (timeText.gameObject.activeSelf)
        {
            StartCoroutine(UpdateTime());
        } 

        for (int i = 0; i < SignBts.Length; i++)
        {
            // Until day 0 is stamped, its button keeps whatever enabled state it was given in the
            // scene instead of the saved flag.
            if (i==0 && !SignImages[0].gameObject.activeSelf)
            {
                continue;
            } 
            SignBts[i].enabled = DataManager._instance.GetSignBtState(i);
        }
    }

    private void OnSignClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        GiftsPanel.gameObject.SetActive(true);
        // The reward depends only on the stored day index, not on which button was clicked; the
        // order of cases gives the seven-day reward table.
        switch (SignNum)
        {
            case 0:
                DataManager._instance.TotalCoins += 1000;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                getGiftsText.text = "Get 1000 Coins";
                break;
            case 1:
                DataManager._instance.MedicineCount += 5;
                getGiftsText.text = "Get 5 Medicines";
                break;
            case 2:
                DataManager._instance.TotalCoins += 2000;
                totalCoinsText.text = DataManager._instance.TotalCoins.ToString();
                getGiftsText.text = "Get 2000 Coins";
                break;
            case 3:
                DataManager._instance.GrenadeCount += 5;
                getGiftsText.text = "Get 5 Grenades";
                break;
            case 4:
                DataManager._instance.SetWeaponLockState("Shotgun", false);
                getGiftsText.text = "Get Shotgun ";
                break;
            case 5:
                DataManager._instance.SetWeaponLockState("M4", false);
                getGiftsText.text = "Get M4 ";
                break; 
            case 6:
                DataManager._instance.SetWeaponLockState("Sniper",false);
                getGiftsText.text = "Get Sniper";
                break;
        }
        // The button and image for the claimed day are switched off in the scene and their flags
        // saved, so Init restores the same view later.
        SignBts[SignNum].enabled = false;
        DataManager._instance.SetSignBtState(SignNum,false);

        SignImages[SignNum].gameObject.SetActive(true);
        DataManager._instance.SetSignImageState(SignNum, true);

        timeText.gameObject.SetActive(true);
        DataManager._instance.SetSignTextState(true);

        SignNum++;
        DataManager._instance.SignNum = SignNum;

        lastSign = DateTime.Now;
        // The claim time is saved as text and parsed back by UpdateTime.
        DataManager._instance.SaveTime = lastSign.ToString();

        StartCoroutine(UpdateTime());

    }

    void Update()
    {
    }

    private IEnumerator UpdateTime()
    {
        while (true)
        {
            // The remaining time is 24 hours minus the whole seconds since the claim. For example,
            // 3600 seconds elapsed gives 23:00:00, and after 24 hours the value is zero or
            // negative.
            TimeSpan time = new TimeSpan(24, 0, -(int)(DateTime.Now - DateTime.Parse(DataManager._instance.SaveTime)).TotalSeconds);
            if (time.TotalSeconds < 1)
            {
                timeText.gameObject.SetActive(false);
                DataManager._instance.SetSignTextState(false);
                
                 // The index is read again from DataManager because this can run from Init, after
                 // a restart, when the field may not have been set by a click.
                 SignNum = DataManager._instance.SignNum;
                // After the last day's claim SignNum equals the button count, and no day is left.
                if (SignNum >= SignBts.Length)
                {
                    yield break;
                }
                SignBts[SignNum].enabled = true;
                DataManager._instance.SetSignBtState(SignNum,true);

                yield break;
            }
            // Remaining time is under 24 hours here, so Hours needs no day part.
            timeText.text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
            yield return new WaitForSeconds(1f);
        }
    }




}
