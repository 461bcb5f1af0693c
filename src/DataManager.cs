/*
 * Keeps the player's coins, settings, shop stock, sign-in progress, level locks and per-weapon
 * stats as PlayerPrefs keys, read and written through one shared instance. Each property or method
 * reads its key with a default that applies until the first write. Per-level, per-day and
 * per-weapon values append the number or weapon name to a fixed prefix, and yes/no values are
 * stored as the integers 1 and 0 by GetBool and SetBool.
 */
using UnityEngine;

/// <summary>
/// The player's saved progress. Every value lives in PlayerPrefs, so it is shared by all scenes and
/// survives a restart.
/// </summary>
public class DataManager
{
    /// <summary>
    /// Created once when the type loads. The class has no fields, so any instance would read and
    /// write the same keys.
    /// </summary>
    public static DataManager _instance = new DataManager();

    public int TotalCoins
    {
        get { return PlayerPrefs.GetInt("TotalCoins", 0); }
        set { PlayerPrefs.SetInt("TotalCoins", value); }
    }

    public int LastSelectScene
    {
        // Scene 1 and level 1 count as the selections until something else is saved.
        get { return PlayerPrefs.GetInt("LastSelectScene", 1); }
        set { PlayerPrefs.SetInt("LastSelectScene", value); }
    }

    public int LastSelectLevel
    {
        get { return PlayerPrefs.GetInt("LastSelectLevel", 1); }
        set { PlayerPrefs.SetInt("LastSelectLevel", value); }
    }

    public float Sensitivity
    {
        // Sensitivity starts at 0.5 until a value is saved.
        get { return PlayerPrefs.GetFloat("Sensitivity", 0.5f); }
        set { PlayerPrefs.SetFloat("Sensitivity", value); }
    }

    public int GrenadeCount
    {
        get { return PlayerPrefs.GetInt("GrenadeCount", 0); }
        set { PlayerPrefs.SetInt("GrenadeCount", value); }
    }

    public int MedicineCount
    {
        get { return PlayerPrefs.GetInt("MedicineCount", 0); }
        set { PlayerPrefs.SetInt("MedicineCount", value); }
    }

    public int BulletCount
    {
        get { return PlayerPrefs.GetInt("BulletCount", 0); }
        set { PlayerPrefs.SetInt("BulletCount", value); }
    }

    public int SignNum
    {
        get { return PlayerPrefs.GetInt("SignNum", 0); }
        set { PlayerPrefs.SetInt("SignNum", value); }
    }

    public string SaveTime
    {
        get { return PlayerPrefs.GetString("SaveTime", ""); }
        set { PlayerPrefs.SetString("SaveTime", value); }
    }

    public int FirstEvaluation
    {
        // Reads 1 until another value is saved.
        get { return PlayerPrefs.GetInt("FirstEvaluation", 1); }
        set { PlayerPrefs.SetInt("FirstEvaluation", value); }
    }

    /// <summary>
    /// True while the level is locked; level 1 is open from the start.
    /// </summary>
    public bool GetLevelLockState(int level)
    {
        // The key is LevelLock plus the number, e.g. LevelLock3; unset levels other than 1 read as
        // locked.
        return GetBool("LevelLock" + level, level != 1);
    }

    public void SetLevelLockState(int level, bool locked)
    {
        SetBool("LevelLock" + level, locked);
    }

    public bool GetWeaponLockState(string weapon)
    {
        // Every weapon reads as locked until false is stored for its name, e.g. under
        // WeaponLockShotgun.
        return GetBool("WeaponLock" + weapon, true);
    }

    public void SetWeaponLockState(string weapon, bool locked)
    {
        SetBool("WeaponLock" + weapon, locked);
    }

    public void SetWeaponEquipedState(string weapon, bool equiped)
    {
        // The state is stored under WeaponEquiped plus the weapon name; no getter for it appears
        // in this class.
        SetBool("WeaponEquiped" + weapon, equiped);
    }

    public int GetWeaponDamge(string weapon)
    {
        // Damage, range, recoil and magazine size read 0 until they are set, unlike reload and
        // fire rate.
        return PlayerPrefs.GetInt("Damge" + weapon, 0);
    }

    public void SetWeaponDamge(string weapon, int value)
    {
        PlayerPrefs.SetInt("Damge" + weapon, value);
    }

    public float GetWeaponRange(string weapon)
    {
        return PlayerPrefs.GetFloat("Range" + weapon, 0);
    }

    public void SetWeaponRange(string weapon, float value)
    {
        PlayerPrefs.SetFloat("Range" + weapon, value);
    }

    /// <summary>
    /// An unset reload time reads 4, above every real value, so WeaponItem stores its own instead.
    /// </summary>
    public float GetWeaponReload(string weapon)
    {
        return PlayerPrefs.GetFloat("Reload" + weapon, 4);
    }

    public void SetWeaponReload(string weapon, float value)
    {
        PlayerPrefs.SetFloat("Reload" + weapon, value);
    }

    public float GetWeaponRecoil(string weapon)
    {
        return PlayerPrefs.GetFloat("Recoil" + weapon, 0);
    }

    public void SetWeaponRecoil(string weapon, float value)
    {
        PlayerPrefs.SetFloat("Recoil" + weapon, value);
    }

    /// <summary>
    /// Like the reload time, an unset fire rate reads 4.
    /// </summary>
    public float GetWeaponFrate(string weapon)
    {
        return PlayerPrefs.GetFloat("Frate" + weapon, 4);
    }

    public void SetWeaponFrate(string weapon, float value)
    {
        PlayerPrefs.SetFloat("Frate" + weapon, value);
    }

    public int GetWeaponMsize(string weapon)
    {
        return PlayerPrefs.GetInt("Msize" + weapon, 0);
    }

    public void SetWeaponMsize(string weapon, int value)
    {
        PlayerPrefs.SetInt("Msize" + weapon, value);
    }

    public bool GetSignImageState(int day)
    {
        // Sign-in image, text and button states all read false until set; the day number goes into
        // the key, e.g. SignImage3.
        return GetBool("SignImage" + day, false);
    }

    public void SetSignImageState(int day, bool shown)
    {
        SetBool("SignImage" + day, shown);
    }

    public bool GetSignTextState()
    {
        return GetBool("SignText", false);
    }

    public void SetSignTextState(bool shown)
    {
        SetBool("SignText", shown);
    }

    public bool GetSignBtState(int day)
    {
        return GetBool("SignBt" + day, false);
    }

    public void SetSignBtState(int day, bool enabled)
    {
        SetBool("SignBt" + day, enabled);
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Only a stored 1 reads as true; any other integer under the key reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
