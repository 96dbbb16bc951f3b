/*
 * Builds the two scenes from code and registers each builder with the engine under its build
 * index. Menu creates the managers first, then the menu canvas. Each panel on the canvas starts
 * hidden and is opened and closed by buttons whose persistent listeners call container methods by
 * name, some with a fixed argument. Battle creates the game info, the camera, the battle
 * controller object, the aim line and cannon, the game UI and three walls. Scripts and Host find
 * objects by these names, for example Gold, Fade, PauseMenu and Upgrade, so the names must stay as
 * they are.
 */
using Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
    /// <summary>The two scenes of the build: 0 the menu, 1 the battle.</summary>
    public static class Scenes
    {
        /// <summary>
        /// Host.Boot loads scene 0, and Host.Status treats build index 1 as the battle.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene(0, Menu);
            Engine.RegisterScene(1, Battle);
        }

        /// <summary>The managers kept across scenes, then the menu.</summary>
        public static void Menu()
        {
            Make("UserInfo", null, typeof(UserInfoContainer), typeof(GoogleMobileAdsContainer));
            var audio = Make("AudioManager", null, typeof(UIAudioManagerContainer), typeof(AudioSource));
            // bgm points at the AudioSource on the same object, which is given a one-second
            // placeholder clip.
            audio.GetComponent<UIAudioManagerContainer>().bgm = audio.GetComponent<AudioSource>();
            audio.GetComponent<AudioSource>().clip = AudioClip.Create("bgm", 44100, 1, 44100, false);
            var changer = Ui("ScenceChanger", null, typeof(ScenceChanger)).GetComponent<ScenceChanger>();
            // Host.Aim looks for the Fade object: while it is active, a press counts as over the
            // UI. The video images start hidden.
            changer.parent = Ui("Fade", changer.transform);
            changer.videoIn = Hidden(Ui("VideoIn", changer.parent.transform, typeof(RawImage))).GetComponent<RawImage>();
            changer.videoOut = Hidden(Ui("VideoOut", changer.parent.transform, typeof(RawImage))).GetComponent<RawImage>();

            var loading = Make("UILoading", null, typeof(UILoadingContainer));
            // Each of the three item models gets the children and the material fields that
            // ItemState reads.
            var items = Make("ItemState", null, typeof(ItemState)).GetComponent<ItemState>();
            items.chest = Make("ItemChest", items.transform);
            Make("up", items.chest.transform);
            Make("down", items.chest.transform);
            items.book = Make("Book", items.transform);
            Make("line", items.book.transform);
            Make("mao", items.book.transform);
            items.boom = Make("Boom", items.transform);
            Make("bomb", items.boom.transform);
            items.chestMat = new Material();
            items.bookMat = new Material();
            items.boomMat = new Material();

            var canvas = Ui("Canvas", null).transform;
            var ui = Make("UIControl", canvas, typeof(UIControlContainer)).GetComponent<UIControlContainer>();
            var main = Ui("Main", canvas);
            ui.normalPlane = main;
            Ui("LevelProgress", main.transform);
            // Build.Label starts these at "0". Host.Status reads them by these object names, so in
            // its output the flag text shows as Stage and the star text as Level.
            ui.goldText = Label("Gold", main.transform);
            ui.gemText = Label("Gem", main.transform);
            ui.flagText = Label("Stage", main.transform);
            ui.starText = Label("Level", main.transform);

            var manager = Make("GameManager", null, typeof(UIGameManagerContainer)).GetComponent<UIGameManagerContainer>();
            Button("StartBattle", main.transform, manager, "ScenceChange");
            manager.skillBtn = Ui("SkillDot", main.transform);
            manager.shieldBtn = Ui("ShieldDot", main.transform);
            manager.cannon = Make("Cannon", null, typeof(Animator));
            Make("top", manager.cannon.transform);

            // Each panel is made hidden, so the menu starts with only Main showing. Host.Status
            // lists a panel as open once it is active.
            ui.skillPlane = Hidden(Ui("SkillPlane", canvas));
            var tabs = Make("Tabs", ui.skillPlane.transform, typeof(SkillCtrlContainer)).GetComponent<SkillCtrlContainer>();
            Ui("bg", ui.skillPlane.transform);
            tabs.on = Art("on");
            tabs.off = Art("off");
            // Both tab buttons call ChangeTab, told apart by the fixed argument 0 or 1.
            tabs.btnTop = Button("TabTop", ui.skillPlane.transform, tabs, "ChangeTab", 0);
            tabs.btnBottom = Button("TabBottom", ui.skillPlane.transform, tabs, "ChangeTab", 1);
            // Chained assignment: the tab control and the game manager hold the same two plane
            // objects.
            tabs.planeTop = manager.skillPlaneTop = Ui("PlaneTop", ui.skillPlane.transform);
            tabs.planeBottom = manager.skillPlaneBottom = Ui("PlaneBottom", ui.skillPlane.transform);
            Button("OpenSkill", main.transform, ui, "OpenSkillPlane");
            Button("CloseSkill", ui.skillPlane.transform, ui, "CloseSkillPlane");

            ui.shieldPlane = Hidden(Ui("ShieldPlane", canvas));
            manager.skillNormalPlane = Ui("PlaneNormal", ui.shieldPlane.transform);
            // One method both opens and closes; the fixed true or false argument chooses which.
            // The developer and chest panels use the same pattern.
            Button("OpenShield", main.transform, ui, "ToggleShieldPlane", true);
            Button("CloseShield", ui.shieldPlane.transform, ui, "ToggleShieldPlane", false);
            ui.popPlane = Hidden(Ui("PopPlane", canvas));
            Button("ClosePop", ui.popPlane.transform, ui, "ClosePopPlane");
            ui.developerPlane = Hidden(Ui("DeveloperPlane", canvas));
            Button("OpenDeveloper", main.transform, ui, "ToggleDeveloperPlane", true);
            Button("CloseDeveloper", ui.developerPlane.transform, ui, "ToggleDeveloperPlane", false);

            ui.levelUpPlane = Hidden(Ui("LevelUpPlane", canvas, typeof(UILevelUpContainer)));
            var levelUp = ui.levelUpPlane.GetComponent<UILevelUpContainer>();
            levelUp.lightBG = Ui("Light", levelUp.transform);
            levelUp.noteObject = Ui("Note", levelUp.transform);
            Button("CloseLevelUp", levelUp.transform, ui, "ToggleLevelUpPlane", false);

            manager.gameEndPlane = Hidden(Ui("GameEndPlane", canvas));
            // The failure content starts hidden inside the game-end panel, with its level label
            // under it.
            Label("LevelText", Hidden(Ui("Content-Fail", manager.gameEndPlane.transform)).transform);
            Button("CloseGameEnd", manager.gameEndPlane.transform, manager, "CloseGameEndPlane");

            // The win panel is both the object of UIGameWinContainer and manager.gameSuccessPlane.
            // Its parent field points back at Main.
            var win = Hidden(Ui("GameSuccessPlane", canvas, typeof(UIGameWinContainer))).GetComponent<UIGameWinContainer>();
            manager.gameSuccessPlane = win.gameObject;
            win.parent = main;
            win.chest = Make("Chest3D", win.transform);
            Make("up", Make("Chest", win.chest.transform).transform);
            win.lightBG = Ui("Light", win.transform);
            foreach (var particles in new[] { "Gold", "Gem", "Light" }) Ui("Particle System " + particles, win.transform);
            // AdReward calls OpenGameEndChest with true and NormalReward with false. Each button
            // then gets gold and gem texts.
            win.btns = new[] { Button("AdReward", win.transform, win, "OpenGameEndChest", true).gameObject, Button("NormalReward", win.transform, win, "OpenGameEndChest", false).gameObject };
            foreach (var b in win.btns)
            {
                Tmp("gold", b.transform);
                Tmp("gem", b.transform);
            }

            var chest = Make("ChestControl", canvas, typeof(UIChestContainer)).GetComponent<UIChestContainer>();
            chest.closeChest = Art("closeChest");
            chest.openChest = Art("openChest");
            chest.chest = Make("ChestModel", null);
            chest.chestItem = Picture("ChestItem", chest.chest.transform).gameObject;
            chest.gameSuccessPlane = win.gameObject;
            chest.chestTimerPlane = Ui("ChestTimer", main.transform);
            Label("TimeText", Ui("Timing", chest.chestTimerPlane.transform).transform, "");
            Button("OpenChest", chest.chestTimerPlane.transform, chest, "OpenChest");
            // ui.chestPlane and chest.chestPopPlane are one object. It holds OpenView, NotOpenView
            // and a hidden NoChestView.
            ui.chestPlane = chest.chestPopPlane = Hidden(Ui("ChestPlane", canvas));
            var pop = chest.chestPopPlane.transform;
            Button("Open", Ui("OpenView", pop).transform, chest, "OpenChest");
            var notOpen = Ui("NotOpenView", pop).transform;
            Label("Text", Button("BuyByGem", notOpen, chest, "OpenByGem").transform, "");
            Button("BuyByAd", notOpen, chest, "OpenByAd");
            Hidden(Ui("NoChestView", pop));
            Tmp("TimeTextMesh", pop);
            Tmp("ChestNumber", pop);
            Button("OpenChestPlane", main.transform, ui, "ToggleChestPlane", true);
            Button("CloseChestPlane", pop, ui, "ToggleChestPlane", false);

            // Only BuyGem gets a listener here. The three gold buttons and their labels are handed
            // to ShopContainer as fields.
            var shop = Ui("Shop", canvas, typeof(ShopContainer)).GetComponent<ShopContainer>();
            shop.goldLittle = Button("GoldLittle", shop.transform);
            shop.goldBag = Button("GoldBag", shop.transform);
            shop.goldLot = Button("GoldLot", shop.transform);
            shop.goldLittleText = Label("GoldLittleText", shop.goldLittle.transform);
            shop.goldBagText = Label("GoldBagText", shop.goldBag.transform);
            shop.goldLotText = Label("GoldLotText", shop.goldLot.transform);
            shop.gemBuy = Button("BuyGem", shop.transform, shop, "BuyGem");
            shop.canBuySprite = Art("canBuy");
            shop.notBuySprite = Art("notBuy");
            shop.note = Ui("Note", shop.transform);
            Label("Text", shop.note.transform, "");

            var settings = Ui("Settings", canvas, typeof(SettingViewContainer)).GetComponent<SettingViewContainer>();
            Button("Setting", settings.transform, settings, "ToggleSettingView");
            // Each toggle's listener gets the toggle itself as its fixed argument. Sound and Music
            // start on and About starts off. Host.Click presses a toggle by flipping isOn.
            settings.audioCtrlBtn = Toggle("Sound", settings.transform);
            settings.audioCtrlBtn.onValueChanged.AddPersistentListener(settings, "ToggleAudioView", settings.audioCtrlBtn);
            settings.musicCtrlBtn = Toggle("Music", settings.transform);
            settings.musicCtrlBtn.onValueChanged.AddPersistentListener(settings, "ToggleMusicView", settings.musicCtrlBtn);
            var about = Toggle("About", settings.transform, false);
            about.onValueChanged.AddPersistentListener(settings, "ToggleAboutView", about);
        }

        /// <summary>The battle; UIGameinfoContainer comes first, as the editor's script order puts it.</summary>
        public static void Battle()
        {
            Make("GameInfo", null, typeof(UIGameinfoContainer));
            var camera = Make("Main Camera", null, typeof(Camera), typeof(GameCameraSet)).GetComponent<Camera>();
            // The camera sits 10 units behind the z = 0 plane that Host.Aim projects its world
            // points from.
            camera.transform.position = new Vector3(0, 0, -10);

            var battle = Make("Battle", null, typeof(MainBattleCtr), typeof(BlockCreator), typeof(ShootBall), typeof(GameAudioCtr)).GetComponent<MainBattleCtr>();
            battle.mainCamera = camera;
            battle.levelBar = Ui("LevelBar", null);
            Add<Image>("icon_box", battle.levelBar.transform).color = new Color(0.3f, 0.3f, 0.3f);
            Add<Image>("icon_key", battle.levelBar.transform).color = new Color(0.3f, 0.3f, 0.3f);
            var dots = Ui("level_bar_dot", battle.levelBar.transform).transform;
            for (int i = 0; i < 20; i++) Toggle("dot" + i, dots, false);
            battle.playerHealthBar = Ui("HealthBar", null);
            Tmp("healthT", battle.playerHealthBar.transform);
            Add<Slider>("Slider", battle.playerHealthBar.transform);
            battle.playerMarker = Picture("PlayerMarker", null).gameObject;
            battle.playerMarker.AddComponent<PlayerMarker>();

            var aim = Make("AimLine", null, typeof(AimLine)).GetComponent<AimLine>();
            aim.aimBall = Picture("AimBall", aim.transform).gameObject;
            aim.aimLine = Make("AimLineMesh", aim.transform, typeof(MeshRenderer));
            // battle.player and aim.playerCannonAll are one object at y = -8. The cannon nests as
            // base, then top, then gun and stone, with the fire effect under top.
            battle.player = aim.playerCannonAll = Make("Player", null);
            battle.player.transform.position = new Vector3(0, -8, 0);
            aim.playerCannonBase = Make("CannonBase", battle.player.transform);
            aim.playerShadowPic = Make("Shadow", battle.player.transform);
            aim.playerCannonTop = Make("CannonTop", aim.playerCannonBase.transform);
            aim.playerCannonGun = Make("CannonGun", aim.playerCannonTop.transform);
            aim.playerCannonStone = Make("CannonStone", aim.playerCannonTop.transform);
            Make("player_fire_blow", aim.playerCannonTop.transform);

            var gameUi = Ui("GameUI", null, typeof(GameUI_Ctr)).GetComponent<GameUI_Ctr>();
            var t = gameUi.transform;
            // These buttons are made without listeners; GameUI_Ctr receives them as GameObjects.
            // Host.Aim checks for the name PauseMenu.
            gameUi.btnClearBall = Button("ClearBall", t).gameObject;
            gameUi.btnPauseGame = Button("Pause", t).gameObject;
            gameUi.pauseMenu = Ui("PauseMenu", t);
            gameUi.btnClosePauseMenu = Button("ClosePause", gameUi.pauseMenu.transform).gameObject;
            gameUi.btnBackToGame = Button("BackToGame", gameUi.pauseMenu.transform).gameObject;
            gameUi.btnBackToMain = Button("BackToMain", gameUi.pauseMenu.transform).gameObject;
            gameUi.btnSetMusic = Toggle("Music", gameUi.pauseMenu.transform).gameObject;
            gameUi.btnSetSound = Toggle("Sound", gameUi.pauseMenu.transform).gameObject;
            gameUi.clearHint = Ui("ClearHint", t);
            gameUi.skillHint1 = Ui("SkillHint1", t);
            gameUi.skillHint2 = Ui("SkillHint2", t);
            gameUi.skillIcon1 = Ui("SkillIcon1", t);
            gameUi.skillIcon2 = Ui("SkillIcon2", t);
            // GetRange(1, 8) takes the eight names at indexes 1 to 8 of ShootBall.typeName,
            // leaving out the first. Each name gets a child under both skill icons.
            foreach (var ball in ShootBall.typeName.GetRange(1, 8))
            {
                Ui(ball, gameUi.skillIcon1.transform);
                Ui(ball, gameUi.skillIcon2.transform);
            }
            gameUi.skillDamageT1 = Tmp("SkillDamageT1", t).gameObject;
            gameUi.skillDamageT2 = Tmp("SkillDamageT2", t).gameObject;

            Make("doorLight1", null).transform.position = new Vector3(-4, -6, 0);
            Make("doorLight2", null).transform.position = new Vector3(4, -6, 0);
            // The side boxes are 1 wide at x = ±4.9, so their inner faces are at ±4.4. The top box
            // is 1 tall at y = 10.1, so its underside is at 9.6. It is 10.8 wide, spanning -5.4 to
            // 5.4, the outer edges of the side walls. No wall is built along the bottom.
            Wall("WallLeft", new Vector3(-4.9f, 0, 0), new Vector2(1, 20));
            Wall("WallRight", new Vector3(4.9f, 0, 0), new Vector2(1, 20));
            Wall("WallTop", new Vector3(0, 10.1f, 0), new Vector2(10.8f, 1));
            Make("EventSystem", null, typeof(EventSystem));
        }

        /// <summary>
        /// A wall is a bare BoxCollider2D with no Rigidbody2D and no picture.
        /// </summary>
        static void Wall(string name, Vector3 position, Vector2 size)
        {
            var wall = Make(name, null, typeof(BoxCollider2D));
            wall.transform.position = position;
            wall.GetComponent<BoxCollider2D>().size = size;
        }
    }
}
