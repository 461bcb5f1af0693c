/*
 * Drives the weapon upgrade screen. Each button spends a fixed number of coins to move one stat of
 * the current WeaponItem by one step. It saves that stat under the weapon's object name through
 * DataManager, redraws six fill bars, and then stores the reduced coin total. The weapon, the coin
 * label and the shortage notice are taken from WeaponPanel in Start, and WeaponPanel calls
 * UpdateWeaponData on opening this panel, which also replaces the current weapon. Bars for Damge,
 * Range, Msize and Recoil grow as the stat rises, while the Frate and Reload bars grow as those
 * stats fall toward zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    private Image DamgeImage;
    private Image RangeImage;
    private Image ReloadImage;
    private Image FrateImage;
    private Image MsizeImage;
    private Image RecoilImage;

    /// <summary>
    /// MaxDamge, MaxRange, MaxMsize and MaxRecoil both stop their upgrades and divide their bar
    /// fills, while MaxReload and MaxFrate appear only in the fill formulas. They are public, so
    /// values set in the Inspector replace these defaults.
    /// </summary>
    public int MaxDamge = 550;
    public float MaxRange = 1050;
    public float MaxReload = 3;
    public float MaxFrate = 2;
    public int MaxMsize = 50;
    public float MaxRecoil = 30;

    /// <summary>
    /// Weapon being upgraded: set in Start from WeaponPanel.CurrentItem and replaced by every
    /// UpdateWeaponData call.
    /// </summary>
    private WeaponItem currentWeaponItem;
    private WeaponPanel weaponPanel;

    /// <summary>
    /// NoticePanel is shown when coins run short, and UpgradeNotice is shown when a stat has
    /// already reached its limit.
    /// </summary>
    private Transform NoticePanel;
    private Text totalCoinsText;
    private Transform UpgradeNotice;

    void Awake()
    {
        // The bars are looked up in Awake because WeaponPanel activates this panel and calls
        // UpdateWeaponData right away, before this panel's Start has run.
        DamgeImage = transform.FindChild("Damge/DamgeImage/Image").GetComponent<Image>();
        RangeImage = transform.FindChild("Range/RangeImage/Image").GetComponent<Image>();
        ReloadImage = transform.FindChild("Reload/ReloadImage/Image").GetComponent<Image>();
        FrateImage = transform.FindChild("Frate/FrateImage/Image").GetComponent<Image>();
        MsizeImage = transform.FindChild("Msize/MsizeImage/Image").GetComponent<Image>();
        RecoilImage = transform.FindChild("Recoil/RecoilImage/Image").GetComponent<Image>();
    }

	void Start()
	{
        UpgradeNotice = transform.FindChild("UpgradeNotice");

        // GameObject.Find matches only active objects, so the Weapon object must be active when
        // this Start runs.
        weaponPanel = GameObject.Find("Weapon").transform.FindChild("WeaponPanel").GetComponent<WeaponPanel>();
        currentWeaponItem = weaponPanel.CurrentItem;
        NoticePanel = weaponPanel.NoticePanel;
        totalCoinsText = weaponPanel.TotalCoinsText;

        // Listeners are added in Start, which runs once, so reopening the panel does not attach
        // duplicate handlers.
        transform.FindChild("CloseBt").GetComponent<Button>().onClick.AddListener(OnCloseClick);
        transform.FindChild("Damge/UpDamge").GetComponent<Button>().onClick.AddListener(UpgradeDamge);
        transform.FindChild("Frate/UpFrate").GetComponent<Button>().onClick.AddListener(UpgradeFrate);
        transform.FindChild("Msize/UpMsize").GetComponent<Button>().onClick.AddListener(UpgradeMsize);
        transform.FindChild("Range/UpRange").GetComponent<Button>().onClick.AddListener(UpgradeRange);
        transform.FindChild("Recoil/UpRecoil").GetComponent<Button>().onClick.AddListener(UpgradeRecoil);
        transform.FindChild("Reload/UpReload").GetComponent<Button>().onClick.AddListener(UpgradeReload);
        transform.FindChild("UpgradeNotice/UpgradeNoticeBt").GetComponent<Button>().onClick.AddListener(CloseUpgradeNotice);
	}

    void CloseUpgradeNotice()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        UpgradeNotice.gameObject.SetActive(false);
    }

    /// <summary>
    /// Costs 1100 coins and lowers Reload by 0.2, not below 0, while it is above 0. With MaxReload 3,
    /// a step from 3 to 2.8 fills the bar to about 0.067.
    /// </summary>
    private void UpgradeReload()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        int totalCoins = DataManager._instance.TotalCoins;
        // Coins are checked before the limit, so a player who is both short of coins and at the
        // limit sees the coin notice rather than UpgradeNotice; every upgrade method keeps this
        // order.
        if (totalCoins >= 1100)
        {
            if (currentWeaponItem.Reload > 0)
            {
                totalCoins -= 1100;
                totalCoinsText.text = totalCoins.ToString();
                currentWeaponItem.Reload = Mathf.Max(currentWeaponItem.Reload - 0.2f, 0);
                DataManager._instance.SetWeaponReload(currentWeaponItem.gameObject.name, currentWeaponItem.Reload);
                UpdateWeaponData(currentWeaponItem);
                DataManager._instance.TotalCoins = totalCoins;
            }
            else
            {
                UpgradeNotice.gameObject.SetActive(true);
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 1200 coins and adds 5 Recoil while it is below MaxRecoil. The cap is checked before
    /// adding, so a Recoil of 27 becomes 32 and passes the default cap of 30.
    /// </summary>
    private void UpgradeRecoil()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        int totalCoins = DataManager._instance.TotalCoins;
        if (totalCoins >= 1200)
        {
            if (currentWeaponItem.Recoil < MaxRecoil)
            {
                totalCoins -= 1200;
                totalCoinsText.text = totalCoins.ToString();
                currentWeaponItem.Recoil += 5;
                DataManager._instance.SetWeaponRecoil(currentWeaponItem.gameObject.name, currentWeaponItem.Recoil);
                UpdateWeaponData(currentWeaponItem);
                DataManager._instance.TotalCoins = totalCoins;
            }
            else
            {
                UpgradeNotice.gameObject.SetActive(true);
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 1400 coins and adds 20 Range while it is below MaxRange. With the default cap of 1050,
    /// a Range of 1040 becomes 1060, and further clicks show UpgradeNotice.
    /// </summary>
    private void UpgradeRange()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        int totalCoins = DataManager._instance.TotalCoins;
        if (totalCoins >= 1400)
        {
            if (currentWeaponItem.Range < MaxRange)
            {
                totalCoins -= 1400;
                totalCoinsText.text = totalCoins.ToString();
                currentWeaponItem.Range += 20;
                DataManager._instance.SetWeaponRange(currentWeaponItem.gameObject.name, currentWeaponItem.Range);
                UpdateWeaponData(currentWeaponItem);
                DataManager._instance.TotalCoins = totalCoins;
            }
            else
            {
                UpgradeNotice.gameObject.SetActive(true);
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 1500 coins and adds 2 to Msize while it is below MaxMsize, so with the default cap of
    /// 50 an odd start such as 49 ends at 51.
    /// </summary>
    private void UpgradeMsize()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        int totalCoins = DataManager._instance.TotalCoins;
        if (totalCoins >= 1500)
        {
            if (currentWeaponItem.Msize < MaxMsize)
            {
                totalCoins -= 1500;
                totalCoinsText.text = totalCoins.ToString();
                currentWeaponItem.Msize += 2;
                DataManager._instance.SetWeaponMsize(currentWeaponItem.gameObject.name, currentWeaponItem.Msize);
                UpdateWeaponData(currentWeaponItem);
                DataManager._instance.TotalCoins = totalCoins;
            }
            else
            {
                UpgradeNotice.gameObject.SetActive(true);
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 1700 coins and lowers Frate by 0.2, not below 0, while it is above 0. A lower Frate
    /// fills more of the bar.
    /// </summary>
    private void UpgradeFrate()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        int totalCoins = DataManager._instance.TotalCoins;
        if (totalCoins >= 1700)
        {
            if (currentWeaponItem.Frate > 0)
            {
                totalCoins -= 1700;
                totalCoinsText.text = totalCoins.ToString();
                // Mathf.Max floors the value at 0: a Frate of 0.1 becomes 0, and the next click
                // fails the > 0 check and shows UpgradeNotice.
                currentWeaponItem.Frate = Mathf.Max(currentWeaponItem.Frate - 0.2f, 0);
                DataManager._instance.SetWeaponFrate(currentWeaponItem.gameObject.name, currentWeaponItem.Frate);
                UpdateWeaponData(currentWeaponItem);
                DataManager._instance.TotalCoins = totalCoins;
            }
            else
            {
                UpgradeNotice.gameObject.SetActive(true);
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Costs 2000 coins and adds 20 Damge while it is below MaxDamge. From 540 it goes to 560, and
    /// its bar computes 560 / 550, which Image.fillAmount clamps to full.
    /// </summary>
    private void UpgradeDamge()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        int totalCoins = DataManager._instance.TotalCoins;
        if (totalCoins >= 2000)
        {
            if (currentWeaponItem.Damge < MaxDamge)
            {
                totalCoins -= 2000;
                totalCoinsText.text = totalCoins.ToString();
                currentWeaponItem.Damge += 20;
                DataManager._instance.SetWeaponDamge(currentWeaponItem.gameObject.name, currentWeaponItem.Damge);
                UpdateWeaponData(currentWeaponItem);
                DataManager._instance.TotalCoins = totalCoins;
            }
            else
            {
                UpgradeNotice.gameObject.SetActive(true);
            }
        }
        else
        {
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closing brings back the current weapon's model under WeaponManager, which
    /// WeaponPanel.OnUpgradeClick hid, but only while the weapon list is still active.
    /// </summary>
    private void OnCloseClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        this.gameObject.SetActive(false);
        if (weaponPanel.gameObject.activeSelf)
        {
            weaponPanel.Weapons.GetChild(weaponPanel.CurrentItem.Index).gameObject.SetActive(true);
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// Fills each bar as stat over cap, inverting Frate and Reload so that a lower value fills
    /// more: with MaxFrate 2, a Frate of 0.6 gives (2 - 0.6) / 2 = 0.7. The int stats are cast to
    /// float first, so 275 / 550 gives 0.5 rather than integer 0.
    /// </summary>
    public void UpdateWeaponData(WeaponItem item)
    {
        currentWeaponItem = item;
        DamgeImage.fillAmount = (float)item.Damge / MaxDamge;
        RangeImage.fillAmount = item.Range / MaxRange;
        FrateImage.fillAmount = (MaxFrate - item.Frate) / MaxFrate;
        MsizeImage.fillAmount = (float)item.Msize / MaxMsize;
        ReloadImage.fillAmount = (MaxReload - item.Reload) / MaxReload;
        RecoilImage.fillAmount = item.Recoil / MaxRecoil ;
    }
}
