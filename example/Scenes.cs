/*
 * Builds each scene as a tree of named objects carrying the components and field values that the
 * game scripts look up. Register binds builder methods to scene indices, and each builder uses the
 * small helpers at the end to create objects along slash-separated paths. Menu builds the main
 * menu's panels and fills the ad manager's fields by reflection. Waves and Timed share Player,
 * Screens, Shop, Notice, Zombies and Points for the two game modes. Most screens are made with
 * Panel or Hidden and so start inactive, which Program's show command skips.
 */
using System.Linq;
using System.Reflection;
using Assets.AdsManager.Promotion;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, made of the objects, names and inspector values the scripts expect.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Index 0 is the menu that Program loads first; indices 1 and 2 both build the wave mode,
        // and index 3 builds the timed mode.
        EngineHost.RegisterScene(0, Menu);
        EngineHost.RegisterScene(1, Waves);
        EngineHost.RegisterScene(2, Waves);
        EngineHost.RegisterScene(3, Timed);
    }

    private static void Menu()
    {
        // Unlike the panels below, which Panel creates inactive, the main panel and its buttons
        // start active.
        var main = Add<MainPanel>(null, "Main/MainPanel").transform;
        main.gameObject.AddComponent<Image>();
        Buttons(main, "Play", "Setting", "Exited", "MoreGame", "Rate", "Share", "Privacy", "RenlaRix");
        Panel(null, "Exit/ExitPanel");

        var menu = Panel(null, "Menu/MenuPanel");
        menu.gameObject.AddComponent<MenuPanel>();
        Add<Text>(menu, "coins/Text");
        Buttons(menu, "free", "backBt", "signBt", "mapBt", "shopBt", "TurntableBt", "weaponBt");

        var set = Panel(null, "Set/SetPanel");
        set.gameObject.AddComponent<SetPanel>();
        Add<Slider>(set, "Sensitivity/Slider");
        Hidden<Button>(set, "Music/MusiceOn");
        Hidden<Button>(set, "Sound/SoundOn");
        Buttons(set, "Music/MusicOff", "Sound/SoundOff", "Close");

        var map = Panel(null, "Map/MapPanel");
        map.gameObject.AddComponent<MapPanel>();
        Buttons(map, "Map1", "Map2", "Map3", "Map1/One_Leaderboard", "Map2/Two_Leaderboard", "Map3/Three_Leaderboard");

        var level = Panel(null, "Level/LevelPanel");
        level.gameObject.AddComponent<LevelPanel>();
        Buttons(level, "PrePage", "NextPage");
        // Levels 1 to 12 each get a Button on the item, a Text with its number and a Lock image.
        // The lock is active for every level but the first, matching DataManager's default in
        // which only level 1 is unlocked.
        for (var i = 1; i <= 12; i++)
        {
            var item = Add<LevelItem>(level, "Level" + i);
            item.ItemButton = item.gameObject.AddComponent<Button>();
            item.levelText = Add<Text>(item.transform, "Text");
            item.levelText.text = i.ToString();
            item.LockImage = Add<Image>(item.transform, "Lock");
            item.LockImage.gameObject.SetActive(i > 1);
        }

        var weapon = Panel(null, "Weapon/WeaponPanel");
        var weaponPanel = weapon.gameObject.AddComponent<WeaponPanel>();
        Add<Text>(weapon, "WeaponPrice");
        Buttons(weapon, "Equiped", "UpgradeBt");
        Hidden<Button>(weapon, "Buy");
        // Weapon models live under their own root; each is named after its weapon with Model
        // appended and is built inactive.
        var models = Obj(null, "WeaponManager").transform;
        // After the name come index, price, weapon type, damage, range, reload, recoil, fire rate
        // and magazine size. The Pistol, with price 0, is the only one whose EquipedImage starts
        // active.
        Weapon(weapon, models, "Pistol", 0, 0, 0, 100, 300, 2, 10, 1.5f, 12);
        Weapon(weapon, models, "Shotgun", 1, 2000, 1, 300, 150, 2.5f, 25, 1.8f, 8);
        Weapon(weapon, models, "M4", 2, 4000, 1, 200, 600, 2, 15, 0.5f, 30);
        Weapon(weapon, models, "Sniper", 3, 6000, 2, 500, 1000, 3, 20, 1.8f, 5);

        var upgrade = Panel(null, "Upgrade/UpgradePanel");
        upgrade.gameObject.AddComponent<UpgradePanel>();
        // Each stat gets an Image at STAT/STATImage/Image and an up Button at STAT/UpSTAT, e.g.
        // Damge/DamgeImage/Image and Damge/UpDamge.
        foreach (var stat in new[] { "Damge", "Range", "Reload", "Frate", "Msize", "Recoil" })
        {
            Add<Image>(upgrade, stat + "/" + stat + "Image/Image");
            Add<Button>(upgrade, stat + "/Up" + stat);
        }
        // The notice inside the upgrade panel is itself hidden and holds its own button.
        Add<Button>(Panel(upgrade, "UpgradeNotice"), "UpgradeNoticeBt");
        Add<Button>(upgrade, "CloseBt");

        // Shop builds a separate Shopping root, and its ShopPanel is linked to the menu panel's
        // MenuPanel script.
        Shop().menuPanel = menu.GetComponent<MenuPanel>();

        var turntable = Panel(null, "Turntable/TurntablePanel");
        turntable.gameObject.AddComponent<TurntablePanel>();
        var prize = Panel(turntable, "TurntableNotice");
        Add<Text>(prize, "GiftsText");
        Buttons(prize, "CloseGifts");
        Buttons(turntable, "pointer", "TurntableShare", "TurntableRate");
        Hidden<Image>(turntable, "Mark");

        var sign = Panel(null, "Sign/SignPanel");
        Hidden<Text>(sign, "WaittingText");
        // The seven day entries are built inside Select, which runs when ToArray forces it. Each
        // DayN button and its hidden Signed image therefore exist in day order before SignShare
        // and SignRate, and SignImages[0] is day 1.
        sign.gameObject.AddComponent<SignPanel>().SignImages = Enumerable.Range(1, 7).Select(day =>
        {
            Add<Button>(sign, "SignControl/Day" + day);
            return Hidden<Image>(sign, "SignControl/Day" + day + "/Signed");
        }).ToArray();
        Buttons(sign, "SignShare", "SignRate");
        var gifts = Panel(sign, "GiftsPanel");
        Add<Text>(gifts, "GiftsText");
        Buttons(gifts, "CloseGifts");

        // Notice builds the shared notice panel; the menu version also gets a FreeCoins button and
        // a link to the weapon panel.
        var notice = Notice();
        notice.freeCoins = Add<Button>(notice.transform, "FreeCoins");
        notice.weaponPanel = weaponPanel;

        var loading = Panel(null, "Loading/LoadingPanel");
        loading.gameObject.AddComponent<LoadingPanel>();
        Add<Image>(loading, "Image");
        Add<Text>(loading, "SliderText");

        // The sounds manager carries two AudioSource components, and nothing here tells them
        // apart.
        var sounds = Obj(null, "SoundsManager");
        sounds.AddComponent<SoundsManager>();
        sounds.AddComponent<AudioSource>();
        sounds.AddComponent<AudioSource>();

        var ads = Obj(null, "ManagerAds");
        var manager = ads.AddComponent<ManagerAds>();
        ads.AddComponent<UnityAdsDemo>();
        ads.AddComponent<GoogleAdsDemo>();
        ads.AddComponent<ChartboostAdsDemo>();
        ads.AddComponent<PlayGamesScript>();
        ads.AddComponent<PromotionGame>();
        // Each private ManagerAds field marked SerializeField receives the first component on this
        // object whose type fits it. First throws if a field has no match, which stops the scene
        // build.
        foreach (var field in typeof(ManagerAds).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
            field.SetValue(manager, ads.GetComponents<Component>().First(field.FieldType.IsInstanceOfType));
    }

    /// <summary>
    /// Creates one weapon entry with a Button and the given stats, plus its inactive model under
    /// models.
    /// </summary>
    private static void Weapon(Transform panel, Transform models, string name, int index, int price, int type,
        int damage, float range, float reload, float recoil, float rate, int magazine)
    {
        var item = Add<WeaponItem>(panel, name);
        item.gameObject.AddComponent<Button>();
        item.Index = index;
        item.Price = price;
        item.WeaponType = type;
        item.Damge = damage;
        item.Range = range;
        item.Reload = reload;
        item.Recoil = recoil;
        item.Frate = rate;
        item.Msize = magazine;
        Add<Image>(item.transform, "EquipedImage").gameObject.SetActive(price == 0);
        Obj(models, name + "Model").SetActive(false);
    }

    private static void Waves()
    {
        // Player returns the FPS Main root, which becomes the level manager's player.
        var player = Player();
        var manager = Add<LevelManager>(null, "LevelManager");
        manager.Player = player;
        manager.ZombiePrefab = Zombies();
        // Three spawn points sit under the manager at x -20, 0 and 20 and z 40. The next Points
        // call makes three nodes at z 0 whose array is not kept.
        manager.EnemySpawnPoint = Points(manager.transform, "EnemySpawn", 40);
        manager.PlayerNodeParent = Obj(manager.transform, "PlayerNodeParent").transform;
        Points(manager.PlayerNodeParent, "Node", 0);

        var miniMap = Add<MiniMap>(null, "MiniMapUi");
        var hud = miniMap.transform;
        Hidden<Text>(hud, "Text");
        Buttons(hud, "PauseClick", "ShopClick");
        manager.GetCoinsText = Add<Text>(hud, "Coins");
        manager.GetCoinsText.text = "0";
        // The map area is a RectTransform with a 200 by 150 rect. The enemy icon and arrow come
        // from EngineHost prefabs and are given Images.
        var rect = Add<RectTransform>(hud, "Map");
        rect.rect = new Rect(0, 0, 200, 150);
        miniMap.MiniMapUi = rect;
        miniMap.ArrowParent = Obj(hud, "ArrowParent").transform;
        miniMap.enemyIcon = EngineHost.Prefab("EnemyIcon").transform;
        miniMap.enemyIcon.gameObject.AddComponent<Image>();
        miniMap.Arrow = EngineHost.Prefab("Arrow");
        miniMap.Arrow.AddComponent<Image>();

        // Wave mode puts PausePanel, LosePanel and WinPanel scripts on its screens.
        Screens(manager, true);
        // The shop's weapons link is found below the FPS Main root, on its FPS Player child.
        Shop().PlayerWeapons = player.GetComponentInChildren<PlayerWeapons>();
        // This notice panel is built, but no reference to it is kept.
        Notice();
        manager.ShowCoinsText = Hidden<Text>(null, "ShowCoinsText").gameObject;
        manager.ShowHeadShotImage = Hidden<Image>(null, "ShowHeadShotImage").gameObject;
        manager.EvaluationPanel = Panel(null, "EvaluationPanel").gameObject;
    }

    private static void Timed()
    {
        Player();
        var level = Add<LevelOne>(null, "LevelOne");
        // The spawn points are built as children of LevelOne, but their array is not stored in any
        // field here.
        Points(level.transform, "EnemySpawn", 40);
        level.Emeny = Zombies();
        level.Damage = 10;
        level.Speed = 1;
        level.PlayerSpawn = Obj(null, "PlayerSpawn").transform;
        level.timeText = Add<Text>(null, "Timer");
        Screens(level, false);
        // With no PausePanel script on the timed screens, the pause button calls
        // LevelOne.OnPauseClick directly.
        Add<Button>(null, "PauseButton").onClick.AddListener(level.OnPauseClick);
    }

    /// <summary>The player, crosshair, touch controls and countdown of both game modes.</summary>
    private static GameObject Player()
    {
        // The body is a child of the FPS Main root, and the camera sits below the body.
        var body = Obj(null, "FPS Main/FPS Player");
        body.AddComponent<InputControl>();
        body.AddComponent<FPSPlayer>();
        body.AddComponent<FPSRigidBodyWalker>();
        // The footstep clip is the first AudioClip named footstep among the Sounds resources;
        // First throws if there is none.
        body.AddComponent<Footsteps>().footStepClip = Resources.LoadAll<AudioClip>("Sounds").First(c => c.name == "footstep");
        // The WeaponBehavior on the same body becomes the current weapon component of
        // PlayerWeapons.
        body.AddComponent<PlayerWeapons>().CurrentWeaponBehaviorComponent = body.AddComponent<WeaponBehavior>();
        var camera = Obj(body.transform, "Main Camera");
        // Unity's Camera.main finds the camera by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControl>().playerObj = body;

        Add<FrontSight>(null, "FrontSight").gameObject.AddComponent<Image>();

        // The controller panel is built active with an Image. Each touch control is its own child,
        // stored in the matching ControllerPanel field.
        var controls = Add<ControllerPanel>(null, "ControllerPanel");
        var pad = controls.transform;
        pad.gameObject.AddComponent<Image>();
        controls.Joystick = Add<ETCJoystick>(pad, "Joystick");
        controls.Fire = Add<ETCJoystick>(pad, "Fire");
        controls.TouchPad = Add<ETCTouchPad>(pad, "TouchPad");
        controls.Aim = Add<ETCButton>(pad, "Aim");
        controls.Jump = Add<ETCButton>(pad, "Jump");
        controls.Reload = Add<ETCButton>(pad, "Reload");
        controls.AddBlood = Add<ETCButton>(pad, "AddBlood");
        controls.Switch = Add<ETCButton>(pad, "Switch");
        controls.Grenade = Add<ETCButton>(pad, "Grenade");

        Add<Text>(Add<Reciprocal>(null, "Reciprocal").transform, "Text");
        // Returns the FPS Main root rather than the body.
        return body.transform.parent.gameObject;
    }

    /// <summary>Pause, lose and win screens; timed mode has no scripts on them.</summary>
    private static void Screens(MonoBehaviour level, bool scripted)
    {
        // Each screen is a hidden panel inside its own root, e.g. PausePanel/Pause, with one
        // Button per path.
        var pause = Panel(null, "PausePanel/Pause");
        Buttons(pause, "Resume", "Restart", "Menu", "PauseLeaderboard", "PauseAchievement", "PauseRate", "PauseShare");
        var lose = Panel(null, "LosePanel/LoseImage");
        Buttons(lose, "Restart", "Menu", "LoseLeaderboard", "LoseAchievement", "LoseRate", "LoseShare");
        var win = Panel(null, "Win/WinShow");
        Buttons(win, "Menu", "NextLevel", "WinLeaderboard", "WinAchievement", "WinRate", "WinShare");
        if (scripted)
        {
            pause.gameObject.AddComponent<PausePanel>();
            lose.gameObject.AddComponent<LosePanel>();
            win.gameObject.AddComponent<WinPanel>();
        }
        // LevelManager and LevelOne name these fields alike.
        dynamic fields = level;
        // The lose and win screens each get Coins and Level texts, and the win panel object itself
        // becomes WinShow.
        fields.ShowLoseCoinsText = Add<Text>(lose, "Coins");
        fields.ShowLoseLevelText = Add<Text>(lose, "Level");
        fields.ShowGetCoinsText = Add<Text>(win, "Coins");
        fields.ShowLevelText = Add<Text>(win, "Level");
        fields.WinShow = win.gameObject;
    }

    private static ShopPanel Shop()
    {
        var shop = Panel(null, "Shopping/ShopPanel");
        // For ("Grenade", "G", "Gren") this makes the texts Grenade/GImage/HaveGren and
        // Grenade/Gtext and the buttons Grenade/AddG and Grenade/MinusG; medicine and bullets
        // follow the same pattern.
        foreach (var (group, initial, have) in new[] { ("Grenade", "G", "Gren"), ("Medicine", "M", "Medi"), ("Bullet", "B", "Bullet") })
        {
            Add<Text>(shop, group + "/" + initial + "Image/Have" + have);
            Add<Text>(shop, group + "/" + initial + "text").text = "0";
            Buttons(shop, group + "/Add" + initial, group + "/Minus" + initial);
        }
        // The counters and the total price start with the text 0.
        Add<Text>(shop, "TotalPrice/PriceText").text = "0";
        Buttons(shop, "ShopBuy", "CloseClick");
        // ShopPanel goes on the hidden panel after its children exist. It is returned so callers
        // can link it to the menu or the player.
        return shop.gameObject.AddComponent<ShopPanel>();
    }

    private static NoticePanel Notice()
    {
        var notice = Panel(null, "Notice/NoticePanel");
        Buttons(notice, "CloseNotice");
        return notice.gameObject.AddComponent<NoticePanel>();
    }

    private static GameObject[] Zombies()
    {
        // A single prefab carries the damage and attack scripts, so the returned array holds one
        // zombie type.
        var zombie = EngineHost.Prefab("Zombie");
        zombie.AddComponent<CharacterDamage>();
        zombie.AddComponent<NPCAttack>();
        return new[] { zombie };
    }

    private static Transform[] Points(Transform parent, string name, float z)
    {
        // Points 1 to 3 are placed at x = 20*i - 40, that is -20, 0 and 20, with the given z.
        return Enumerable.Range(1, 3).Select(i =>
        {
            var point = Obj(parent, name + i).transform;
            point.localPosition = new Vector3(20 * i - 40, 0, z);
            return point;
        }).ToArray();
    }

    /// <summary>Finds or makes each object along the path; a null parent starts a new root.</summary>
    private static GameObject Obj(Transform parent, string path)
    {
        foreach (var name in path.Split('/'))
        {
            // Only an existing child with this exact name is reused, so "Map1/One_Leaderboard"
            // lands under the Map1 button made earlier. With a null parent the first segment is
            // never looked up, so each call makes a new root even when one with that name exists.
            var child = parent == null ? null : parent.FindChild(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                if (parent != null)
                    child.SetParent(parent, false);
            }
            parent = child;
        }
        return parent.gameObject;
    }

    private static T Add<T>(Transform parent, string path) where T : Component, new()
    {
        return Obj(parent, path).AddComponent<T>();
    }

    private static T Hidden<T>(Transform parent, string path) where T : Component, new()
    {
        var component = Add<T>(parent, path);
        // Deactivating after adding keeps the component but hides the object and its children,
        // which show then skips.
        component.gameObject.SetActive(false);
        return component;
    }

    /// <summary>A screen that starts hidden, with a background image.</summary>
    private static Transform Panel(Transform parent, string path)
    {
        // Panels are hidden objects carrying an Image.
        return Hidden<Image>(parent, path).transform;
    }

    private static void Buttons(Transform parent, params string[] paths)
    {
        foreach (var path in paths)
            Add<Button>(parent, path);
    }
}
