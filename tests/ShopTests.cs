/*
 * Checks the weapon shop, the free pistol given on first start, stat upgrades with their prices
 * and bounds, and the item shop in a level and in the menu. Coins and weapon stats are set on
 * DataManager before the clicks. Results are read from panel texts, bar fills and DataManager,
 * including how stats change and the notices that appear when coins run short or a stat is already
 * at its bound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void WeaponShopShowsBuysAndEquipsOnePerType()
    {
        Play.Start();
        DataManager._instance.TotalCoins = 6000;
        Play.Click("Main/MainPanel/Play");
        Play.Click("Weapon/WeaponPanel/Shotgun");
        // Selecting Shotgun shows its 2000 price and its model instead of the pistol's.
        Assert.Equal("2000", Play.Text("Weapon/WeaponPanel/WeaponPrice"));
        Assert.True(Play.Shown("WeaponManager/ShotgunModel"));
        Assert.False(Play.Shown("WeaponManager/PistolModel"));
        Assert.True(Play.Shown("Weapon/WeaponPanel/Buy"));
        Assert.False(Play.Shown("Weapon/WeaponPanel/Equiped"));

        // From 6000 coins, the Shotgun leaves 4000 and the M4 takes the rest. Equipping M4
        // replaces Shotgun, while Pistol stays equipped beside it.
        Play.Click("Weapon/WeaponPanel/Buy");
        Assert.Equal("4000", Play.Text("Menu/MenuPanel/coins/Text"));
        Assert.False(Play.Shown("Weapon/WeaponPanel/Buy"));
        Assert.True(Play.Shown("Weapon/WeaponPanel/UpgradeBt"));
        Play.Click("Weapon/WeaponPanel/Equiped");
        Play.Click("Weapon/WeaponPanel/M4");
        Play.Click("Weapon/WeaponPanel/Buy");
        Play.Click("Weapon/WeaponPanel/Equiped");
        Assert.Equal(0, DataManager._instance.TotalCoins);
        Assert.True(Play.Shown("Weapon/WeaponPanel/M4/EquipedImage"));
        Assert.False(Play.Shown("Weapon/WeaponPanel/Shotgun/EquipedImage"));
        Assert.True(Play.Shown("Weapon/WeaponPanel/Pistol/EquipedImage"));

        // With 0 coins, buying the Sniper opens the notice, keeps it locked and does not show its
        // model.
        Play.Click("Weapon/WeaponPanel/Sniper");
        Play.Click("Weapon/WeaponPanel/Buy");
        Assert.True(Play.Shown("Notice/NoticePanel"));
        Assert.False(Play.Shown("WeaponManager/SniperModel"));
        Assert.True(DataManager._instance.GetWeaponLockState("Sniper"));

        // Leaving for the shop tab and returning shows a price of 0 and the Equiped button, with
        // no Buy button.
        Play.Click("Menu/MenuPanel/shopBt");
        Play.Click("Menu/MenuPanel/weaponBt");
        Assert.Equal("0", Play.Text("Weapon/WeaponPanel/WeaponPrice"));
        Assert.False(Play.Shown("Weapon/WeaponPanel/Buy"));
        Assert.True(Play.Shown("Weapon/WeaponPanel/Equiped"));

        // After the C key and a frame, M4 still reads as unlocked.
        EngineHost.PressKey(KeyCode.C);
        EngineHost.Frame();
        Assert.False(DataManager._instance.GetWeaponLockState("M4"));
    }

    [Fact]
    public void FreeWeaponIsEquippedOnlyOnTheFirstStart()
    {
        Play.Start();
        Play.Click("Main/MainPanel/Play");
        Assert.Equal(1, PlayerPrefs.GetInt("WeaponEquipedPistol"));
        DataManager._instance.SetWeaponEquipedState("Pistol", false);
        // Reloading scene 0 takes two frames. On this second pass, Play no longer equips the
        // Pistol, so the stored flag stays 0.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        EngineHost.Frame();
        EngineHost.Frame();
        Play.Click("Main/MainPanel/Play");
        Assert.Equal(0, PlayerPrefs.GetInt("WeaponEquipedPistol"));
    }

    [Fact]
    public void EachUpgradeCostsItsPriceAndStopsAtItsBound()
    {
        Play.Start();
        var data = DataManager._instance;
        // Each Pistol stat is set one step short of its bound. The coins equal the six prices plus
        // 2000, so that 2000 are left after the loop.
        data.SetWeaponDamge("Pistol", 530);
        data.SetWeaponRange("Pistol", 1030);
        data.SetWeaponReload("Pistol", 0.2f);
        data.SetWeaponFrate("Pistol", 0.1f);
        data.SetWeaponMsize("Pistol", 48);
        data.SetWeaponRecoil("Pistol", 25);
        data.TotalCoins = 2000 + 1400 + 1100 + 1700 + 1500 + 1200 + 2000;
        Play.Click("Main/MainPanel/Play");
        Play.Click("Weapon/WeaponPanel/UpgradeBt");

        foreach (var (stat, price, saved, bound) in new (string, int, Func<float>, float)[]
        {
            ("Damge", 2000, () => data.GetWeaponDamge("Pistol"), 550),
            ("Range", 1400, () => data.GetWeaponRange("Pistol"), 1050),
            ("Reload", 1100, () => data.GetWeaponReload("Pistol"), 0),
            ("Frate", 1700, () => data.GetWeaponFrate("Pistol"), 0),
            ("Msize", 1500, () => data.GetWeaponMsize("Pistol"), 50),
            ("Recoil", 1200, () => data.GetWeaponRecoil("Pistol"), 30)
        })
        {
            var coins = data.TotalCoins;
            Play.Click("Upgrade/UpgradePanel/" + stat + "/Up" + stat);
            Assert.Equal(coins - price, data.TotalCoins);
            // One click reaches the bound. For example, damage goes from 530 to 550 and reload
            // from 0.2 to 0, and the bar shows as full.
            Assert.Equal(bound, saved(), 3);
            Assert.Equal(1, Play.Get<Image>("Upgrade/UpgradePanel/" + stat + "/" + stat + "Image/Image").fillAmount, 3);

            // A second click at the bound shows UpgradeNotice and charges nothing.
            Play.Click("Upgrade/UpgradePanel/" + stat + "/Up" + stat);
            Assert.True(Play.Shown("Upgrade/UpgradePanel/UpgradeNotice"), stat);
            Assert.Equal(coins - price, data.TotalCoins);
            Play.Click("Upgrade/UpgradePanel/UpgradeNotice/UpgradeNoticeBt");
        }

        // With Range already at its bound, 1000 coins (below its 1400 price) bring up the coin
        // notice and not UpgradeNotice.
        data.TotalCoins = 1000;
        Play.Click("Upgrade/UpgradePanel/Range/UpRange");
        Assert.True(Play.Shown("Notice/NoticePanel"));
        Assert.Equal(1000, data.TotalCoins);
    }

    [Fact]
    public void UpgradeBuysForTheWeaponItShows()
    {
        Play.Start();
        DataManager._instance.SetWeaponLockState("Shotgun", false);
        DataManager._instance.TotalCoins = 2000;
        Play.Click("Main/MainPanel/Play");
        Play.Click("Weapon/WeaponPanel/UpgradeBt");
        Play.Click("Upgrade/UpgradePanel/CloseBt");
        Play.Click("Weapon/WeaponPanel/Shotgun");
        Play.Click("Weapon/WeaponPanel/UpgradeBt");
        var shotgun = Play.Get<WeaponItem>("Weapon/WeaponPanel/Shotgun").Damge;
        // The damage bar is the weapon's damage over the bound of 550. The upgrade applies to the
        // weapon on display and adds 20 to Shotgun only.
        Assert.Equal(shotgun / 550f, Play.Get<Image>("Upgrade/UpgradePanel/Damge/DamgeImage/Image").fillAmount, 3);

        Play.Click("Upgrade/UpgradePanel/Damge/UpDamge");
        Assert.Equal(shotgun + 20, DataManager._instance.GetWeaponDamge("Shotgun"));
        Assert.Equal(Play.Get<WeaponItem>("Weapon/WeaponPanel/Pistol").Damge, DataManager._instance.GetWeaponDamge("Pistol"));
    }

    [Fact]
    public void ItemShopTotalsBuysAndRestoresGameSpeed()
    {
        // The in-level shop pauses time. Closing the shop sets timeScale back to 1.
        Play.Level(1);
        DataManager._instance.TotalCoins = 2010;
        Play.Click("MiniMapUi/ShopClick");
        Assert.Equal(0, Time.timeScale);
        Play.Click("Shopping/ShopPanel/Grenade/AddG");
        Play.Click("Shopping/ShopPanel/Grenade/AddG");
        Play.Click("Shopping/ShopPanel/Medicine/AddM");
        Play.Click("Shopping/ShopPanel/Bullet/AddB");
        // The bullet count goes 1, 0, 0, then up to 2, so MinusB does not go below zero. Two
        // grenades, one medicine and two bullets total 2010.
        Play.Click("Shopping/ShopPanel/Bullet/MinusB");
        Play.Click("Shopping/ShopPanel/Bullet/MinusB");
        Play.Click("Shopping/ShopPanel/Bullet/AddB");
        Play.Click("Shopping/ShopPanel/Bullet/AddB");
        Assert.Equal("2", Play.Text("Shopping/ShopPanel/Grenade/Gtext"));
        Assert.Equal("2", Play.Text("Shopping/ShopPanel/Bullet/Btext"));
        Assert.Equal("2010", Play.Text("Shopping/ShopPanel/TotalPrice/PriceText"));

        var ammo = Play.Get<WeaponBehavior>("FPS Main/FPS Player").ammo;
        Play.Click("Shopping/ShopPanel/ShopBuy");
        Assert.Equal(0, DataManager._instance.TotalCoins);
        Assert.Equal("2", Play.Text("Shopping/ShopPanel/Grenade/GImage/HaveGren"));
        Assert.Equal("1", Play.Text("Shopping/ShopPanel/Medicine/MImage/HaveMedi"));
        Assert.Equal("2", Play.Text("Shopping/ShopPanel/Bullet/BImage/HaveBullet"));
        // Buying spends the whole total, adds the items to the owned counts and adds 2 ammo to the
        // player's weapon.
        Assert.Equal(ammo + 2, Play.Get<WeaponBehavior>("FPS Main/FPS Player").ammo);

        // With 0 coins, the same cart opens the notice and the grenade count stays at 2.
        Play.Click("Shopping/ShopPanel/ShopBuy");
        Assert.True(Play.Shown("Notice/NoticePanel"));
        Assert.Equal(2, DataManager._instance.GrenadeCount);

        Play.Click("Shopping/ShopPanel/CloseClick");
        Assert.False(Play.Shown("Shopping/ShopPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuShopAcceptsExactlyTheTotal()
    {
        Play.Start();
        DataManager._instance.TotalCoins = 1000;
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/shopBt");
        Play.Click("Shopping/ShopPanel/Medicine/AddM");
        // A total of exactly 1000 against 1000 coins is accepted and leaves 0 without a notice.
        Play.Click("Shopping/ShopPanel/ShopBuy");
        Assert.Equal(1, DataManager._instance.MedicineCount);
        Assert.Equal("0", Play.Text("Menu/MenuPanel/coins/Text"));
        Assert.False(Play.Shown("Notice/NoticePanel"));
    }
}
