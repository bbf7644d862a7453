/*
 * Builds each scene in code when Player loads it by name. Register maps every scene name to a
 * builder, and mode one's two names share one builder, as do mode two's. The builders make objects
 * through the helper region, attach the game's components, fill their public fields, and wire
 * button clicks to controller methods. A UI part anchored to an edge goes into the shared anchors
 * map, which GameHost clears before Register and reads when it judges a part to be off the screen.
 * The starting positions are set against that test: 540 either side horizontally, and 960
 * vertically from the anchored edge or the centre.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scenes the editor would hold, built by name: the objects, components, names, tags,
    /// layers, public fields and button targets that the scripts find, read or are handed. Art is a
    /// blank placeholder.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The screen edge a UI part is anchored to: 1 top, -1 bottom; centre when absent.</summary>
        internal static readonly Dictionary<Transform, int> anchors = new Dictionary<Transform, int>();

        /// <summary>
        /// Registration only records a builder. A scene's objects are made when Player loads that
        /// name, starting with SCENE_LOAD from GameHost's constructor.
        /// </summary>
        public static void Register()
        {
            Player.RegisterScene("SCENE_LOAD", Load);
            Player.RegisterScene("SCENE_MENU", Menu);
            Player.RegisterScene(GameData.SCENE_MODE_ONE_CN, ModeOne);
            Player.RegisterScene(GameData.SCENE_MODE_ONE_EN, ModeOne);
            Player.RegisterScene(GameData.SCENE_MODE_TWO_CN, ModeTwo);
            Player.RegisterScene(GameData.SCENE_MODE_TWO_EN, ModeTwo);
        }

        #region helpers
        /// <summary>
        /// The active flag is applied after parenting and the local reset, so an inactive object
        /// still gets its place. With no parent, the transform keeps its defaults at the root.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                // Made in place under the parent, as the editor keeps local values.
                go.transform.parent = parent;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
            }
            go.SetActive(active);
            return go;
        }

        static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

        /// <summary>
        /// Only y is given, so x is always 0. Anchor 0 records nothing, which GameHost reads as
        /// centred; 1 and -1 make GameHost measure y from the top or bottom edge.
        /// </summary>
        static Transform Ui(string name, Transform parent, float y = 0, int anchor = 0, bool active = true)
        {
            var go = Obj(name, parent, active);
            go.Add<RectTransform>().anchoredPosition = new Vector2(0, y);
            if (anchor != 0) anchors[go.transform] = anchor;
            return go.transform;
        }

        /// <summary>
        /// Returns the Text, so a caller can change its colour afterwards, as the score messages
        /// do.
        /// </summary>
        static Text Label(string name, Transform parent, string text, float y = 0, int anchor = 0)
        {
            var t = Ui(name, parent, y, anchor).gameObject.Add<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// A null onClick leaves a Button with no listener, which still passes GameHost's checks
        /// and does nothing when clicked.
        /// </summary>
        static Button Btn(string name, Transform parent, UnityAction onClick, float y = 0, int anchor = 0, bool active = true)
        {
            var b = Ui(name, parent, y, anchor, active).gameObject.Add<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>
        /// A root object with no anchor, named so that GameHost finds it with
        /// GameObject.Find("Canvas"). Each builder makes one.
        /// </summary>
        static Transform Canvas() => Ui("Canvas", null);

        /// <summary>The loading overlay, hidden by its CanvasGroup until showLoad.</summary>
        static Transform LoadPanel(Transform canvas)
        {
            // With alpha 0, GameHost's Hides reports the panel as transparent. Screen then skips
            // it and its label, and Click refuses any button beneath it.
            var panel = Ui("LoadPanel", canvas);
            var group = panel.gameObject.Add<CanvasGroup>();
            group.alpha = 0;
            group.interactable = group.blocksRaycasts = false;
            Label("LoadText", panel, "LOADING");
            return panel;
        }

        static void Effect(Button b, UIFXCtrl.FXType fx) => b.gameObject.Add<UIFXCtrl>().FX = fx;

        /// <summary>
        /// Position is set in world space after Obj's local reset, and scale is local. The collider
        /// size is in local units, so its world size is size times scale. The ground, for example,
        /// is 40 × 5 = 200 across. GameHost's Screen lists any active object outside the canvas
        /// that has a collider.
        /// </summary>
        static GameObject Body(string name, Transform parent, Vector3 position, Vector3 scale, Vector3 colliderSize, bool trigger = false, bool active = true)
        {
            var go = Obj(name, parent, active);
            go.transform.position = position;
            go.transform.localScale = scale;
            go.Add<MeshRenderer>();
            var box = go.Add<BoxCollider>();
            box.size = colliderSize;
            box.isTrigger = trigger;
            return go;
        }

        /// <summary>
        /// Each source gets an empty clip named after the source, so only names tell the sounds
        /// apart.
        /// </summary>
        static AudioSource Sound(string name, Transform parent)
        {
            var s = Obj(name, parent).Add<AudioSource>();
            s.clip = new AudioClip { name = name };
            return s;
        }

        /// <summary>Mode one's sounds, by child index as the scripts play them.</summary>
        static void ModeOneAudio()
        {
            // The array order sets the child index: "start" is child 0 and "charge" is child 10.
            // Inserting a name shifts every sound after it.
            var audio = Obj("AudioManager").Add<AudioManager>();
            foreach (var n in new[] { "start", "land", "centre", "gem", "fall", "equip", "die", "button", "nomoney", "spend", "charge" })
                Sound(n, audio.transform);
        }
        #endregion

        static void Load()
        {
            var manager = Ui("LoadManager", Canvas()).gameObject.Add<LoadManager>();
            Label("LoadLab_CN", manager.transform, "加载中");
            Label("LoadLab_EN", manager.transform, "LOADING");
        }

        static void Menu()
        {
            // The menu builds mode one's audio too. Its parts are unanchored at 0 and active, so
            // all of them show on the first screen.
            ModeOneAudio();
            var ui = Ui("MainUI", Canvas()).gameObject.Add<MainUIManager>();
            Ui("TitleBG", ui.transform);
            Ui("ModeBG", ui.transform);
            Btn("ModeOneBtn", ui.transform, ui.onModeOneBtnClk);
            Btn("ModeTwoBtn", ui.transform, ui.onModeTwoBtnClk);
        }

        static void ModeOne()
        {
            ModeOneAudio();
            var camera = Obj("Main Camera");
            camera.transform.position = new Vector3(-203.2f, 8, 203.2f);

            // The bottle's 18 pieces: kinematic bodies until a fall sets one free.
            var bottle = Obj("Bottle");
            bottle.tag = "Bottle";
            bottle.transform.localScale = Vector3.one * 3;
            bottle.Add<RaycastController>();
            // Only Bottle1 starts active. Each piece is a child at local scale 1 under a parent of
            // scale 3, so its 0.1 collider is 0.3 in the world.
            for (int i = 1; i <= GameData.BOTTLE_COUNT; i++)
            {
                var piece = Obj("Bottle" + i, bottle.transform, i == 1);
                piece.tag = "Bottle";
                piece.transform.localRotation = Quaternion.Euler(270, 0, 0);
                piece.Add<MeshRenderer>();
                piece.Add<Rigidbody>().isKinematic = true;
                var box = piece.Add<BoxCollider>();
                box.size = Vector3.one * 0.1f;
                box.center = new Vector3(0, 0, 0.1f);
            }

            var ground = Body("Plane", null, new Vector3(-200, -1.5f, 200), Vector3.one * 5, new Vector3(40, 0.01f, 40), true);
            var plane = ground.Add<PlaneController>();
            for (int i = 0; i < 6; i++) plane.textureList.Add(new Texture { name = "ground" + i });

            // The gem starts inactive. Its 0.016 collider at scale 25 is 0.4 in the world, and as
            // a trigger it does not block bodies.
            var diamond = Body("Diamond", null, new Vector3(0, 1.2f, 0), Vector3.one * 25, Vector3.one * 0.016f, true, false);
            diamond.Add<ColliderController>();

            var game = Obj("GameController").Add<GameController>();
            game.Camera = camera;
            game.Bottle = bottle;
            game.Plane = ground;
            game.Diamond = diamond;
            game.whitePoint = Obj("WhitePoint");
            game.scaleEffect = Obj("ScaleEffect", null, false).Add<ParticleSystem>();
            // The 20 pooled platforms: numeric names, on the Cube layer; the collider's top stands
            // 0.8 above the platform's centre, within the 1-unit ray of a bottle resting at 1.01.
            for (int i = 0; i < 20; i++)
            {
                // The platforms are named "0" to "19", start inactive at the origin, and go into
                // cubeList in that order.
                var cube = Body(i.ToString(), null, Vector3.zero, new Vector3(1.2f, 1.2f, 1), new Vector3(1, 1, 1.6f), false, false);
                cube.layer = LayerMask.NameToLayer("Cube");
                game.cubeList.Add(cube);
            }

            var canvas = Canvas();
            var ui = canvas.gameObject.Add<UIController>();
            // DarkBG starts inactive and is only handed to UIController here.
            ui.darkBG = Ui("DarkBG", canvas, active: false);
            ui.loadPanel = LoadPanel(canvas);

            // Main panel: opened by showMainPanel, its parts sliding in from off screen.
            ui.mainPanel = Ui("MainPanel", canvas, active: false);
            var main = ui.mainPanel.gameObject.Add<MainPanelController>();
            // These parts start outside GameHost's view. For a top anchor with y 448, the test
            // gives |960 + 448| = 1408 > 960. For the bottom buttons at -370, it gives |-960 -
            // 370| = 1330. Screen lists them only once they move inward.
            Ui("DiamondMessage", ui.mainPanel, 448, 1);
            Label("DiamondText", ui.mainPanel, "GEMS", 450, 1);
            Ui("DiamondImage", ui.mainPanel, 448, 1);
            Ui("TitleImage", ui.mainPanel, 400, 1);
            var sound = Ui("SoundBtn", ui.mainPanel, -370, -1);
            Btn("SoundOnBtn", sound, main.onSoundOnBtnClick);
            Btn("SoundOffBtn", sound, main.onSoundOffBtnClick);
            Btn("HomeBtn", ui.mainPanel, main.onHomeBtnClick, -370, -1);
            // The name StoreBtn also appears on the over panel, so Click("StoreBtn") is refused as
            // "more than one". The path MainPanel/StoreBtn names it uniquely.
            Btn("StoreBtn", ui.mainPanel, main.onStoreBtnClick, -370, -1);
            // The start label blinks in from transparent.
            var start = Btn("StartBtn", ui.mainPanel, main.onStartBtnClick).gameObject.Add<Text>();
            start.text = "TAP TO START";
            start.color = new Color(1, 1, 1, 0);

            ui.scorePanel = Ui("ScorePanel", canvas, active: false);
            // Even when activated, the panel is off screen, since 1000 > 960, until its local y
            // moves back within range.
            ui.scorePanel.localPosition = new Vector3(0, 1000, 0);
            ui.scorePanel.gameObject.Add<ScorePanelController>();
            Label("ScoreText", ui.scorePanel, "0");
            foreach (var (name, text) in new[] { ("MessageOne", "+1"), ("MessageTwo", "PERFECT +2") })
                Label(name, ui.scorePanel, text, -375).color = new Color(1, 1, 1, 0);

            // Over panel: its instance is read before it opens, so it starts active, parts off screen.
            ui.overPanel = Ui("OverPanel", canvas);
            var over = ui.overPanel.gameObject.Add<OverPanelController>();
            Ui("OverImage", ui.overPanel, 1500);
            Ui("RecordImage", ui.overPanel, -1500);
            Label("RecordText", ui.overPanel, "0", -1500);
            Ui("ScoreImage", ui.overPanel, -1500);
            Label("ScoreText", ui.overPanel, "0", -1500);
            Ui("GemImage", ui.overPanel, -1500);
            Label("GemText", ui.overPanel, "0", -1500);
            Btn("RetryBtn", ui.overPanel, over.onRetryBtnClick, -2000);
            Btn("MenuBtn", ui.overPanel, over.onMenuBtnClk, -2000);
            Btn("StoreBtn", ui.overPanel, over.onStoreBtnClk, -2000);
            Effect(Btn("VideoBtn", ui.overPanel, over.onGetMoneyBtnClick, -2000), UIFXCtrl.FXType.zoom);

            // Store: bottle n is Item n, its marks in the order the controller reads them.
            ui.storePanel = Ui("StorePanel", canvas, active: false);
            // An x of 1000 exceeds GameHost's 540 limit, so the store counts as off screen until
            // it slides back.
            ui.storePanel.localPosition = new Vector3(1000, 0, 0);
            var store = ui.storePanel.gameObject.Add<StorePanelController>();
            var sure = Ui("SureToBuyImg", ui.storePanel, active: false);
            // The dialog is both inactive and at scale 0. Activating it alone still leaves Click
            // refusing BuyBtn with "SureToBuyImg is scaled to 0".
            sure.localScale = Vector3.zero;
            Btn("BuyBtn", sure, store.onBuyBtnClick);
            Btn("NoBtn", sure, store.onNoBtnClick);
            Label("TitleText", ui.storePanel, "STORE");
            var money = Ui("MoneyPanel", ui.storePanel);
            Label("CoinLab", money, "0");
            Btn("AddBtn", money, store.onAddBtnClk);
            // The main panel's add button earns coins the same way as the store's.
            Btn("AddMoneyBtn", ui.mainPanel, store.onAddBtnClk, 450, 1);
            // The items sit three levels down: StorePanel/ScrollView/Viewport/Content/ItemN.
            var content = Ui("Content", Ui("Viewport", Ui("ScrollView", ui.storePanel)));
            for (int i = 1; i <= 20; i++)
            {
                var item = Ui("Item" + i, content);
                var manager = item.gameObject.Add<ItemManager>();
                item.gameObject.Add<Button>().onClick.AddListener(manager.onItemClick);
                Ui("white", item);
                Ui("diamond", item);
                // The label shows (i - 1) × 200, so Item1 shows 0, Item2 shows 200 and Item20
                // shows 3800.
                Label("num", item, ((i - 1) * 200).ToString());
                Label("Text", Ui("posses", item), "");
                Label("Text", Ui("choose", item, active: false), "");
            }
            Btn("BackBtn", ui.storePanel, store.onBackBtnClick);

            ui.revivePanel = Ui("RevivePanel", canvas, active: false);
            // Inactive and at scale 0 at once, so it stays hidden to GameHost until both change.
            ui.revivePanel.localScale = Vector3.zero;
            var revive = ui.revivePanel.gameObject.Add<RevivePanelController>();
            Label("DiamNum", ui.revivePanel, "0");
            Btn("ReviveBtn", ui.revivePanel, revive.onReviveBtnClick);
            Btn("GetDiamBtn", ui.revivePanel, revive.onGetDiamBtnClick);
            Btn("XBtn", ui.revivePanel, revive.onXBtnClick);

            ui.getMoneyPanel = Ui("GetMoneyPanel", canvas, active: false);
            var getMoney = ui.getMoneyPanel.gameObject.Add<GetMoneyPanelController>();
            Btn("CancelBtn", ui.getMoneyPanel, getMoney.onCancelBtnClick);
            // This VideoBtn calls the store's add handler, like AddBtn and AddMoneyBtn. All three
            // share one path for earning coins.
            Btn("VideoBtn", ui.getMoneyPanel, store.onAddBtnClk);

            ui.quitPanel = Ui("QuitPanel", canvas, active: false);
            // Placed at y 2000, well beyond 960, so it is off screen even after activation until
            // moved.
            ui.quitPanel.localPosition = new Vector3(0, 2000, 0);
            var quit = ui.quitPanel.gameObject.Add<QuitPanelController>();
            Btn("YesBtn", ui.quitPanel, quit.onYesBtnClick);
            Btn("NoBtn", ui.quitPanel, quit.onNoBtnClick);
        }

        static void ModeTwo()
        {
            var eye = Obj("Eye");
            eye.transform.position = new Vector3(0, 1.5f, 0.5f);

            var audio = Obj("Audio").Add<MODE_TWO.AudioManager>();
            audio.sound = Sound("Sound", audio.transform);
            audio.BGM = Sound("BGM", audio.transform);
            audio.lavaCome = Sound("LavaCome", audio.transform);
            audio.countDown = Sound("CountDown", audio.transform);
            // List order gives each clip's index, from 0 for "button" to 5 for "over".
            foreach (var n in new[] { "button", "jump", "cube", "land", "death", "over" })
                audio.soundClip.Add(new AudioClip { name = n });

            // The blocks move together; 0.7 long, so that gaps open between them, their tops at 0.1.
            var cubes = Obj("Cubes");
            cubes.Add<MODE_TWO.CubeController>();
            var manager = Obj("GameManager").Add<MODE_TWO.GameManager>();
            for (int i = 0; i < 18; i++)
            {
                var cube = Body("Cube" + i, cubes.transform, Vector3.zero, new Vector3(1, 0.2f, 0.7f), Vector3.one);
                cube.tag = "Cube";
                // This fills slots 0 to 17 of the manager's cube array, so that array must have at
                // least 18 slots.
                manager.cube[i] = cube;
            }

            // The man: a body of half height 0.085 that stands at 0.185 on a block; a jump keeps
            // him in the air for about a second, over a gap.
            var man = Body("Man", null, new Vector3(0, 0.5f, -1.8f), Vector3.one, Vector3.one * 0.17f);
            man.tag = "Player";
            man.Add<Rigidbody>().mass = 0.5f;
            man.Add<Animation>().enabled = false;
            var controller = man.Add<MODE_TWO.ManController>();
            controller.wholeCube = cubes.transform;
            // Eighteen empty children, Player0 to Player17, with nothing attached.
            for (int i = 0; i < 18; i++) Obj("Player" + i, man.transform);

            // With scale y 0.1 and a unit collider, the floor's top stands at -0.25 + 0.05 = -0.2.
            var floor = Body("Plane", null, new Vector3(0, -0.25f, -10), new Vector3(4, 0.1f, 40), Vector3.one);
            floor.tag = "Plane";
            // The lava starts inactive and is a trigger, lying below the floor at -0.5.
            var lava = Body("Lava", null, new Vector3(0, -0.5f, -20), new Vector3(4, 0.05f, 40), Vector3.one, true, false);
            lava.Add<MODE_TWO.PlaneController>();

            manager.Eye = eye.transform;
            manager.Player = man.transform;
            manager.project = Obj("Project").transform;
            manager.plane = floor.transform;
            manager.lava = lava.transform;
            manager.bubbleEffect = Obj("Bubble", null, false).Add<ParticleSystem>();
            manager.skyMat = new[] { new Material { name = "sky" }, new Material { name = "lavasky" } };
            manager.planeTex = new[] { new Texture { name = "floor0" }, new Texture { name = "floor1" } };

            var canvas = Canvas();
            var ui = canvas.gameObject.Add<MODE_TWO.UIManager>();

            // Unlike mode one, the main panel starts active and unanchored, so its buttons can be
            // clicked at once.
            ui.mainPanel = Ui("MainPanel", canvas);
            var main = ui.mainPanel.gameObject.Add<MODE_TWO.MainPanelController>();
            Ui("Title", ui.mainPanel);
            Label("ScoreNum", ui.mainPanel, "0");
            Label("BestNum", ui.mainPanel, "0");
            var sound = Ui("SoundBtn", ui.mainPanel);
            Btn("SoundOffBtn", sound, main.onSoundOffBtnClick);
            Btn("SoundOnBtn", sound, main.onSoundOnBtnClick);
            var music = Ui("MusicBtn", ui.mainPanel);
            Btn("MusicOffBtn", music, main.onMscOffBtnClk);
            Btn("MusicOnBtn", music, main.onMscOnBtnClk);
            Btn("StoreBtn", ui.mainPanel, main.onStoreBtnClk);
            Btn("StartBtn", ui.mainPanel, main.onStartBtnClick);
            Btn("ModeBtn", ui.mainPanel, main.onModeBtnClk);

            ui.scorePanel = Ui("ScorePanel", canvas, active: false);
            ui.scorePanel.gameObject.Add<MODE_TWO.ScorePanelController>();
            Label("ScoreNum", ui.scorePanel, "0");
            Label("CountDownTex", ui.scorePanel, "3");

            ui.overPanel = Ui("OverPanel", canvas, active: false);
            ui.overPanel.localScale = Vector3.zero;
            var over = ui.overPanel.gameObject.Add<MODE_TWO.OverPanelController>();
            Label("ScoreNum", ui.overPanel, "0");
            Label("BestNum", ui.overPanel, "0");
            Btn("RetryBtn", ui.overPanel, over.onRetryBtnClick);
            Btn("MainMenuBtn", ui.overPanel, over.onMainMenuBtnClk);

            ui.revivePanel = Ui("RevivePanel", canvas, active: false);
            var revive = ui.revivePanel.gameObject.Add<MODE_TWO.RevivePanelController>();
            var reviveBG = Ui("ReviveBG", ui.revivePanel);
            // The background starts at scale 0, so even with the panel active, Click on CtnBtn is
            // refused with "ReviveBG is scaled to 0".
            reviveBG.localScale = Vector3.zero;
            Ui("TimeRound", reviveBG).gameObject.Add<Image>().fillAmount = 1;
            Label("TimeNum", reviveBG, "5");
            Btn("CtnBtn", reviveBG, revive.onCtnBtnClk);
            Btn("XBtn", reviveBG, revive.onXBtnClick);

            ui.quitPanel = Ui("QuitPanel", canvas, active: false);
            var quit = ui.quitPanel.gameObject.Add<MODE_TWO.QuitPanelController>();
            var quitBG = Ui("QuitBG", ui.quitPanel);
            quitBG.localScale = Vector3.zero;
            Btn("YesBtn", quitBG, quit.onYesBtnClk);
            Btn("XBtn", quitBG, quit.onXBtnClk);

            // Store: Item n costs n x 100; each card's views are price, owned and selected.
            ui.storePanel = Ui("StorePanel", canvas, active: false);
            // A zero x scale is enough for Hides to report "scaled to 0", even though y stays 1.
            ui.storePanel.localScale = new Vector3(0, 1, 1);
            var store = ui.storePanel.gameObject.Add<MODE_TWO.StorePanelCtrl>();
            Label("TitleLab", ui.storePanel, "STORE");
            var money = Ui("MoneyPanel", ui.storePanel);
            Label("CoinNum", money, "0");
            Effect(Btn("AddBtn", money, store.onAddBtnClk), UIFXCtrl.FXType.zoom);
            Btn("BackBtn", ui.storePanel, store.onReturnBtnClk);
            var content = Ui("Content", Ui("Viewport", Ui("ScrollView", ui.storePanel)));
            // Items here are numbered Item0 to Item17, unlike mode one's Item1 to Item20. All
            // three views start at alpha 0, so Screen lists none of them until one is made
            // visible.
            for (int i = 0; i < 18; i++)
            {
                var item = Ui("Item" + i, content);
                item.gameObject.Add<Image>();
                item.gameObject.Add<Button>();
                item.gameObject.Add<MODE_TWO.OnItemClick>();
                foreach (var view in new[] { "PriceBG", "EquipBG", "EquipedBG" })
                {
                    var v = Ui(view, item);
                    v.gameObject.Add<CanvasGroup>().alpha = 0;
                    if (view == "PriceBG") Ui("Icon", v);
                    Label(view == "PriceBG" ? "PriceText" : "Text", v, view == "EquipBG" ? "装备" : view == "EquipedBG" ? "已装备" : "");
                }
            }

            ui.videoPanel = Ui("VideoPanel", canvas, active: false);
            ui.videoPanel.localScale = Vector3.zero;
            var video = ui.videoPanel.gameObject.Add<MODE_TWO.VideoPanelCtrl>();
            Effect(Btn("YesBtn", ui.videoPanel, video.onYesBtnClk), UIFXCtrl.FXType.rock);
            Btn("NoBtn", ui.videoPanel, video.onNoBtnClk);

            // Built last, it is the canvas's final child, so GameHost lists it after every other
            // panel whenever it shows.
            ui.loadPanel = LoadPanel(canvas);
        }
    }
}
