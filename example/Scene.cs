// The start's scene: makes every object, child and collider that the game's scripts look up and wires
// their public fields, as Unity does when it loads the scene; then takes the player's commands and
// shows the screen. The tests build the same scene.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Do and Show work on Engine's shared object list, not on these fields, so after another Build
/// both act on the newest scene only.
/// </summary>
public class Scene
{
    public Menu menu;
    public Player player;
    public Shop shop;
    public PluginManager pluginManager;
    public GoogleManager googleManager;
    public Ads ads;

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to it: EnemyLeft at
    /// (-0.798, 0.670) under the unturned Enemy at (0, 3) lies at (-0.798, 3.670).
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The component comes after SetActive, so a behaviour on an inactive object gets Awake but no
    /// OnEnable, as Engine.Made checks isActiveAndEnabled.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0) where T : Component, new() =>
        Make(name, parent, active, x, y).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        var label = Make<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, Sprite sprite, bool active = true)
    {
        var picture = Make<Image>(name, parent, active);
        picture.sprite = sprite;
        return picture;
    }

    /// <summary>
    /// NameToLayer gives Enemy 8, EnemyLeft 9 and EnemyRight 10; Linecast tests bit 1 &lt;&lt;
    /// layer of its mask, so a mask of 1 &lt;&lt; 9 meets EnemyLeft's circle alone.
    /// </summary>
    static GameObject Collider(string name, GameObject parent, string layer, float radius, float x, float y)
    {
        var o = Make(name, parent, true, x, y);
        o.layer = LayerMask.NameToLayer(layer);
        o.AddComponent<CircleCollider2D>().radius = radius;
        return o;
    }

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();

    public static Scene Build()
    {
        // Reset comes first, so a second Build starts from an empty object list and reads
        // PlayerPrefs from its file again; saved coins and character carry over.
        Engine.Reset();
        var scene = new Scene();

        var camera = Make("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 7;
        var cameraShake = camera.AddComponent<CameraShake>();

        var sound = Make<SoundMgr>("SoundMgr");
        // A stub AudioSource prints only while its object is active, so turning SoundMgr's object
        // off silences music and effects alike.
        sound.bgmSource = sound.gameObject.AddComponent<AudioSource>();
        sound.effectSource = sound.gameObject.AddComponent<AudioSource>();
        // The order is the index: PlayerBGM(1, ...) plays game_bgm, and ShotSound(4), which every
        // Shop button calls, plays click.
        sound.bgmClips = Clips("menu_bgm", "game_bgm");
        sound.effectClips = Clips("slash", "dead", "clear", "start", "click", "appear", "scream", "enemy_dead", "level");

        // The blade runs from the player to Spot. The enemy stands 3 from the player, as Dummy does,
        // and the blade is on it within 15.5 degrees. Its side colliders stand 20 degrees round the
        // player on either side (given in the enemy's frame, which is turned 40 degrees less than its
        // bearing) and end within 24 degrees, closer than a kill moves the enemy from the blade.
        var player = scene.player = Make<Player>("Player");
        // Awake and any OnEnable have already run; this only keeps Engine.Step from calling Start
        // and Update until enabled is true again.
        player.enabled = false;
        Make("Sencer", player.gameObject);
        player.spot = Make("Spot", player.gameObject, true, 4, 0);
        // There is one body per entry of characterPrice; Shop.CharacterOn keeps active only the
        // one at the saved CharacterNum, so a CharacterNum of 1 shows Character1 alone.
        player.playerSpain = Enumerable.Range(0, 3).Select(i => Make<SkeletonAnimation>("Character" + i, player.gameObject)).ToArray();
        player.dummy = Make("Dummy", null, true, 0, 3);
        var enemy = player.enemy = Collider("Enemy", null, "Enemy", 0.8f, 0, 3);
        // While Enemy is off, Linecast passes over it and both side colliders, since it tests
        // activeInHierarchy.
        enemy.SetActive(false);
        player.enemySpain = Make<SkeletonAnimation>("Enemy_Spain", enemy);
        // Each side lies about 1.04 from the enemy's centre, sqrt(0.798² + 0.670²) and sqrt(0.521²
        // + 0.902²), which is 2 · 3 · sin 10°, the chord of 20 degrees at radius 3; a radius of
        // 0.2 adds about 3.8 degrees.
        player.enemyLeft = Collider("EnemyLeft", enemy, "EnemyLeft", 0.2f, -0.798f, 0.670f);
        player.enemyRight = Collider("EnemyRight", enemy, "EnemyRight", 0.2f, 0.521f, -0.902f);
        player.targetEffect = Make<SkeletonAnimation>("TargetEffect", enemy, false).gameObject;
        player.enemySpainEfc = Make<SkeletonAnimation>("EnemyEffect", null, false);
        player.coinEffect = Make<SkeletonAnimation>("CoinEffect", null, false).gameObject;
        player.enemyBgUp = Make<SkeletonAnimation>("EnemyBgUp", null, false, 0, 6);
        player.enemyBgDown = Make<SkeletonAnimation>("EnemyBgDown", null, false, 0, -6);
        player.mainCamera = camera;
        player.cameraShake = cameraShake;

        var canvas = Make("Canvas");
        var menu = scene.menu = Make<Menu>("Menu");
        var highscoreOff = new Sprite("highscore_locked");
        menu.highscoreSpr = new Sprite("highscore");
        menu.highscoreOffSpr = highscoreOff;
        menu.sndOnSpr = new Sprite("sound_on");
        menu.sndOffSpr = new Sprite("sound_off");
        menu.tabImage_Cash = new Sprite("tab_coins");
        menu.tabImage_Character = new Sprite("tab_characters");
        menu.soundMgr = sound.gameObject;
        menu.player = player;
        menu.companyBack = Picture("CompanyBack", canvas, new Sprite("company"));
        menu.companyLogo = Picture("CompanyLogo", menu.companyBack.gameObject, new Sprite("company_logo"));
        menu.warningMsg = Label("WarningMsg", canvas, "Warning");
        menu.gameLogo = Picture("GameLogo", canvas, new Sprite("logo")).gameObject;
        menu.normalBtn = Make("NormalBtn", canvas);
        menu.highScoreBtn = Picture("HighScoreBtn", canvas, highscoreOff).gameObject;
        menu.soundBtn = Picture("SoundBtn", canvas, menu.sndOnSpr).gameObject;
        menu.deleteBtn = Make("DeleteBtn", canvas);
        menu.googleBtn = Make("GoogleBtn", canvas);
        menu.rankingBtn = Make("RankingBtn", canvas, false);
        menu.achievementBtn = Make("AchievementBtn", canvas, false);
        menu.moreGameBtn = Make("MoreGameBtn", canvas);
        menu.menuShopBtn = Make("MenuShopBtn", canvas);
        menu.resetBtn = Make("ResetBtn", canvas, false);
        menu.reset2Btn = Make("Reset2Btn", canvas, false);
        menu.homeBtn = Make("HomeBtn", canvas, false);
        menu.ingameShopBtn = Make("IngameShopBtn", canvas, false);
        menu.stageNum = Label("StageNum", canvas, "", false);
        player.killFont = Label("KillCount", canvas, "", false);
        // A RectTransform replaces the object's first Transform and keeps Canvas as parent, so
        // this position is the one used; KillFont must be made after this step, or it would hang
        // under the dropped Transform.
        player.killFont.gameObject.AddComponent<RectTransform>().localPosition = new Vector3(2, 375.4f);
        Label("KillFont", player.killFont.gameObject, "Left");
        player.tuto = Label("Tuto", canvas, "Tap while the blade is on the enemy", false).gameObject;
        player.result = Make<SkeletonGraphic>("Result", canvas, false);
        player.blood = Make<RawImage>("Blood", canvas);
        player.blood.color = new Color(1, 0, 0, 0);
        menu.fadeEfc = Make<SkeletonGraphic>("FadeEfc", canvas, false);
        menu.inGmaeBanner = Make("InGameBanner", canvas);

        // Shop.Character finds Message among PopUp's direct children with FindChild, which
        // compares names exactly, so Ok and OK are separate children.
        var popUp = menu.popUp = Make("PopUp", canvas, false);
        Label("Message", popUp, "");
        Make("Yes", popUp);
        Make("No", popUp);
        Make("Ok", popUp, false);
        Make("OK", popUp, false);
        Make("MoreGames", popUp, false);
        menu.popUp_Option = Make("PopUp_Option", canvas, false);
        menu.level = Label("Level", menu.popUp_Option, "");

        var shop = scene.shop = Make<Shop>("Shop");
        shop.menu = menu;
        shop.player = player;
        // Character(1) asks 100 coins, and ShopYes buys only with at least that many; character 0
        // costs 0, so it is always affordable.
        shop.characterPrice = new[] { 0, 100, 300 };
        // BuyCash takes 1 from its product number: BuyCash("2") adds cashValue[1] = 500 coins.
        shop.cashValue = new[] { 100, 500, 1200 };
        menu.shop = Make("ShopPanel", canvas, false);
        menu.shopTab = Picture("ShopTab", menu.shop, menu.tabImage_Cash);
        shop.coinText = Label("Coin", menu.shop, "");
        menu.characterShop = Make("CharacterShop", menu.shop);
        menu.coinShop = Make("CoinShop", menu.shop, false);
        for (int i = 0; i < 3; i++)
        {
            Label("CharacterBtn" + i, menu.characterShop, shop.characterPrice[i] + " coins");
            Label("ProductBtn" + (i + 1), menu.coinShop, shop.cashValue[i] + " coins");
        }
        menu.shopScript = shop;
        player.menu = menu;
        player.shop = shop;

        var google = scene.googleManager = Make<GoogleManager>("GoogleManager");
        google.menu = menu;
        player.googleManager = google;
        var ads = scene.ads = menu.ads = Make<Ads>("Ads");
        ads.menu = menu;
        // The plug-in stub answers through UnitySendMessage, which finds the active object named
        // PluginManager, so this name must stay as it is.
        var plugin = scene.pluginManager = menu.pluginManager = Make<PluginManager>("PluginManager");
        plugin.shop = shop;
        plugin.popUp = popUp;
        return scene;
    }

    /// <summary>One typed command: click Component.Method [int], tap, back or wait SECONDS.</summary>
    public void Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                var names = words[1].Split('.');
                // The name must be a full type name; the game scripts shown have no namespace, so
                // "Shop" is enough, and an unknown name throws.
                var type = typeof(Menu).Assembly.GetType(names[0], true);
                // This takes the first object in creation order with that component, active or
                // not; First throws when there is none.
                var target = Engine.Objects.Select(o => o.GetComponent(type)).First(c => c != null);
                // Arguments are parsed as ints and methods are matched by count only, so
                // Shop.BuyCash, which takes a string, is found but its Invoke throws.
                object[] args = words.Skip(2).Select(w => (object)int.Parse(w)).ToArray();
                var handler = type.GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
                (handler ?? throw new ArgumentException("no button " + words[1])).Invoke(target, args);
                Engine.Step();
                break;
            case "tap":
                // On the 1080 by 1920 screen this is (540, 640); Input holds the tap for the next
                // Step only, which then clears it.
                Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 3f));
                Engine.Step();
                break;
            case "back":
                Input.KeyUp(KeyCode.Escape);
                Engine.Step();
                break;
            case "wait":
                // Run rounds to whole frames of 1/60 s: "wait 0.5" runs 30 frames and "wait 0.005"
                // runs none; InvariantCulture keeps the dot as the decimal point.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("commands: click Component.Method [int], tap, back, wait SECONDS");
        }
    }

    /// <summary>Each active object with its world position, and what it shows.</summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        // Creation order keeps the screen in Build's order; activeInHierarchy hides the children
        // of an inactive parent, even when they are active themselves.
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            screen.Append("  " + o.name + " " + o.transform.position);
            if (o.GetComponent<Text>() is Text t && t.text != "") screen.Append(" \"" + t.text.Replace("\n", " ") + "\"");
            if (o.GetComponent<Image>() is Image i) screen.Append(" [" + i.sprite.name + "]");
            if (o.GetComponent<RawImage>() is RawImage r) screen.Append(" alpha " + r.color.a.ToString("0.00"));
            // SkeletonGraphic derives from SkeletonAnimation, so Result and FadeEfc show here too;
            // null means no animation has been set yet.
            if (o.GetComponent<SkeletonAnimation>()?.AnimationName is string a) screen.Append(" <" + a + ">");
            screen.AppendLine();
        }
        return screen.ToString();
    }
}
