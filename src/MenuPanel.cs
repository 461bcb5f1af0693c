/*
 * Drives the main menu: it finds the game's other menu panels by name, hooks its buttons to
 * handlers, and keeps the coin display in step with DataManager._instance.TotalCoins. Start must
 * run before any handler, because every handler uses the panel references and _weaponPanel it
 * fills in. Each navigation handler plays the same click sound, turns the chosen panel on and the
 * rest off, then shows or hides the weapon view. The free-coins button grants coins through a
 * rewarded video, and Update enables it only while ManagerAds reports that a video can be shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    private WeaponPanel _weaponPanel;
    private Button freeBt;
    private Transform LevelPanel;
    private Transform MainPanel;
    [HideInInspector] public Transform MapPanel;
    [HideInInspector] public Transform NoticePanel;
    [HideInInspector] public Transform ShopPanel;
    private Transform SignPanel;
    [HideInInspector] public Text TotalCoinsText;
    private Transform TurntablePanel;
    [HideInInspector] public Transform UpgradePanel;
    private Transform WeaponPanel;

    /// <summary>
    /// Runs on every enable, including the first, which happens before Start. The label is
    /// therefore looked up directly, because TotalCoinsText is not yet assigned at that point.
    /// </summary>
    private void OnEnable()
    {
        transform.FindChild("coins/Text").GetComponent<Text>().text = DataManager._instance.TotalCoins.ToString();
    }

    private void Start()
    {
        // GameObject.Find only returns active objects, so each named root (Notice, Level, Main and
        // so on) must be active when Start runs. The panels are children under those roots and may
        // be inactive.
        NoticePanel = GameObject.Find("Notice").transform.FindChild("NoticePanel");
        LevelPanel = GameObject.Find("Level").transform.FindChild("LevelPanel");
        MainPanel = GameObject.Find("Main").transform.FindChild("MainPanel");
        MapPanel = GameObject.Find("Map").transform.FindChild("MapPanel");
        TurntablePanel = GameObject.Find("Turntable").transform.FindChild("TurntablePanel");
        WeaponPanel = GameObject.Find("Weapon").transform.FindChild("WeaponPanel");
        ShopPanel = GameObject.Find("Shopping").transform.FindChild("ShopPanel");
        SignPanel = GameObject.Find("Sign").transform.FindChild("SignPanel");
        UpgradePanel = GameObject.Find("Upgrade").transform.FindChild("UpgradePanel");
        // Kept as a field so the reward callback and other scripts can update the coin label
        // without looking it up again.
        TotalCoinsText = transform.FindChild("coins/Text").GetComponent<Text>();
        freeBt = transform.FindChild("free").GetComponent<Button>();

        transform.FindChild("backBt").GetComponent<Button>().onClick.AddListener(OnBackClick);
        transform.FindChild("signBt").GetComponent<Button>().onClick.AddListener(OnSignClick);
        transform.FindChild("mapBt").GetComponent<Button>().onClick.AddListener(OnMapClick);
        transform.FindChild("shopBt").GetComponent<Button>().onClick.AddListener(OnShopClick);
        transform.FindChild("TurntableBt").GetComponent<Button>().onClick.AddListener(OnTurntableClick);
        transform.FindChild("weaponBt").GetComponent<Button>().onClick.AddListener(OnWeaponClick);
        freeBt.onClick.AddListener(OnFreeClick);

        // The field WeaponPanel is a Transform. This line fetches the WeaponPanel script on it,
        // which is used for ShowWeapon and HideWeapon.
        _weaponPanel = WeaponPanel.GetComponent<WeaponPanel>();
    }

    private void OnFreeClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        // The lambda runs only when ManagerAds reports a rewarded video. It adds 1000 to the saved
        // total, so 250 becomes 1250, and refreshes the label in the same step.
        ManagerAds.Instance.ShowRewardBasedVideo(() =>
        {
            DataManager._instance.TotalCoins += 1000;
            TotalCoinsText.text = DataManager._instance.TotalCoins.ToString();
        });
    }

    /// <summary>
    /// The pattern every navigation handler follows: activate exactly one target panel and
    /// deactivate the other seven, so at most one of them stays visible.
    /// </summary>
    private void OnWeaponClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        MapPanel.gameObject.SetActive(false);
        WeaponPanel.gameObject.SetActive(true);
        LevelPanel.gameObject.SetActive(false);
        ShopPanel.gameObject.SetActive(false);
        SignPanel.gameObject.SetActive(false);
        TurntablePanel.gameObject.SetActive(false);
        NoticePanel.gameObject.SetActive(false);
        UpgradePanel.gameObject.SetActive(false);
        _weaponPanel.ShowWeapon(0);
    }

    private void OnTurntableClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ShopPanel.gameObject.SetActive(false);
        MapPanel.gameObject.SetActive(false);
        WeaponPanel.gameObject.SetActive(false);
        LevelPanel.gameObject.SetActive(false);
        SignPanel.gameObject.SetActive(false);
        // Switching the panel off before turning it on makes an already open turntable panel go
        // through its disable and enable callbacks again.
        TurntablePanel.gameObject.SetActive(false);
        TurntablePanel.gameObject.SetActive(true);
        NoticePanel.gameObject.SetActive(false);
        UpgradePanel.gameObject.SetActive(false);
        _weaponPanel.HideWeapon();
    }

    private void OnShopClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ShopPanel.gameObject.SetActive(true);
        MapPanel.gameObject.SetActive(false);
        WeaponPanel.gameObject.SetActive(false);
        LevelPanel.gameObject.SetActive(false);
        SignPanel.gameObject.SetActive(false);
        TurntablePanel.gameObject.SetActive(false);
        NoticePanel.gameObject.SetActive(false);
        UpgradePanel.gameObject.SetActive(false);
        _weaponPanel.HideWeapon();
    }

    private void OnMapClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        WeaponPanel.gameObject.SetActive(false);
        MapPanel.gameObject.SetActive(true);
        LevelPanel.gameObject.SetActive(false);
        ShopPanel.gameObject.SetActive(false);
        SignPanel.gameObject.SetActive(false);
        TurntablePanel.gameObject.SetActive(false);
        NoticePanel.gameObject.SetActive(false);
        UpgradePanel.gameObject.SetActive(false);
        _weaponPanel.HideWeapon();
    }

    private void OnSignClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ShopPanel.gameObject.SetActive(false);
        MapPanel.gameObject.SetActive(false);
        WeaponPanel.gameObject.SetActive(false);
        LevelPanel.gameObject.SetActive(false);
        SignPanel.gameObject.SetActive(true);
        TurntablePanel.gameObject.SetActive(false);
        NoticePanel.gameObject.SetActive(false);
        UpgradePanel.gameObject.SetActive(false);
        _weaponPanel.HideWeapon();
    }

    private void OnBackClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        MainPanel.gameObject.SetActive(true);
        // Deactivating this menu does not stop the method, so the remaining panels are still
        // closed. This returns the scene to the main panel alone.
        gameObject.SetActive(false);
        MapPanel.gameObject.SetActive(false);
        WeaponPanel.gameObject.SetActive(false);
        LevelPanel.gameObject.SetActive(false);
        ShopPanel.gameObject.SetActive(false);
        SignPanel.gameObject.SetActive(false);
        TurntablePanel.gameObject.SetActive(false);
        NoticePanel.gameObject.SetActive(false);
        UpgradePanel.gameObject.SetActive(false);
        _weaponPanel.HideWeapon();
    }

    private void Update()
    {
        // Polled every frame, so the button follows ad availability as it changes, not just the
        // state when the menu opened.
        if (ManagerAds.Instance.CanShowRewardBasedVideo())
            freeBt.interactable = true;
        else
            freeBt.interactable = false;
    }
}
