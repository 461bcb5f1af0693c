/*
 * Keeps a shop weapon's stats in step with DataManager, keyed by the object's name. Each time the
 * object is enabled it loads the stored stats, or writes the Inspector defaults where nothing
 * usable is stored. A click makes this item WeaponPanel's current one, shows its model, and
 * refreshes the Buy, Upgrade and Equip buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop entry. Index picks its model under WeaponManager, and the object name keys its lock,
/// saved stats and equip state.
/// </summary>
public class WeaponItem : MonoBehaviour
{
    public int Price;
    public int Index;
    #region Weapon Information
    public int Damge;
    public float Range;
    public float Reload;
    [HideInInspector]
    public Transform equipedImage;
    public float Recoil;
    public float Frate;
    public int Msize;
    #endregion

    /// <summary>
    /// WeaponPanel treats weapons with the same value here as one group and keeps only one of them
    /// equipped.
    /// </summary>
    public int WeaponType;
    
    private WeaponPanel weaponPanel;

    void Awake()
    {
        // A zero price marks the weapon free, so its first Awake unlocks it and sets it equipped.
        if (Price == 0 && DataManager._instance.GetWeaponLockState(gameObject.name))
        {
            DataManager._instance.SetWeaponLockState(gameObject.name, false);
            DataManager._instance.SetWeaponEquipedState(gameObject.name, true);
        }
    }
    /// <summary>
    /// Runs after Awake on every enable, so the stats are reloaded each time the list is shown,
    /// which picks up values saved by UpgradePanel.
    /// </summary>
    void OnEnable()
    {
        InitWeaponData();
    }
	// Use this for initialization
	void Start ()
	{
	    // equipedImage is null until Start runs, and WeaponPanel's equip handler needs it on every
	    // item of the same type.
	    equipedImage = transform.FindChild("EquipedImage");
        GetComponent<Button>().onClick.AddListener(OnBtClick);
	    weaponPanel = transform.GetComponentInParent<WeaponPanel>();
	}

    void OnBtClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        // CurrentItem is set before BtState is called, because BtState reads CurrentItem's lock
        // state.
        weaponPanel.CurrentItem = this;
        weaponPanel.ShowWeapon(this.Index);
        weaponPanel.BtState();
    }
	// Update is called once per frame
	void Update () {
	
	}



    /// <summary>
    /// 初始化数据，数据为空的情况下记录该情况值
    /// </summary>
    private void InitWeaponData()
    {
        // A stored value above 0 is loaded. A value of 0 or less is treated as nothing stored, and
        // the Inspector value is written in its place.
        if (DataManager._instance.GetWeaponDamge(gameObject.name) > 0)
        {
            Damge = DataManager._instance.GetWeaponDamge(gameObject.name);
        }
        else
        {
            DataManager._instance.SetWeaponDamge(gameObject.name,Damge);
        }

        if (DataManager._instance.GetWeaponRange(gameObject.name) > 0)
        {
            Range = DataManager._instance.GetWeaponRange(gameObject.name);
        }
        else
        {
            DataManager._instance.SetWeaponRange(gameObject.name, Range);
        }

        // Reload can be upgraded down to 0, so 0 is a valid saved value here. Any stored value
        // under 4 is loaded instead, and only 4 or more causes the default to be written.
        if (DataManager._instance.GetWeaponReload(gameObject.name) < 4)
        {
            Reload = DataManager._instance.GetWeaponReload(gameObject.name);
        }
        else
        {
            DataManager._instance.SetWeaponReload(gameObject.name, Reload);
        }

        if (DataManager._instance.GetWeaponRecoil(gameObject.name) > 0)
        {
            Recoil = DataManager._instance.GetWeaponRecoil(gameObject.name);
        }
        else
        {
            DataManager._instance.SetWeaponRecoil(gameObject.name, Recoil);
        }

        // Frate also falls to 0 through upgrades, so it uses the same threshold of 4 as Reload.
        if (DataManager._instance.GetWeaponFrate(gameObject.name) < 4)
        {
            Frate = DataManager._instance.GetWeaponFrate(gameObject.name);
        }
        else
        {
            DataManager._instance.SetWeaponFrate(gameObject.name, Frate);
        }

        if (DataManager._instance.GetWeaponMsize(gameObject.name) > 0)
        {
            Msize = DataManager._instance.GetWeaponMsize(gameObject.name);
        }
        else
        {
            DataManager._instance.SetWeaponMsize(gameObject.name, Msize);
        }
    }
}
