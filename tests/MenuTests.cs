/*
 * Covers the title screen and the menu. This includes link buttons that print "[url]" lines,
 * settings, tabs that each show one panel from Panels, coin rewards that depend on a video ad
 * being filled, the daily sign-in and its wait of about a day, and the paid prize wheel. Ad fill
 * is controlled through the HasAdsToFill flags on the three ad classes. StartWithEmptyNetworks
 * clears these flags before the loads that follow startup. Reopen re-enters the sign panel after
 * SaveTime is moved back, and a prefs file carries sign-in progress across two starts.
 */
using System;
using System.Linq;
using Assets.AdsManager;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// These are the menu's interchangeable panels. Tab facts filter this list with Play.Shown to
    /// prove that only one of them is visible.
    /// </summary>
    private static readonly string[] Panels =
    {
        "Map/MapPanel", "Level/LevelPanel", "Weapon/WeaponPanel", "Shopping/ShopPanel", "Sign/SignPanel",
        "Turntable/TurntablePanel", "Notice/NoticePanel", "Upgrade/UpgradePanel"
    };

    /// <summary>
    /// This is the prefix of every printed store link, and the facts append an id from AllAdsId.
    /// </summary>
    private const string Store = "[url] https://play.google.com/store/apps/details?id=";

    [Fact]
    public void TitleScreenOpensEachScreenAndPage()
    {
        Play.Start();
        // Waiting 3 seconds passes the ad loads made 2 seconds after start.
        Play.Wait(3);

        Play.Click("Main/MainPanel/Rate");
        Assert.Contains(Store + AllAdsId.DetailsId, Play.Printed());
        Play.Click("Main/MainPanel/Share");
        Assert.Contains(Store + AllAdsId.DetailsId, Play.Printed());
        Play.Click("Main/MainPanel/Privacy");
        Assert.Contains("[url] " + AllAdsId.PrivacyPolicyUrl, Play.Printed());
        Play.Click("Main/MainPanel/RenlaRix");
        Assert.Contains("[url] https://play.google.com/store/apps/dev?id=" + AllAdsId.DevId, Play.Printed());
        Play.Click("Main/MainPanel/MoreGame");
        // Each earlier Printed call emptied the buffer, so MoreGame is seen to print exactly a
        // beep and then its link.
        Assert.Equal(new[] { "[sound] mineBeep", Store + AllAdsId.Details1Id }, Play.Printed());

        Play.Click("Main/MainPanel/Setting");
        Assert.True(Play.Shown("Set/SetPanel"));
        Play.Click("Set/SetPanel/Close");

        Play.Click("Main/MainPanel/Exited");
        Assert.Contains("[ads] Unity Ads video", Play.Printed());
        Assert.True(Play.Shown("Exit/ExitPanel"));

        // Play hides the title, opens the menu with the weapon panel showing and requests a banner
        // ad.
        Play.Click("Main/MainPanel/Play");
        Assert.False(Play.Shown("Main/MainPanel"));
        Assert.True(Play.Shown("Menu/MenuPanel"));
        Assert.True(Play.Shown("Weapon/WeaponPanel"));
        Assert.Contains("[ads] AdMob banner", Play.Printed());
    }

    [Fact]
    public void SettingsSaveSensitivityAndSwitchMusicAndSound()
    {
        Play.Start();
        Play.Click("Main/MainPanel/Setting");
        var slider = Play.Get<Slider>("Set/SetPanel/Sensitivity/Slider");
        // The slider starts at the saved sensitivity, and moving it writes the value straight to
        // DataManager.
        Assert.Equal(DataManager._instance.Sensitivity, slider.value);
        slider.value = 0.8f;
        Assert.Equal(0.8f, DataManager._instance.Sensitivity);

        // Clicking SoundOff turns sound off and shows the SoundOn button in its place. Closing and
        // reopening settings then prints nothing.
        Play.Click("Set/SetPanel/Sound/SoundOff");
        Assert.True(Play.Shown("Set/SetPanel/Sound/SoundOn"));
        Play.Printed();
        Play.Click("Set/SetPanel/Close");
        Play.Click("Main/MainPanel/Setting");
        Assert.Empty(Play.Printed());

        // MusicOff hides itself, and MusiceOn (spelled as in the scene) plays the "CS" track.
        // SoundOn then turns sound back on and plays a beep.
        Play.Click("Set/SetPanel/Music/MusicOff");
        Assert.False(Play.Shown("Set/SetPanel/Music/MusicOff"));
        Play.Click("Set/SetPanel/Music/MusiceOn");
        Assert.Equal(new[] { "[sound] CS" }, Play.Printed());
        Play.Click("Set/SetPanel/Sound/SoundOn");
        Assert.Equal(new[] { "[sound] mineBeep" }, Play.Printed());
        Assert.True(Play.Shown("Set/SetPanel/Sound/SoundOff"));

        Play.Click("Set/SetPanel/Close");
        Assert.False(Play.Shown("Set/SetPanel"));
    }

    [Fact]
    public void EachMenuTabShowsItsPanelAlone()
    {
        Play.Start();
        Play.Click("Main/MainPanel/Play");
        foreach (var (tab, panel) in new[]
        {
            ("shopBt", "Shopping/ShopPanel"), ("signBt", "Sign/SignPanel"), ("TurntableBt", "Turntable/TurntablePanel"),
            ("weaponBt", "Weapon/WeaponPanel"), ("mapBt", "Map/MapPanel")
        })
        {
            // Each pass first picks Map1 so that the level panel is showing. The tab click must
            // then leave its own panel as the only one shown.
            Play.Click("Menu/MenuPanel/mapBt");
            Play.Click("Map/MapPanel/Map1");
            Play.Click("Menu/MenuPanel/" + tab);
            Assert.Equal(new[] { panel }, Panels.Where(Play.Shown));
        }

        // Back returns to the title and hides every panel in Panels.
        Play.Click("Menu/MenuPanel/backBt");
        Assert.True(Play.Shown("Main/MainPanel"));
        Assert.False(Play.Shown("Menu/MenuPanel"));
        Assert.DoesNotContain(Panels, Play.Shown);
    }

    [Fact]
    public void FreeCoinsNeedARewardedVideo()
    {
        StartWithEmptyNetworks();
        Play.Click("Main/MainPanel/Play");
        // With no video filled, the free-coins button cannot be clicked. After fill is turned on,
        // one frame makes it clickable, and the click grants 1000 coins.
        Assert.False(Play.Clickable("Menu/MenuPanel/free"));

        Advertisement.HasAdsToFill = true;
        EngineHost.Frame();
        Play.Click("Menu/MenuPanel/free");
        Assert.Equal(1000, DataManager._instance.TotalCoins);
        Assert.Equal("1000", Play.Text("Menu/MenuPanel/coins/Text"));
    }

    [Fact]
    public void NoticeClosesAndGivesFreeCoins()
    {
        StartWithEmptyNetworks();
        Play.Click("Main/MainPanel/Play");
        // Buying Shotgun with no coins opens the notice. Its free-coins button depends on video
        // fill in the same way as the menu button.
        Play.Click("Weapon/WeaponPanel/Shotgun");
        Play.Click("Weapon/WeaponPanel/Buy");
        Assert.True(Play.Shown("Notice/NoticePanel"));
        Assert.False(Play.Clickable("Notice/NoticePanel/FreeCoins"));

        Advertisement.HasAdsToFill = true;
        EngineHost.Frame();
        Play.Click("Notice/NoticePanel/FreeCoins");
        Assert.Equal("1000", Play.Text("Menu/MenuPanel/coins/Text"));
        Play.Click("Notice/NoticePanel/CloseNotice");
        Assert.False(Play.Shown("Notice/NoticePanel"));
    }

    [Fact]
    public void SignInGivesTheDaysRewardThenWaitsADay()
    {
        Play.Start();
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/signBt");
        Play.Click("Sign/SignPanel/SignControl/Day1");
        // Day 1 gives 1000 coins and marks itself signed. Day 2 stays unclickable until a day has
        // passed.
        Assert.Equal("Get 1000 Coins", Play.Text("Sign/SignPanel/GiftsPanel/GiftsText"));
        Assert.Equal("1000", Play.Text("Menu/MenuPanel/coins/Text"));
        Assert.True(Play.Shown("Sign/SignPanel/SignControl/Day1/Signed"));
        Assert.False(Play.Clickable("Sign/SignPanel/SignControl/Day1"));
        Assert.False(Play.Clickable("Sign/SignPanel/SignControl/Day2"));

        // With SaveTime one hour back, the remaining wait lies between 22:59:57 and 23:00:00. That
        // is 24 hours minus 1 hour, less up to three seconds spent running.
        DataManager._instance.SaveTime = DateTime.Now.AddHours(-1).ToString();
        Reopen();
        Assert.InRange(TimeSpan.Parse(Play.Text("Sign/SignPanel/WaittingText")), new TimeSpan(22, 59, 57), new TimeSpan(23, 0, 0));
        Assert.False(Play.Clickable("Sign/SignPanel/SignControl/Day2"));

        // With SaveTime a day back, the wait text is hidden, and Day 2 gives 5 medicines.
        DataManager._instance.SaveTime = DateTime.Now.AddDays(-1).ToString();
        Reopen();
        Assert.False(Play.Shown("Sign/SignPanel/WaittingText"));
        Play.Click("Sign/SignPanel/SignControl/Day2");
        Assert.Equal("Get 5 Medicines", Play.Text("Sign/SignPanel/GiftsPanel/GiftsText"));
        Assert.Equal(5, DataManager._instance.MedicineCount);

        Play.Printed();
        Play.Click("Sign/SignPanel/SignRate");
        Play.Click("Sign/SignPanel/SignShare");
        Assert.Equal(2, Play.Printed().Count(line => line == Store + AllAdsId.DetailsId));
    }

    [Fact]
    public void SignInGoesOnFromTheSavedDayAfterARestart()
    {
        // Both starts share the same temporary prefs file. The second start still has the 1000
        // coins from Day 1, and it can take Day 2.
        var prefs = System.IO.Path.GetTempFileName();
        Play.Start(prefsFile: prefs);
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/signBt");
        Play.Click("Sign/SignPanel/SignControl/Day1");
        DataManager._instance.SaveTime = DateTime.Now.AddDays(-1).ToString();
        Reopen();

        Play.Start(prefsFile: prefs);
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/signBt");
        Play.Click("Sign/SignPanel/SignControl/Day2");
        Assert.Equal("Get 5 Medicines", Play.Text("Sign/SignPanel/GiftsPanel/GiftsText"));
        Assert.Equal(1000, DataManager._instance.TotalCoins);
        Assert.True(Play.Shown("Sign/SignPanel/SignControl/Day2/Signed"));
        System.IO.File.Delete(prefs);
    }

    [Fact]
    public void SignInWeaponRewardUnlocksTheShopsWeaponAndTheLastDayEndsTheWeek()
    {
        Play.Start();
        // Setting the sign count to 6 and flagging day 7's button lets Day 7 be signed directly.
        // It awards the Sniper.
        DataManager._instance.SignNum = 6;
        DataManager._instance.SetSignBtState(6, true);
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/signBt");
        Play.Click("Sign/SignPanel/SignControl/Day7");
        Assert.Equal("Get Sniper", Play.Text("Sign/SignPanel/GiftsPanel/GiftsText"));

        DataManager._instance.SaveTime = DateTime.Now.AddDays(-1).ToString();
        Play.Printed();
        Reopen();
        // Reopening a day later logs no "[error]" line and hides the wait text, but Day 7 stays
        // unclickable.
        Assert.DoesNotContain(Play.Printed(), line => line.StartsWith("[error]"));
        Assert.False(Play.Shown("Sign/SignPanel/WaittingText"));
        Assert.False(Play.Clickable("Sign/SignPanel/SignControl/Day7"));

        // The awarded Sniper shows as owned and equipped, with no Buy button.
        Play.Click("Menu/MenuPanel/weaponBt");
        Play.Click("Weapon/WeaponPanel/Sniper");
        Assert.False(Play.Shown("Weapon/WeaponPanel/Buy"));
        Assert.True(Play.Shown("Weapon/WeaponPanel/UpgradeBt"));
        Assert.True(Play.Shown("Weapon/WeaponPanel/Equiped"));
    }

    [Fact]
    public void PrizeWheelCostsFiveHundredAndPaysTheSliceWhereItStops()
    {
        Play.Start();
        DataManager._instance.TotalCoins = 500;
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/TurntableBt");
        // A spin takes exactly 500 coins and shows Mark while the wheel turns. After 25 seconds a
        // prize notice appears.
        Play.Click("Turntable/TurntablePanel/pointer");
        Assert.Equal("0", Play.Text("Menu/MenuPanel/coins/Text"));
        Assert.True(Play.Shown("Turntable/TurntablePanel/Mark"));

        Play.Wait(25);
        Assert.False(Play.Shown("Turntable/TurntablePanel/Mark"));
        Assert.True(Play.Shown("Turntable/TurntablePanel/TurntableNotice"));
        Assert.StartsWith("Get ", Play.Text("Turntable/TurntablePanel/TurntableNotice/GiftsText"));

        // With 499 coins, the pointer opens the notice panel instead, and no coins are taken.
        DataManager._instance.TotalCoins = 499;
        Play.Click("Turntable/TurntablePanel/pointer");
        Assert.True(Play.Shown("Notice/NoticePanel"));
        Assert.Equal(499, DataManager._instance.TotalCoins);
    }

    [Fact]
    public void PrizeWheelSlicesWrapAroundZero()
    {
        // A spin from 0 gives how far seed 1 turns. Starting from angle minus that amount lands on
        // the angle itself, so 355 and 5 both give one grenade and 340 gives 50 coins. Each Spin
        // restarts the game, so counts start fresh after the 500-coin stake.
        var stop = Spin(0).Item1;
        foreach (var (angle, prize, grenades, coins) in new[] { (355f, "Get 1 Grenade", 1, 0), (5f, "Get 1 Grenade", 1, 0), (340f, "Get 50 Coins", 0, 50) })
        {
            Assert.Equal(prize, Spin(angle - stop).Item2);
            Assert.Equal(grenades, DataManager._instance.GrenadeCount);
            Assert.Equal(coins, DataManager._instance.TotalCoins);
        }
    }

    /// <summary>Spins once from the given pointer angle; the same seed always turns the same amount.</summary>
    private static (float, string) Spin(float from)
    {
        Play.Start();
        DataManager._instance.TotalCoins = 500;
        Play.Click("Main/MainPanel/Play");
        Play.Click("Menu/MenuPanel/TurntableBt");
        var pointer = Play.Find("Turntable/TurntablePanel/pointer").transform;
        // The pointer angle is set before the click, so the spin starts from it.
        pointer.localEulerAngles = new Vector3(0, 0, from);
        Play.Click("Turntable/TurntablePanel/pointer");
        Play.Wait(25);
        return (pointer.localEulerAngles.z, Play.Text("Turntable/TurntablePanel/TurntableNotice/GiftsText"));
    }

    /// <summary>No network fills the loads made 2 seconds after the start.</summary>
    private static void StartWithEmptyNetworks()
    {
        Play.Start();
        Advertisement.HasAdsToFill = false;
        MobileAds.HasAdsToFill = false;
        Chartboost.HasAdsToFill = false;
        // Three seconds lets the ad loads at the 2-second mark run while every network is empty.
        Play.Wait(3);
    }

    /// <summary>
    /// Switching to the shop tab and back reopens the sign panel, so it reads the changed SaveTime
    /// again.
    /// </summary>
    private static void Reopen()
    {
        Play.Click("Menu/MenuPanel/shopBt");
        Play.Click("Menu/MenuPanel/signBt");
    }
}
