/*
 * Screen, scroll, text, button and camera components are tested by building each one by hand in a
 * fresh game. Every fact calls TestGame.Fresh, builds GameObjects with GameScene.Child and added
 * components, runs frames through HostHooks.Step, and then asserts on positions, texts, active
 * flags and shown screens. Shown, Playing and Logged come from RaceTests through the static
 * import. Each fact ends by checking that HostHooks.Errors is empty, so an error logged during any
 * step fails the test even when every visible assert passes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static RaceTests;

public class ScreenTests
{
    /// <summary>
    /// Keeps the last parameter passed to Init and counts Deinit calls. The pooling test uses it to
    /// see that one instance was reused, not that a second one was made.
    /// </summary>
    private class PooledItem : MonoBehaviour, IPoolableItem
    {
        public string param;
        public int deinits;
        public void Init(string p) => param = p;
        public void Deinit() => deinits++;
    }

    /// <summary>
    /// Builds a scroll view with a 100 by 1000 viewport and a Content child of the given height. A
    /// height of 800 is shorter than the view, while 2000 or 4000 overflows it. The type parameter
    /// lets LoopVerticalScrollRect use the same setup.
    /// </summary>
    private static T Scroll<T>(float contentHeight) where T : ScrollRect
    {
        var view = new GameObject("Scroll").AddComponent<T>();
        view.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 1000);
        view.content = GameScene.Child(view.gameObject, "Content").AddComponent<RectTransform>();
        view.content.sizeDelta = new Vector2(100, contentHeight);
        return view;
    }

    [Fact]
    public void Level_debug_panel_lists_levels_and_loads_the_clicked_one()
    {
        TestGame.Fresh();
        var overlay = new GameObject("Debug");
        // The overlay stays inactive while its children are added, so the debug behaviours wake
        // only after ButtonStory, Panel and the ProtoButton with its Text already exist.
        overlay.SetActive(false);
        overlay.AddComponent<DebugBehaviour>();
        var panel = GameScene.Child(overlay, "PanelLevels");
        var story = GameScene.Child(GameScene.Child(GameScene.Child(panel, "Scroll"), "Content"), "ButtonStory").AddComponent<UIButtonSimpleDelegate>();
        var layout = GameScene.Child(story.transform.parent.gameObject, "Panel").transform;
        GameScene.Child(GameScene.Child(panel, "ProtoButton", typeof(UIClickKeyDelegate)), "Text", typeof(Text));
        panel.AddComponent<PanelLevelsDebugBehaviour>();
        overlay.SetActive(true);

        var levels = LevelData.Instance.GetLevels();
        // The panel must hold one button per level entry. The button is looked up by its click
        // key, not by its index, so the order of the buttons does not matter.
        Assert.Equal(levels.Count, layout.childCount);
        var button = layout.Cast<Transform>().Single(t => t.GetComponent<UIClickKeyDelegate>().key == "1");
        Assert.Equal(levels["1"].DisplayName, button.Find("Text").GetComponent<Text>().text);

        // Clicking ButtonStory hides the levels panel. When the panel is reopened and a frame
        // runs, the button keyed "1" must be the same object, so reopening does not rebuild the
        // list.
        story.GetComponent<Button>().onClick.Invoke();
        Assert.False(panel.activeSelf);
        panel.SetActive(true);
        HostHooks.Step();
        Assert.Same(button, layout.Cast<Transform>().Single(t => t.GetComponent<UIClickKeyDelegate>().key == "1"));

        GameScene.BuildLevel(levels["1"], 3);
        // Clicking the level button must close the overlay, select that level, show PreGame, leave
        // a LevelContainer in the scene and play the Play clip.
        button.GetComponent<Button>().onClick.Invoke();
        Assert.False(overlay.activeSelf);
        Assert.Same(levels["1"], LevelLineupManager.GetSelected());
        Assert.True(Shown(GameScreenType.PreGame));
        Assert.NotNull(GameObject.Find("LevelContainer"));
        Assert.True(Playing("Play"));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Scroll_views_move_to_top_pool_items_in_the_band_stick_and_show_extra_buttons()
    {
        TestGame.Fresh();
        // The plain view's 800-high content is shorter than its view. After one frame the content
        // sits at y -400 and the ScrollRect is disabled. The barred view has auto set, so it stays
        // enabled, its scrollbar is detached, and the bar is left at value 1 and size 1.
        var plain = Scroll<ScrollRect>(800);
        plain.gameObject.AddComponent<ScrollViewMoveToTopBehaviour>();
        var barred = Scroll<ScrollRect>(800);
        var bar = barred.verticalScrollbar = new GameObject("Bar").AddComponent<Scrollbar>();
        barred.gameObject.AddComponent<ScrollViewMoveToTopBehaviour>().auto = true;
        HostHooks.Step();
        Assert.Equal(-400, plain.content.anchoredPosition.y);
        Assert.False(plain.enabled);
        Assert.True(barred.enabled);
        Assert.Null(barred.verticalScrollbar);
        Assert.Equal((1f, 1f), (bar.value, bar.size));
        // Both views are re-enabled with 2000-high content. The plain view stays at -400, while
        // the auto view moves to -1000 and gets its scrollbar back.
        foreach (var view in new[] { plain, barred })
        {
            view.content.sizeDelta = new Vector2(100, 2000);
            view.gameObject.SetActive(false);
            view.gameObject.SetActive(true);
        }
        HostHooks.Step();
        Assert.Equal(-400, plain.content.anchoredPosition.y);
        Assert.Equal(-1000, barred.content.anchoredPosition.y);
        Assert.Same(bar, barred.verticalScrollbar);

        // The pool holds only one item, so near and far cannot both have an instance. The same
        // PooledItem has to move from one holder to the other.
        var prefab = GameScene.Prefab("Prefabs/UI/Item", typeof(RectTransform), typeof(PooledItem));
        var list = Scroll<ScrollRect>(4000);
        var pool = new GameObject("Pool").AddComponent<EasyObjectPool>();
        pool.pools = new[] { new EasyObjectPool.PoolInfo { poolName = "item", prefab = prefab, poolSize = 1 } };
        // Each holder is a Content child tagged with pool name "item" and its own param, placed at
        // a y offset. An offset of -100 lies inside the 1000-high view, while -3000 lies below it
        // until the content is scrolled.
        Transform Holder(string param, float y)
        {
            var holder = GameScene.Child(list.content.gameObject, param).AddComponent<PoolerData>();
            (holder.poolName, holder.param) = ("item", param);
            holder.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
            return holder.transform;
        }
        var near = Holder("a", -100);
        var far = Holder("b", -3000);
        var childs = list.gameObject.AddComponent<ScrollViewChildsBehaviour>();
        childs.prefabPool = pool;
        // Init fills only the holders in view. Near gets an item set up with "a", and far stays
        // empty.
        childs.Init();
        var item = near.GetComponentInChildren<PooledItem>();
        Assert.Equal("a", item.param);
        Assert.Equal(0, far.childCount);
        // Moving the content up by 2000 puts near at 1900 and far at -1000, measured from the top
        // of the view. After two frames the item has left near, been deinited once and been set up
        // again with "b" under far.
        list.content.anchoredPosition = new Vector2(0, 2000);
        HostHooks.Step();
        HostHooks.Step();
        Assert.Equal(0, near.childCount);
        Assert.Equal(1, far.childCount);
        Assert.Same(item, far.GetComponentInChildren<PooledItem>());
        Assert.Equal(("b", 1), (item.param, item.deinits));

        // A marker that follows the loop view starts inactive while the first achievement has no
        // progress. Once that achievement's Progress is 1, a new marker is active and adds the
        // content's y of 30 to its own 7, ending at (5, 37).
        var loop = Scroll<LoopVerticalScrollRect>(2000);
        GameObject Marker()
        {
            var go = new GameObject("Marker");
            go.AddComponent<RectTransform>().anchoredPosition = new Vector2(5, 7);
            go.AddComponent<StickToScrollViewBehaviour>().ScrollView = loop;
            return go;
        }
        Assert.False(Marker().activeSelf);
        var crash = AchievementLineupManager.data.GetAchievements()[0];
        crash.Progress = 1;
        var marker = Marker();
        loop.content.anchoredPosition = new Vector2(0, 30);
        HostHooks.Step();
        Assert.Equal(new Vector2(5, 37), marker.GetComponent<RectTransform>().anchoredPosition);
        // Scrolling the content to -50 must hide the marker.
        loop.content.anchoredPosition = new Vector2(0, -50);
        HostHooks.Step();
        Assert.False(marker.activeSelf);
        // Once the achievement is marked claimed under "AchievementClaimed" plus its type, a newly
        // made marker starts inactive again.
        PlayerPrefs.SetInt("AchievementClaimed" + crash.Type, 1);
        Assert.False(Marker().activeSelf);

        // Returns one character per container, in the order Wheel, Share, Video, Invite, with 1
        // for active. With a fresh save all four are hidden. Once level 2 is marked as tried,
        // Wheel, Video and Invite show and Share stays hidden.
        string Buttons()
        {
            var content = GameScene.Child(new GameObject("Buttons"), "Content");
            foreach (var name in new[] { "Wheel", "Share", "Video", "Invite" })
                GameScene.Child(content, name + "ButtonContainer", typeof(LayoutElement));
            content.transform.parent.gameObject.AddComponent<ButtonScrollViewBehaviour>();
            return string.Concat(content.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf ? "1" : "0"));
        }
        Assert.Equal("0000", Buttons());
        LevelData.Instance.GetLevels()["2"].LevelCollected.Tried = true;
        Assert.Equal("1011", Buttons());

        // The drag delta must be logged with a "---" prefix and the value change with a "+++"
        // prefix, each followed by the vector's string form.
        var logs = new GameObject("Logs").AddComponent<ScrollViewBehaviour>();
        var log = Logged(() =>
        {
            logs.OnDrag(new PointerEventData { delta = new Vector2(1, 2) });
            logs.OnValueChanged(new Vector2(0, 0.5f));
        });
        Assert.Contains("---" + new Vector2(1, 2), log);
        Assert.Contains("+++" + new Vector2(0, 0.5f), log);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Texts_translate_show_level_name_version_fps_and_debug_only_objects()
    {
        TestGame.Fresh();
        var screen = new GameObject("Screen");
        // Only labels that carry TranslatedText are translated. The inactive Hidden label is
        // translated too, while the unmarked Plain label keeps its raw key.
        Text Label(string name, string text, bool marked)
        {
            var label = GameScene.Child(screen, name).AddComponent<Text>();
            label.text = text;
            if (marked) label.gameObject.AddComponent<TranslatedText>();
            return label;
        }
        var title = Label("Title", "LevelName:1", true);
        var plain = Label("Plain", "LevelName:2", false);
        var hidden = Label("Hidden", "LevelName:3", true);
        hidden.gameObject.SetActive(false);
        screen.AddComponent<TranslateScreen>();
        Assert.Equal(("Outback Run", "LevelName:2", "Rock Garden"), (title.text, plain.text, hidden.text));

        // Each call builds a new object, so its text shows the selection at the moment it was
        // made. With nothing selected the text is empty. Level 3 gets its number in front of the
        // name, while b1 and the multiplayer mp1 show only the name.
        string Floating()
        {
            var go = new GameObject("LevelName");
            go.AddComponent<TextMesh>();
            go.AddComponent<FloatingLevelNameBehaviour>();
            return go.GetComponent<TextMesh>().text;
        }
        Assert.Equal("", Floating());
        LevelLineupManager.SetSelectedLevel(LevelData.Instance.GetLevels()["3"]);
        Assert.Equal("3 Rock Garden", Floating());
        LevelLineupManager.SetSelectedLevel(LevelData.Instance.GetLevels()["b1"]);
        Assert.Equal("Coin Valley", Floating());
        LevelLineupManager.SetSelectedLevel(LevelData.Instance.GetMPLevelByName("mp1"));
        Assert.Equal("Duel Track", Floating());

        var version = new GameObject("Version").AddComponent<Text>();
        version.gameObject.AddComponent<VersionTitleBehaviour>();
        // V and VMP are still empty right after the fields are set. They read 2.1 and 7 only after
        // frames have run, and the version label fills in by then as well.
        var versions = new GameObject("Versions").AddComponent<GameVersionManager>();
        (versions.Version, versions.VersionMP) = ("2.1", "7");
        Assert.Equal("", GameVersionManager.V);
        var fps = new GameObject("FPS").AddComponent<Text>();
        fps.gameObject.AddComponent<FPSOMeter>();
        var bare = new GameObject("Bare").AddComponent<FPSOMeter>();
        // Runs count frames of the given length, then returns the FPS text and its colour. Two
        // frames of 0.25 s read 4 and red. Eleven frames of 3/64 s read 21 (64/3 is about 21.3)
        // and yellow. Thirty-two frames of 1/64 s read 64 and green.
        string Frames(int count, float seconds)
        {
            for (int i = 0; i < count; i++) HostHooks.Step(seconds);
            return fps.text + " " + fps.color;
        }
        Assert.Equal("4 " + Color.red, Frames(2, 0.25f));
        Assert.Equal($"Version: {Application.version}, Device: {SystemInfo.deviceModel}, OS: {SystemInfo.operatingSystem}", version.text);
        Assert.Equal(("2.1", "7"), (GameVersionManager.V, GameVersionManager.VMP));
        // An FPSOMeter with no Text on its object turns itself off.
        Assert.False(bare.enabled);
        Assert.Equal("21 " + Color.yellow, Frames(11, 3 / 64f));
        Assert.Equal("64 " + Color.green, Frames(32, 1 / 64f));

        var holder = new GameObject("Holder");
        // The holder starts inactive so both restricted objects apply their rule when it is
        // enabled. In a non-debug build, the debug-only object hides and the release-only object
        // stays visible.
        holder.SetActive(false);
        GameObject Restricted(DebugModeRestrictionType restriction)
        {
            var go = GameScene.Child(holder, restriction.ToString());
            go.AddComponent<ShowOnlyInDebugMode>().Restriction = restriction;
            return go;
        }
        var debugOnly = Restricted(DebugModeRestrictionType.OnlyIfDebug);
        var releaseOnly = Restricted(DebugModeRestrictionType.OnlyIfNotDebug);
        holder.SetActive(true);
        Assert.Equal((false, true), (debugOnly.activeSelf, releaseOnly.activeSelf));
        // After DebugBuild is switched on, each enable applies the rule again. The debug-only
        // object now stays visible, and the release-only object hides itself when toggled off and
        // on.
        HostHooks.DebugBuild = true;
        debugOnly.SetActive(true);
        releaseOnly.SetActive(false);
        releaseOnly.SetActive(true);
        Assert.Equal((true, false), (debugOnly.activeSelf, releaseOnly.activeSelf));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Buttons_switch_race_screen_animate_press_pulse_and_raise_animation_events()
    {
        TestGame.Fresh();
        // With level 1 selected, a frame on its own does not show the Game screen, but a brake
        // press does. With mp1 selected, the press shows MultiplayerGame instead of Game.
        var brake = new GameObject("Brake").AddComponent<BrakeButtonBehaviour>();
        LevelLineupManager.SetSelectedLevel(LevelData.Instance.GetLevels()["1"]);
        HostHooks.Step();
        Assert.False(Shown(GameScreenType.Game));
        brake.OnPointerDown(new PointerEventData());
        HostHooks.Step();
        Assert.True(Shown(GameScreenType.Game));
        LevelLineupManager.SetSelectedLevel(LevelData.Instance.GetMPLevelByName("mp1"));
        UIManager.SwitchScreen(GameScreenType.Garage);
        HostHooks.Step();
        Assert.True(Shown(GameScreenType.Garage) && !Shown(GameScreenType.Game) && !Shown(GameScreenType.MultiplayerGame));
        brake.OnPointerDown(new PointerEventData());
        HostHooks.Step();
        Assert.Equal((true, false), (Shown(GameScreenType.MultiplayerGame), Shown(GameScreenType.Game)));

        // A press shrinks the button to 0.92 within 0.05 s, and a release returns it to one. If
        // the object is disabled and re-enabled in the middle of a press, it is back at one after
        // 0.05 s. The == check uses Vector3's approximate equality.
        var press = new GameObject("Button").AddComponent<ButtonPressAnimation>();
        var scale = press.transform;
        press.OnPointerDown(new PointerEventData());
        HostHooks.Step(0.05f);
        Assert.True(scale.localScale == new Vector3(0.92f, 0.92f, 1));
        press.OnPointerUp(new PointerEventData());
        HostHooks.Step(0.05f);
        Assert.Equal(Vector3.one, scale.localScale);
        press.OnPointerDown(new PointerEventData());
        HostHooks.Step(0.01f);
        Assert.NotEqual(Vector3.one, scale.localScale);
        press.gameObject.SetActive(false);
        press.gameObject.SetActive(true);
        HostHooks.Step(0.05f);
        Assert.Equal(Vector3.one, scale.localScale);

        // The pointer's height is 119.4 after the first frame. It then shrinks to 100 or less, and
        // two frames later it reads 99.8, to three decimals.
        var pointer = new GameObject("Pointer").AddComponent<RectTransform>();
        pointer.gameObject.AddComponent<PointerTutorialBehaviour>();
        HostHooks.Step();
        Assert.Equal(119.4f, pointer.sizeDelta.y, 3);
        TestGame.StepUntil(() => pointer.rect.height <= 100);
        HostHooks.Step();
        HostHooks.Step();
        Assert.Equal(99.8f, pointer.sizeDelta.y, 3);

        // The first message arrives with no subscribers and must not log an error. After
        // subscribing, each message raises its own event, and the state-name variant passes
        // "Crash".
        var events = new GameObject("Animation").AddComponent<AnimatorEventHandler>();
        events.SendMessage("AnimationFinished");
        var heard = "";
        events.Finished += () => heard += "finished ";
        events.FinishedWithStateName += state => heard += state;
        events.SendMessage("AnimationFinished");
        events.SendMessage("AnimationWithStateFinished", "Crash");
        Assert.Equal("finished Crash", heard);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Camera_helpers_follow_size_colour_render_texture_and_splash_loads_next_scene()
    {
        TestGame.Fresh();
        var loaded = "";
        // The registered scene only records its name and makes the main camera. The splash loads
        // nothing on its first frame and loads this scene on its second frame.
        HostHooks.RegisterScene("MainOneAtATime", () =>
        {
            loaded += "MainOneAtATime ";
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        });
        HostHooks.RegisterScene("Main", () => loaded += "Main");
        new GameObject("Splash").AddComponent<FakeSplashScreen>();
        HostHooks.Step();
        Assert.Equal("", loaded);
        HostHooks.Step();
        Assert.Equal("MainOneAtATime ", loaded);

        // The follower takes the camera's x but keeps its own y and z. It also scales with the
        // camera's orthographic size: a size of 15 gives a scale of 1.5.
        var main = Camera.main;
        main.transform.position = new Vector3(50, 1, -10);
        main.orthographicSize = 15;
        var follower = new GameObject("Backdrop");
        follower.transform.position = new Vector3(0, 3, 2);
        follower.AddComponent<FollowMainCamera>();
        HostHooks.Step();
        Assert.Equal(new Vector3(50, 3, 2), follower.transform.position);
        Assert.Equal(1.5f, follower.transform.localScale.x, 5);

        var pixel = new GameObject("Pixel").AddComponent<Camera>();
        pixel.gameObject.AddComponent<PixelPerfectCam>();
        // Both camera helpers act as soon as they are added: the pixel camera's orthographic size
        // becomes 960, and the random camera gets a fully opaque background.
        Assert.Equal(960, pixel.orthographicSize);
        var random = new GameObject("Random").AddComponent<Camera>();
        random.gameObject.AddComponent<RndColCam>();
        Assert.Equal(1, random.backgroundColor.a);

        // Makes a RawImage tagged RawImage. Only an active one should receive the render texture.
        RawImage Raw(bool active)
        {
            var image = new GameObject("Raw").AddComponent<RawImage>();
            image.tag = "RawImage";
            image.gameObject.SetActive(active);
            return image;
        }
        var shown = Raw(true);
        var off = Raw(false);
        var rtCamera = new GameObject("RT").AddComponent<Camera>();
        rtCamera.gameObject.AddComponent<RenderTextureDynamicResolution>();
        var texture = rtCamera.targetTexture;
        // The camera gets a 1080 by 810 target, and only the active tagged image shows it. Losing
        // focus keeps the same texture. Regaining focus replaces it and hands the new texture to
        // the image.
        Assert.Equal((1080, 810), (texture.width, texture.height));
        Assert.Same(texture, shown.texture);
        Assert.Null(off.texture);
        rtCamera.SendMessage("OnApplicationFocus", false);
        Assert.Same(texture, rtCamera.targetTexture);
        rtCamera.SendMessage("OnApplicationFocus", true);
        Assert.NotSame(texture, rtCamera.targetTexture);
        Assert.Same(rtCamera.targetTexture, shown.texture);
        // Added with no Camera on its object, the component must not log an error. The final
        // Errors assert checks this.
        new GameObject("NoCamera").AddComponent<RenderTextureDynamicResolution>();

        // In a debug build a new splash loads MainOneAtATime and then Main within a single frame.
        HostHooks.DebugBuild = true;
        new GameObject("Splash").AddComponent<FakeSplashScreen>();
        HostHooks.Step();
        Assert.Equal("MainOneAtATime MainOneAtATime Main", loaded);
        Assert.Empty(HostHooks.Errors);
    }
}
