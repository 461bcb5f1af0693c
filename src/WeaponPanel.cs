using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop list. It holds CurrentItem, which WeaponItem sets and UpgradePanel reads.
/// </summary>
public class WeaponPanel : MonoBehaviour
{
    [HideInInspector]
    public Transform Weapons;

    private Text weaponPrice;
    [HideInInspector]
    public Text TotalCoinsText;

    [HideInInspector]
    public WeaponItem CurrentItem;

    private Button UpgradeBt;
    private Button EquipedBt;
    private Button buyBt;

    private MenuPanel menuPanel;

    private WeaponItem[] weaponItems;

    private UpgradePanel upgradePanel;
    private Transform UpgradePanel;

    [HideInInspector]
    public Transform NoticePanel;

    void Awake()
    {
        Weapons = GameObject.Find("WeaponManager").transform;
        weaponPrice = transform.FindChild("WeaponPrice").GetComponent<Text>();
        // ShowWeapon uses one index for both weaponItems and Weapons' children, so both orders
        // must match each item's Index.
        weaponItems = transform.GetComponentsInChildren<WeaponItem>();
    }

    void OnEnable()
    {
        // Every opening shows the first model and makes it current. OnEnable runs before Start,
        // so the buttons are set only once Start has found them.
        CurrentItem = weaponItems[0];
        ShowWeapon(0);
        if (buyBt)
        {
            BtState();
        }
    }

	// Use this for initialization
	void Start ()
	{
	    menuPanel = GameObject.Find("Menu").transform.FindChild("MenuPanel").GetComponent<MenuPanel>();
        TotalCoinsText = menuPanel.TotalCoinsText;
	    UpgradePanel = menuPanel.UpgradePanel;
	    NoticePanel = menuPanel.NoticePanel;

	    EquipedBt = transform.FindChild("Equiped").GetComponent<Button>();
	    EquipedBt.onClick.AddListener(OnEquipedClick);
	    buyBt = transform.FindChild("Buy").GetComponent<Button>();
	    buyBt.onClick.AddListener(OnBuyClick);
	    UpgradeBt = transform.FindChild("UpgradeBt").GetComponent<Button>();
	    UpgradeBt.onClick.AddListener(OnUpgradeClick);
	    upgradePanel = UpgradePanel.GetComponent<UpgradePanel>();
	    // Starts on the first item, matching ShowWeapon(0) in OnEnable.
	    CurrentItem = weaponItems[0];
	}


    /// <summary>
    /// Only one weapon per WeaponType stays equipped. All of that type, the current one included,
    /// are cleared before the current one is set.
    /// </summary>
    void OnEquipedClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        for (int i = 0; i < weaponItems.Length; i++)
        {
            if (weaponItems[i].WeaponType == CurrentItem.WeaponType)
            {
                weaponItems[i].equipedImage.gameObject.SetActive(false);
                DataManager._instance.SetWeaponEquipedState(weaponItems[i].gameObject.name, false);
            }
        }
        CurrentItem.equipedImage.gameObject.SetActive(true);
        DataManager._instance.SetWeaponEquipedState(CurrentItem.gameObject.name, true);
    }

    void OnUpgradeClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        HideWeapon();
        UpgradePanel.gameObject.SetActive(true);

        upgradePanel.UpdateWeaponData(CurrentItem);

    }

    /// <summary>
    /// On success the price is deducted and the weapon unlocked. Otherwise the current model is
    /// hidden while the notice panel is shown.
    /// </summary>
    void OnBuyClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        if (DataManager._instance.TotalCoins >= CurrentItem.Price)
        {
            DataManager._instance.TotalCoins -= CurrentItem.Price;
            TotalCoinsText.text = DataManager._instance.TotalCoins.ToString();
            DataManager._instance.SetWeaponLockState(CurrentItem.gameObject.name,false);
            BtState();
        }
        else
        {
            Weapons.GetChild(CurrentItem.Index).gameObject.SetActive(false);
            NoticePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A locked weapon shows only Buy. An unlocked one shows Upgrade and Equip.
    /// </summary>
    public void BtState()
    {
        if (DataManager._instance.GetWeaponLockState(CurrentItem.gameObject.name))
        {
            buyBt.gameObject.SetActive(true);
            UpgradeBt.gameObject.SetActive(false);
            EquipedBt.gameObject.SetActive(false);
        }
        else
        {
            buyBt.gameObject.SetActive(false);
            UpgradeBt.gameObject.SetActive(true);
            EquipedBt.gameObject.SetActive(true);
        }
    }
	// Update is called once per frame
	void Update ()
	{
#if UNITY_EDITOR
	    // A developer's key that wipes all progress, kept out of the player's build.
	    if (Input.GetKeyDown(KeyCode.C))
	    {
	        PlayerPrefs.DeleteAll();
	        Debug.LogError("数据已清除");
	    }
#endif
	}


    public void HideWeapon()
    {
        // Unity's bool conversion is false for a destroyed Transform as well as null.
        if (Weapons)
        {
            for (int i = 0; i < Weapons.childCount; i++)
            {
                Weapons.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void ShowWeapon(int index)
    {
        for (int i = 0; i < Weapons.childCount; i++)
        {
            if (i == index)
            {
                Weapons.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                Weapons.GetChild(i).gameObject.SetActive(false);
            }
        }
        weaponPrice.text = weaponItems[index].Price.ToString();
    }
}
