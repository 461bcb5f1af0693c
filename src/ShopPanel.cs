/*
 * Shop screen where the player picks grenade, medicine and bullet quantities, sees a running total
 * and pays with coins held in DataManager. Awake caches the owned-count labels, and OnEnable
 * refreshes them each time the panel is activated. Start finds the other labels and wires each
 * button. Every plus or minus handler recomputes the total from all three amounts, and OnBuyClick
 * spends that total and adds the amounts to the stored counts.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
    private Text HaveGrenText;
    private Text HaveMediText;
    private Text HaveBulletText;

    private Text GrenadeText;
    private Text MedicineText;
    private Text BulletText;
    private Text totalPriceText;

    /// <summary>
    /// Unit prices in coins, used by every handler when it rebuilds TotalPrice.
    /// </summary>
    private readonly int GrenadePrice = 500;
    private readonly int MedicinePrice = 1000;
    private readonly int BulletPrice = 5;

    /// <summary>
    /// Quantities chosen in this panel but not yet owned; they move into DataManager only inside
    /// OnBuyClick.
    /// </summary>
    private int GrenadeAmount;
    private int MedicineAmount;
    private int BulletAmount;
    private int TotalPrice;

    public MenuPanel menuPanel;
    private Transform noticePanel;

    public PlayerWeapons PlayerWeapons;
    /// <summary>
    /// Awake runs before OnEnable, so these labels already exist when OnEnable first writes to
    /// them.
    /// </summary>
    private void Awake()
    {
        HaveGrenText = transform.FindChild("Grenade/GImage/HaveGren").GetComponent<Text>();
        HaveMediText = transform.FindChild("Medicine/MImage/HaveMedi").GetComponent<Text>();
        HaveBulletText = transform.FindChild("Bullet/BImage/HaveBullet").GetComponent<Text>();
    }

    /// <summary>
    /// Refreshes the owned counts on every activation, because DataManager may have changed while
    /// the panel was hidden (the prize wheel also adds grenades and medicine).
    /// </summary>
    private void OnEnable()
    {
        HaveGrenText.text = DataManager._instance.GrenadeCount.ToString();
        HaveMediText.text = DataManager._instance.MedicineCount.ToString();
        HaveBulletText.text = DataManager._instance.BulletCount.ToString();
    }
    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so a Notice object must be active when
        // Start runs; its NoticePanel child is shown when coins fall short.
        noticePanel = GameObject.Find("Notice").transform.FindChild("NoticePanel");

        MedicineText = transform.FindChild("Medicine/Mtext").GetComponent<Text>();
        GrenadeText = transform.FindChild("Grenade/Gtext").GetComponent<Text>();
        BulletText = transform.FindChild("Bullet/Btext").GetComponent<Text>();

        totalPriceText = transform.FindChild("TotalPrice/PriceText").GetComponent<Text>();

        transform.FindChild("Grenade/AddG").GetComponent<Button>().onClick.AddListener(AddGrenade);
        transform.FindChild("Grenade/MinusG").GetComponent<Button>().onClick.AddListener(MinusGrenade);
        transform.FindChild("Medicine/MinusM").GetComponent<Button>().onClick.AddListener(MinusMedicine);
        transform.FindChild("Medicine/AddM").GetComponent<Button>().onClick.AddListener(AddMedicine);
        transform.FindChild("Bullet/MinusB").GetComponent<Button>().onClick.AddListener(MinusBullet);
        transform.FindChild("Bullet/AddB").GetComponent<Button>().onClick.AddListener(AddBullet);

        transform.FindChild("ShopBuy").GetComponent<Button>().onClick.AddListener(OnBuyClick);
        transform.FindChild("CloseClick").GetComponent<Button>().onClick.AddListener(OnCloseClick);
    }

    void OnCloseClick()
    {
        // Restores normal game speed before hiding the panel.
        Time.timeScale = 1f;
        gameObject.SetActive(false);
    }
    void AddBullet()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        BulletAmount++;

        // The total is rebuilt from all three amounts instead of being adjusted by one price; e.g.
        // 2 grenades, 1 medicine and 10 bullets give 1000 + 1000 + 50 = 2050.
        TotalPrice = GrenadePrice * GrenadeAmount + BulletPrice * BulletAmount + MedicinePrice * MedicineAmount;
        totalPriceText.text = TotalPrice.ToString();

        BulletText.text = BulletAmount.ToString();
    }

    void MinusBullet()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        // Clamps at zero so a count never goes negative; the sound still plays and the labels are
        // rewritten even when nothing changed.
        if (BulletAmount > 0)
        {
            BulletAmount--;
        }

        TotalPrice = GrenadePrice * GrenadeAmount + BulletPrice * BulletAmount + MedicinePrice * MedicineAmount;
        totalPriceText.text = TotalPrice.ToString();

        BulletText.text = BulletAmount.ToString();
    }
    void OnBuyClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        // Compares against the total shown on screen; with nothing selected TotalPrice is 0 and
        // the purchase succeeds without changing any count.
        if (DataManager._instance.TotalCoins >= TotalPrice)
        {
            // Coins are deducted before stock is added; the chosen amounts and TotalPrice are left
            // as they are, so the counters keep showing this order.
            DataManager._instance.TotalCoins = DataManager._instance.TotalCoins - TotalPrice;

            DataManager._instance.GrenadeCount += GrenadeAmount;
            HaveGrenText.text = DataManager._instance.GrenadeCount.ToString();

            DataManager._instance.MedicineCount += MedicineAmount;
            HaveMediText.text = DataManager._instance.MedicineCount.ToString();

            DataManager._instance.BulletCount += BulletAmount;
            HaveBulletText.text = DataManager._instance.BulletCount.ToString();

            if (menuPanel)
            {
                menuPanel.TotalCoinsText.text = DataManager._instance.TotalCoins.ToString();
            }

            // Bought bullets go both into the stored BulletCount and straight into the equipped
            // weapon's ammo when a player is present.
            if (PlayerWeapons)
            {
                PlayerWeapons.CurrentWeaponBehaviorComponent.ammo += BulletAmount;
            }
        }
        else
        {
            noticePanel.gameObject.SetActive(true);
        }
    }

    void AddMedicine()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        MedicineAmount++;

        TotalPrice = GrenadePrice * GrenadeAmount + BulletPrice * BulletAmount + MedicinePrice * MedicineAmount;
        totalPriceText.text = TotalPrice.ToString();

        MedicineText.text = MedicineAmount.ToString();
    }
    void MinusMedicine()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        if (MedicineAmount > 0)
        {
            MedicineAmount--;
        }

        TotalPrice = GrenadePrice * GrenadeAmount + BulletPrice * BulletAmount + MedicinePrice * MedicineAmount;
        totalPriceText.text = TotalPrice.ToString();

        MedicineText.text = MedicineAmount.ToString();
    }
    void MinusGrenade()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        if (GrenadeAmount > 0)
        {
            GrenadeAmount--;
        }

        TotalPrice = GrenadePrice * GrenadeAmount + BulletPrice * BulletAmount + MedicinePrice * MedicineAmount;
        GrenadeText.text = GrenadeAmount.ToString();
        totalPriceText.text = TotalPrice.ToString();
    }
    void AddGrenade()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");

        GrenadeAmount++;

        TotalPrice = GrenadePrice * GrenadeAmount + BulletPrice * BulletAmount + MedicinePrice * MedicineAmount;
        totalPriceText.text = TotalPrice.ToString();

        GrenadeText.text = GrenadeAmount.ToString();
    }
    void Update()
    {
    }
}
