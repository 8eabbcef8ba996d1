// The host's part: the build scenes and the prefab stand-ins, as Unity's player loads them. Each
// object has just the name, components and inspector links that the scripts look up, and each
// button or toggle the UI events that the prefab wires. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the objects of both build scenes and registers every prefab under its resource path,
    /// wiring the inspector links and UI listeners that the game scripts expect.
    /// </summary>
    static class Scenes
    {
        /// <summary>
        /// Plain layout objects carry only a RectTransform, as UI objects in a canvas do.
        /// </summary>
        static readonly Type UI = typeof(RectTransform);

        static GameObject Make(string name, GameObject parent, params Type[] types)
        {
            // SetParent is given false, so the local position set afterwards is kept as given;
            // objects without a parent become scene roots.
            var go = new GameObject(name, types);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Off and At return the object they change, so they can wrap Make and Button calls inline.
        /// </summary>
        static GameObject Off(GameObject go) { go.SetActive(false); return go; }
        static GameObject At(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); return go; }

        static Text Label(string name, GameObject parent, string text)
        {
            var t = Make(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        // A button whose onClick calls method on target, with a fixed argument or none.
        static GameObject Button(string name, GameObject parent, Component target, string method, object arg = null, params Type[] more)
        {
            // Image and Button are always added, followed by any extra component types.
            var go = Make(name, parent, new[] { typeof(Image), typeof(Button) }.Concat(more).ToArray());
            // With a null target, onClick stays empty so the caller can add its own listener, or
            // leave none, as the box buttons in MainScene do.
            if (target != null) go.GetComponent<Button>().onClick.AddPersistentListener(target, method, arg);
            return go;
        }

        static Toggle Toggle(string name, GameObject parent, Component target, string method)
        {
            var t = Make(name, parent, typeof(Toggle)).GetComponent<Toggle>();
            // The toggle registers itself as the fixed argument, so its handler receives the
            // toggle that changed.
            t.onValueChanged.AddPersistentListener(target, method, t);
            return t;
        }

        // Blank placeholder clips for every AudioClip field left empty.
        static T Clips<T>(T component) where T : Component
        {
            // Only public instance fields of type AudioClip are filled, and a clip that is already
            // set is kept. Each new clip takes the field's name, which is the name the sound line
            // prints.
            foreach (var f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.FieldType == typeof(AudioClip) && f.GetValue(component) == null) f.SetValue(component, new AudioClip(f.Name));
            return component;
        }

        static GameObject Prefab(string path, GameObject root)
        {
            // The root is registered under its path and then returned, so callers can keep adding
            // children to it.
            Resources.AddPrefab(path, root);
            return root;
        }

        static GameObject Placeholder(string path)
        {
            // The root takes the last path segment as its name, so "UIPrefeb/LetterSelection"
            // gives "LetterSelection"; its only child is an empty MainContent.
            var root = Make(path.Split('/').Last(), null, UI);
            Make("MainContent", root, UI);
            return Prefab(path, root);
        }

        public static void Register()
        {
            // Scene 0 holds a single Loading object with the loading script, and scene 1 builds
            // the main scene on demand.
            SceneManager.scenes[0] = () => Build(() => new[] { Make("Loading", null, typeof(loading)) });
            SceneManager.scenes[1] = () => Build(MainScene);
            // BuildingAssets is true only while the prefab objects are made, and it is reset
            // before Register returns.
            Engine.BuildingAssets = true;
            BuildPrefabs();
            Engine.BuildingAssets = false;
        }

        static void Build(Func<GameObject[]> scene)
        {
            // The flag covers only the creation of the scene's roots; it is cleared before
            // Engine.Load receives them.
            Engine.BuildingAssets = true;
            var roots = scene();
            Engine.BuildingAssets = false;
            Engine.Load(roots);
        }

        /// <summary>
        /// Each name here becomes an effect prefab with a ParticleSystem and a DestroyObject in
        /// EffectPrefabs.
        /// </summary>
        static readonly string[] Effects =
        {
            "plane_board_click", "gift_back_rays", "sket_smoke", "number_fitt", "whip_particle", "balloon_back", "balloon_air_blow",
            "balloon_select_effect", "white_board_effect", "balloon_blast_red", "balloon_blast_blue", "balloon_blast_purpal", "balloon_blast_green"
        };

        /// <summary>
        /// Returns eight root objects. The Canvas root carries the game's central scripts, and Host
        /// finds it by the name "Canvas" both for its intro timer and for the default of "show".
        /// </summary>
        static GameObject[] MainScene()
        {
            var input = Make("gameInputController", null, typeof(gameInputController));
            // The Animator on this object is the one whose "mode" triggers Host times, and
            // XmlHandler on the same object is what receives the DisableAnimator message.
            var canvas = Make("Canvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(Stack123), typeof(XmlHandler), typeof(Animator));
            canvas.GetComponent<Stack123>().CanvasUI = canvas.GetComponent<Canvas>();
            // The XmlHandler clips are filled before the scene is loaded, so any of its sounds
            // that play print a name.
            Clips(canvas.GetComponent<XmlHandler>());

            var mainBack = Make("MainBack", canvas, UI);
            var mainScreenParent = Make("MainScreenParent", canvas, UI);
            var mainScreenObj = Make("MainScreen", mainScreenParent, typeof(MainScreen), typeof(AudioSource), typeof(Animator));
            var mainScreen = mainScreenObj.GetComponent<MainScreen>();

            // The settings button gets an AlertSign child, and MainScreen receives the button's
            // click.
            var setting = Button("Setting-Button", mainBack, mainScreen, "OnSettingButtonClick");
            Make("AlertSign", setting, UI);
            var showcase = Button("Gift-Sticker", mainBack, mainScreen, "OnGiftStickerButtonClick");
            var moreApps = Make("MoreApps", mainBack, typeof(Canvas), typeof(Animator), typeof(GraphicRaycaster));
            var mainBackground = Make("MainBackground", mainBack, typeof(AudioSource));
            mainBackground.GetComponent<AudioSource>().clip = new AudioClip("MainBackground");
            var sky = Make("sky", mainBack, typeof(RawImage), typeof(skyscript));
            sky.GetComponent<skyscript>().speed = 0.01f;
            // This button is made with no listener, because its ChangeLocale component exists only
            // after Make; the listener is then added to that component.
            var language = Button("Language-Button", mainBack, null, null, null, typeof(ChangeLocale));
            language.GetComponent<Button>().onClick.AddPersistentListener(language.GetComponent<ChangeLocale>(), "OnLocaleChangeButtonPressed");
            Label("Text", language, "EN");
            Make("Bee", mainBack, typeof(SkeletonAnimation), typeof(BeeSpineAnimation));

            mainScreen.showcaseBtn = showcase;
            mainScreen.SettingButton = setting;
            mainScreen.MoreAppBtn = moreApps;
            mainScreen.HighLightForMore = Make("HighLightForMore", moreApps, UI);
            mainScreen.AlertMoreApps = Make("AlertMoreApps", moreApps, typeof(Image));
            Label("Text", mainScreen.AlertMoreApps, "2");
            // Both loading images start inactive, and Loading2 also starts with an empty fill.
            mainScreen.Loading1 = Off(Make("Loading1", moreApps, typeof(Image)));
            mainScreen.Loading2 = Off(Make("Loading2", moreApps, typeof(Image)));
            mainScreen.Loading2.GetComponent<Image>().fillAmount = 0;
            string[] shines = { "board_shine", "board_shine (1)", "board_shine (2)", "board_shine (3)" };
            // The boxes are placed at x = -390 + 260·i: box1 at -130, box2 at 130, box3 at 390 and
            // box4 at 650. Each box gets its matching shine child, and a "line joint (i)" is added
            // beside it under MainScreen.
            for (int i = 1; i <= 4; i++)
            {
                var box = At(Button("box" + i, mainScreenObj, null, null), -390 + 260 * i, 0);
                Make(shines[i - 1], box, UI);
                Make("line joint (" + i + ")", mainScreenObj, UI);
            }
            // The plane's fan sound is set to loop.
            var plane = Make("plane", mainScreenObj, typeof(AudioSource));
            plane.GetComponent<AudioSource>().clip = new AudioClip("plane fan");
            plane.GetComponent<AudioSource>().loop = true;
            var lion = Make("lion", mainScreenObj, typeof(SkeletonAnimation), typeof(AudioSource), typeof(LionAnimationScript));
            // The lion's script is given the SkeletonAnimation on its own object.
            lion.GetComponent<LionAnimationScript>().LionSkeletonAnimation = lion.GetComponent<SkeletonAnimation>();

            // The dark backdrop for More Apps starts inactive and is linked into MainScreen.
            var bgBlackMoreApps = Off(Make("BgBlackMoreApps", canvas, typeof(Canvas), typeof(Image)));
            mainScreen.BgBlackMoreApps = bgBlackMoreApps;
            Off(Make("Black-bg", canvas, typeof(Image)));
            Off(Make("GamePlayMainBG", canvas, typeof(Animator)));
            var logo = Off(Make("Logo_animation", canvas, typeof(Animator), typeof(AudioSource)));
            logo.GetComponent<AudioSource>().clip = new AudioClip("logo");
            var popup = Make("pop-up", logo, typeof(Image));
            Label("Text", popup, "");
            var warning = Off(Make("BackPressWarning", canvas, typeof(Image)));
            Label("BackPressWarningText", warning, "Press back again to close");
            Make("CloseImage", warning, typeof(Image));
            // BGMusic starts with its AudioSource disabled and set to loop.
            var music = Make("BGMusic", canvas, typeof(AudioSource), typeof(BgmusicChange));
            music.GetComponent<AudioSource>().enabled = false;
            music.GetComponent<AudioSource>().loop = true;
            // Clips must run before Bg is read; otherwise an empty Bg field would leave the music
            // source with no clip.
            music.GetComponent<AudioSource>().clip = Clips(music.GetComponent<BgmusicChange>()).Bg;

            // The gameplay lion starts inactive, and its script's clips are filled before the
            // animation and shadow links are set.
            var gameLion = Off(Make("Lion", canvas, typeof(SkeletonAnimation), typeof(AudioSource), typeof(LionScriptGamePlay)));
            var lionScript = Clips(gameLion.GetComponent<LionScriptGamePlay>());
            lionScript.LionSkeletonAnimation = gameLion.GetComponent<SkeletonAnimation>();
            lionScript.LionShadow = Make("LionShadow", gameLion, typeof(Image), typeof(Animator));
            var leaf = Make("wind_leaf", canvas, typeof(ParticleSystem));
            Make("leaf_1", leaf, typeof(ParticleSystem));
            Make("leaf_2", leaf, typeof(ParticleSystem));
            Off(Make("LionPopUp", canvas, typeof(LionPopUpControl)));

            // AspectManager is given the same Canvas that Stack123 receives.
            var aspect = Make("AspectManager", null, typeof(AspectManager));
            aspect.GetComponent<AspectManager>().CanvasUI = canvas.GetComponent<Canvas>();
            var parser = Make("XMLParser", null, typeof(XMLParser));
            var sound = Make("gamePlaySound", null, typeof(AudioSource), typeof(gamePlaySound));
            Clips(sound.GetComponent<gamePlaySound>());
            var popupAnim = Make("animationPopup", null, typeof(animationPopup));
            var spawner = Make("ParticleSpawner", null, typeof(ParticleSpawner));
            // The spawner receives every effect prefab, including the two balloon prefabs.
            spawner.GetComponent<ParticleSpawner>().EffectPrefabs = EffectPrefabs();

            // The DOTween sample root starts inactive, and its Basics and Sequences scripts get
            // their cube transforms.
            var samples = Off(Make("DOTweenSamples", null, UI));
            var basics = Make("Basics", samples, typeof(Basics)).GetComponent<Basics>();
            basics.cubeA = Make("CubeA", samples, UI).transform;
            basics.cubeB = Make("CubeB", samples, UI).transform;
            var sequences = Make("Sequences", samples, typeof(Sequences)).GetComponent<Sequences>();
            sequences.target = Make("Cube", samples, UI).transform;

            return new[] { input, canvas, aspect, parser, sound, popupAnim, spawner, samples };
        }

        /// <summary>
        /// Builds 13 named effects, each destroyed after a 1-second Delay, then adds the two
        /// balloon prefabs, for 15 objects in all.
        /// </summary>
        static GameObject[] EffectPrefabs()
        {
            var list = Effects.Select(name =>
            {
                var fx = Make(name, null, typeof(ParticleSystem), typeof(DestroyObject));
                fx.GetComponent<DestroyObject>().Delay = 1f;
                return fx;
            }).ToList();
            // The balloon prefab has a child that is also named "balloon"; that child carries the
            // particle system.
            var balloon = Make("balloon", null, typeof(EnableBalloonParticle));
            Make("balloon", balloon, typeof(ParticleSystem));
            var test = Make("balloon-test", null, typeof(ParticleSystem), typeof(EnableBalloonTestParticle));
            // Three coloured particle children are placed under balloon-test.
            foreach (var c in new[] { "balloon-orange", "balloon-violet", "balloon-yellow" }) Make(c, test, typeof(ParticleSystem));
            list.Add(balloon);
            list.Add(test);
            return list.ToArray();
        }

        static void BuildPrefabs()
        {
            // Five empty screens are registered; two of them share the root name SelectLanguage
            // but sit under different folders.
            foreach (var p in new[] { "UIPrefeb/LetterSelection", "UIPrefeb/StickerCollect", "UIPrefeb/Toy-StickerCollector", "UIPrefeb/SelectLanguage", "UIScreeens/SelectLanguage" })
                Placeholder(p);

            var leaves = Prefab("UIPrefeb/Leaves", Make("Leaves", null, typeof(AudioSource), typeof(LeafAnim)));
            Clips(leaves.GetComponent<LeafAnim>());
            Prefab("UIPrefeb/Mode/TouchNumberMode", Make("TouchNumberMode", null, typeof(TouchNumMode)));
            Prefab("Particles/UIparticle/confetti", Make("confetti", null, typeof(ParticleSystem)));
            // hand_click_Parent is a plain layout root with one animated hand_click child.
            var hand = Prefab("UIPrefeb/Mode/hand_click_Parent", Make("hand_click_Parent", null, UI));
            Make("hand_click", hand, typeof(Animator));

            // Both buttons in GameplayClose send their clicks to the CloseAnim on the prefab root.
            var close = Prefab("UIPrefeb/GameplayClose", Make("GameplayClose", null, typeof(CloseAnim)));
            var closeAnim = close.GetComponent<CloseAnim>();
            Button("Close_Right", close, closeAnim, "OnCloseButton");
            // NextButton also gets an Animator and is placed at (-65.5, -6).
            At(Button("NextButton", close, closeAnim, "OnNextButton", null, typeof(Animator)), -65.5f, -6);

            var goodJob = Prefab("UIPrefeb/Mode/GoodJob", Make("GoodJob", null, typeof(GoodJobScript)));
            Make("good_job", goodJob, typeof(Canvas));

            // Each of these calls registers its own prefabs; none reads what another call built,
            // so their order does not matter.
            FillTheBlankMode();
            GiftBox();
            GrownUpScreen();
            Setting();
            VisibleModes();
            TraceMode();
            TeachMode();
            ReportCard();
            MoreApps();
            MoreAppsInstall();
            ItsFree();
        }

        static void FillTheBlankMode()
        {
            // The FillTheBlankNum script is on the prefab root, and every board slot and balloon
            // sends its clicks to it.
            var root = Prefab("UIPrefeb/Mode/FillTheBlankMode", Make("FillTheBlankMode", null, typeof(AudioSource), typeof(FillTheBlankNum)));
            var game = Clips(root.GetComponent<FillTheBlankNum>());
            Make("FillBlankNumber", root, UI);
            var board = Make("SmallBoard", root, UI);
            for (int i = 1; i <= 4; i++)
            {
                // For i = 2 the holder is "BlankSpace22" and its label "BlankSpace2". The label
                // also gets an Animator and a Button, and that Button passes the label's Text to
                // TapOnBoardNum.
                var space = Make("BlankSpace" + i + i, board, UI);
                var text = Label("BlankSpace" + i, space, "");
                text.gameObject.AddComponent<Animator>();
                text.gameObject.AddComponent<Button>().onClick.AddPersistentListener(game, "TapOnBoardNum", text);
            }
            var container = Make("BloonContainer", root, UI);
            var balloons = new GameObject[4];
            var numbers = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                // Each balloon sits under its own "BalloonNParent" holder, and its click passes
                // the balloon object to OnAnyBaloonClick.
                var holder = Make("Balloon" + (i + 1) + "Parent", container, UI);
                balloons[i] = Make("Balloon" + (i + 1), holder, typeof(Image), typeof(Animator), typeof(Button));
                balloons[i].GetComponent<Button>().onClick.AddPersistentListener(game, "OnAnyBaloonClick", balloons[i]);
                numbers[i] = Label("NumberOnBaloon", balloons[i], "");
            }
            // The four balloons and their number labels are linked in order, so Balloon1 matches
            // numBaloon1.
            game.balloon1 = balloons[0]; game.balloon2 = balloons[1]; game.balloon3 = balloons[2]; game.balloon4 = balloons[3];
            game.numBaloon1 = numbers[0]; game.numBaloon2 = numbers[1]; game.numBaloon3 = numbers[2]; game.numBaloon4 = numbers[3];
        }

        static void GiftBox()
        {
            var root = Prefab("UIPrefeb/GiftBox", Make("GiftBox", null, typeof(AudioSource), typeof(GiftBoxScreen)));
            var screen = Clips(root.GetComponent<GiftBoxScreen>());
            // The inner box has the same name as the prefab root, so paths to it repeat the name.
            var box = Make("GiftBox", root, UI);
            var anim = Make("gift_box_anim_rect", box, typeof(Animator), typeof(Button));
            // Tapping the animated box passes the box's own Transform to giftBoxClick.
            anim.GetComponent<Button>().onClick.AddPersistentListener(screen, "giftBoxClick", anim.transform);
            var toyParent = Make("Toy_Parent", box, UI);
            Make("Toy", toyParent, typeof(Image), typeof(Animator));
            screen.Ribbon = Make("Ribbon", box, UI);
        }

        static void GrownUpScreen()
        {
            var root = Prefab("UIPrefeb/GrownUPScreen", Make("GrownUPScreen", null, typeof(GrownUpScreen)));
            var gate = root.GetComponent<GrownUpScreen>();
            // Every control of the grown-up gate sits under MainContent/Container.
            var container = Make("Container", Make("MainContent", root, UI), UI);
            Label("txt_Number", container, "");
            Label("InputText", Make("InputBg", container, typeof(Image)), "");
            // InputBack starts hidden.
            Off(Button("InputBack", container, gate, "OnInputBack"));
            // Btn0 to Btn9 each pass their own digit as a string, so Btn7 sends "7" to
            // OnNumberClick.
            for (int i = 0; i <= 9; i++) Button("Btn" + i, container, gate, "OnNumberClick", i.ToString(), typeof(Animator));
            Button("Close", container, gate, "OnCloseButtonPressed");
        }

        static void Setting()
        {
            var root = Prefab("UIPrefeb/Setting_Screen", Make("Setting_Screen", null, typeof(SettingScreenNew)));
            // The settings prefab links only its More Apps alert; Host's "spawn" command destroys
            // a Setting_Screen that is found under the canvas.
            root.GetComponent<SettingScreenNew>().AlertForMoreApps = Make("AlertForMoreApps", Make("MainContent", root, UI), UI);
        }

        static void VisibleModes()
        {
            var root = Prefab("UIPrefeb/VisibleMode", Make("VisibleMode", null, typeof(VisibleMode)));
            var screen = root.GetComponent<VisibleMode>();
            var content = Make("MainContent", root, UI);
            // Each mode toggle passes itself to its flag handler, and the screen receives the
            // toggle's GameObject.
            screen.tracingMode = Toggle("Tracing", content, screen, "TracingModeFlag").gameObject;
            screen.countingMode = Toggle("Counting", content, screen, "CountingModeFlag").gameObject;
            screen.touch = Toggle("TouchNumber", content, screen, "TouchNumModeFlag").gameObject;
            screen.fillTheBlankMode = Toggle("FillTheBlank", content, screen, "FillBlankModeFlag").gameObject;
            Button("Close", content, screen, "onCloseBtn");
        }

        static void TraceMode()
        {
            var root = Prefab("UIPrefeb/TraceMode", Make("TraceMode", null, typeof(TraceMode)));
            var screen = root.GetComponent<TraceMode>();
            var content = Make("MainContent", root, UI);
            var contain = Make("Contain", Make("BackGround", content, UI), UI);
            // Both toggles have the same name and differ only by their parent, so a path must
            // include the _Parent object.
            Toggle("CheckMark-Toggle", Make("ShowModel_Parent", contain, UI), screen, "ShowModel");
            Toggle("CheckMark-Toggle", Make("AllowStopBtwnPoints_Parent", contain, UI), screen, "AllowStopBtwn");
            var buttons = Make("BtnContainer", Make("RepeatTracing_Parent", contain, UI), UI);
            // Button1 to Button5 each pass themselves to btnAnim and show their own number as
            // their label.
            for (int i = 1; i <= 5; i++)
            {
                var b = Button("Button" + i, buttons, null, null);
                b.GetComponent<Button>().onClick.AddPersistentListener(screen, "btnAnim", b);
                Label("Text", b, i.ToString());
            }
            Button("Back", content, screen, "BackFromTraceMode");
        }

        static void TeachMode()
        {
            var root = Prefab("UIPrefeb/TeachMode", Make("TeachMode", null, typeof(TeachMode)));
            var screen = root.GetComponent<TeachMode>();
            // NumberSelection starts as an empty list.
            screen.NumberSelection = new List<int>();
            var content = Make("MainContent", root, UI);
            var background = Make("BackGround", content, UI);
            var bottom = Make("Bottom-transparentBox", background, UI);
            var toggle = Toggle("Toggle", bottom, screen, "ToggleSelectBtn");
            // Start passes the toggle as its argument, so OnStartButtton can read the toggle's
            // state.
            Button("Start-Button", bottom, screen, "OnStartButtton", toggle);
            var letters = Make("LetterContainer", background, UI);
            // btn1 to btn20 each pass their own number as a string.
            for (int i = 1; i <= 20; i++) Button("btn" + i, letters, screen, "OnNumberSelection", i.ToString());
            Button("Back", content, screen, "BackFromTeachingMode");

            // SelectedLetter is its own prefab, an image with a txtLetter label.
            var marker = Prefab("UIPrefeb/SelectedLetter", Make("SelectedLetter", null, typeof(Image)));
            Label("txtLetter", marker, "");
        }

        static void ReportCard()
        {
            var root = Prefab("UIPrefeb/ReportCard", Make("ReportCard", null, typeof(ReportCard)));
            var card = root.GetComponent<ReportCard>();
            var content = Make("MainContent", root, UI);
            // NoReportFound starts inactive, and so does the Delete button.
            Off(Make("NoReportFound", content, UI));
            var background = Make("BackGround", content, UI);
            Off(Button("Delete-Button", background, card, "ClickOnDeleteButton"));
            Button("Back", background, card, "ClickOnBackButton");
            Make("TracedContent", Make("ListOfTracedNumber", content, UI), UI);
            // The delete-all confirmation hangs under the root, not under MainContent, and starts
            // hidden.
            card.DeleteAllPopUP = Off(Make("DeleteAllPopUP", root, UI));
            Button("Yes", card.DeleteAllPopUP, card, "DeleteALLReports");
            Button("No", card.DeleteAllPopUP, card, "dontDeleteAllReport");

            // TracedNum is one report row: an image button with a hidden arrow and three empty
            // labels.
            var row = Prefab("UIPrefeb/TracedNum", Make("TracedNum", null, typeof(Image), typeof(Button)));
            Off(Make("menu-arrow", row, typeof(Image)));
            Label("mode", row, "");
            Label("TracedNumber", row, "");
            Label("Date", row, "");

            var summary = Prefab("UIPrefeb/ReportCardSummary", Make("ReportCardSummary", null, typeof(ReportCardSummeryData)));
            var data = summary.GetComponent<ReportCardSummeryData>();
            // Each navigation button gets an image child, Sign for Next and PrevSign for Prev.
            Make("Sign", Button("NextButton", summary, data, "OnNext"), typeof(Image));
            Make("PrevSign", Button("PrevButton", summary, data, "OnPrev"), typeof(Image));
            Make("LetterSelected", summary, UI);
            Make("LetterSelected1", summary, UI);
            data.HandObj = Off(Make("Hand", summary, typeof(Image)));
            // The hand starts hidden, with its scale set to 64 on all three axes.
            data.HandObj.transform.localScale = new Vector3(64, 64, 64);
            Button("Delete", summary, data, "OnDelete");
            Button("Back", summary, data, "backBitton");
            // QuitPopUP is the summary's delete confirmation; its Yes and No buttons go to the
            // summary script.
            data.DeletePopup = Off(Make("QuitPopUP", summary, UI));
            Button("Yes", data.DeletePopup, data, "DeleteReportEntry");
            Button("No", data.DeletePopup, data, "DontDeleteEntry");
        }

        static void MoreApps()
        {
            var root = Prefab("UIPrefeb/Mode/MoreApps", Make("MoreApps", null, typeof(Canvas), typeof(MoreApps)));
            var screen = root.GetComponent<MoreApps>();
            var content = Make("MainContent", root, UI);
            var background = Make("BackGround", content, UI);
            screen.WhyItsFree = Make("WhyItsParent", background, UI);
            // The "why it's free" button sits under WhyItsParent and also gets an Animator.
            Button("why-its-free-bg", screen.WhyItsFree, screen, "ClickOnWhyItsFREE", null, typeof(Animator));
            var kidsTab = Button("KidsTab", background, screen, "OnKidsBtnPressed");
            screen.KidsActiveBtn = Make("KidsActiveBtn", kidsTab, UI);
            // The Kids count label reads "5", the same as the number of buttons added under
            // KidsGames.
            Label("Text", Make("CountImg", kidsTab, typeof(Image)), "5");
            var parentTab = Button("ParentTab", background, screen, "OnParentBtnPressed");
            // The Parent tab's active marker starts off, while the Kids marker stays on, matching
            // which game list is shown.
            screen.ParentActiveBtn = Off(Make("ParentActiveBtn", parentTab, UI));
            Label("Text", Make("CountImg", parentTab, typeof(Image)), "3");
            screen.KidsGames = Make("KidsGames", background, UI);
            Button("AbcKids", screen.KidsGames, screen, "OnAbcKids");
            Button("MathKids", screen.KidsGames, screen, "OnMathKids");
            Button("ColorAndShape", screen.KidsGames, screen, "OnColorsAndShape");
            Button("PuzzleKids", screen.KidsGames, screen, "OnPuzzleKids");
            Button("AbcSpelling", screen.KidsGames, screen, "OnAbcSpelling");
            screen.ParentGames = Off(Make("ParentGames", background, UI));
            // Each parent game gets a holder named after it, containing a PlayNow button with an
            // empty Text label; the three counted here match the Parent count label "3".
            foreach (var (game, method) in new[] { ("PastryPop", "OnPastryPopBtn"), ("FruitCubeBlast", "OnFruitBlastBtn"), ("GummyParadise", "OnGummyBtn") })
                Label("Text", Button("PlayNow", Make(game, screen.ParentGames, UI), screen, method), "");
            Button("Close", background, screen, "onClose");
        }

        static void MoreAppsInstall()
        {
            var root = Prefab("UIPrefeb/Mode/MoreAppsInstall", Make("MoreAppsInstall", null, typeof(MoreAppsInstall)));
            var preview = root.GetComponent<MoreAppsInstall>();
            preview.MaskContainer = Make("MaskContainer", root, UI);
            // All eight preview pages start inactive at x = 1080 under MaskContainer.
            foreach (var page in new[] { "AbcKids", "MathKids", "ColorAndShape", "PuzzleKids", "AbcSpelling", "GummyParadise", "BalloonParadise", "IcecreamParadise" })
                Off(At(Make(page, preview.MaskContainer, typeof(Image)), 1080, 0));
            Button("Next", root, preview, "OnNextFun");
            Button("Prev", root, preview, "OnPrevFun");
            Button("Download", root, preview, "DownloadNowButton");
            Button("Close", root, preview, "OnCloseButtonPressed");
        }

        static void ItsFree()
        {
            // The root carries two scripts: the share buttons send to SocialManager, and Close
            // sends to WhyItsFree.
            var root = Prefab("UIPrefeb/ItsFREE", Make("ItsFREE", null, typeof(WhyItsFree), typeof(SocialManager)));
            var why = root.GetComponent<WhyItsFree>();
            var social = root.GetComponent<SocialManager>();
            var content = Make("MainContent", root, UI);
            var background = Make("BackGround", content, UI);
            // The group of share buttons starts hidden.
            var share = Off(Make("Share", background, UI));
            Button("Facebook", share, social, "FacebookSharing");
            Button("WhatsApp", share, social, "ShareOnWhatsapp");
            Button("Twitter", share, social, "ShareOnTwitter");
            Button("Gmail", share, social, "ShareOnGmail");
            Button("General", share, social, "GeneralShare");
            Make("Scroll", background, UI);
            Button("Close", background, why, "OnCloseBtn");
        }
    }
}
