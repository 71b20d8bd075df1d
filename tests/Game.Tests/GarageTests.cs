/*
 * Drives the garage screen through the game's behaviours and checks what the player would see: the
 * bike carousel, the customization panel with its coin purchases, the 3D bike display with its
 * drag-controlled camera rig, and the star counter. Build assembles every part under the garage
 * screen, inactive. It builds the objects the behaviours load by path through Prefab, wires their
 * private fields by name through Add, then switches to the screen. Each test starts from
 * TestGame.Fresh and Build, activates only the parts it needs, advances frames with HostHooks.Step
 * before asserting, and checks that HostHooks.Errors stayed empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class GarageTests
{
    /// <summary>
    /// Handles Build returns: the parts a test activates (Carousel, Display, Panel, Stars,
    /// BuyBike), inner objects it presses or reads, and the two rim meshes that the display test
    /// compares by reference.
    /// </summary>
    private sealed class Garage
    {
        public GameObject Carousel, Display, Panel, Stars, BuyBike;
        public Transform Content, CamY, CamZ;
        public Button Left, Right;
        public CharacterDesignSetterBehaviour Designer;
        public GarageCameraBehaviour Drag;
        public VisualPanelBehaviour Visual;
        public Mesh Spoke, Disc;
    }

    /// <summary>
    /// Carousel: one item per bike with the first toggled on, a flag only on the bike just
    /// unlocked, selection by click, and Left/Right moving the garage selection without changing
    /// the game's selected bike.
    /// </summary>
    [Fact]
    public void The_carousel_shows_each_bike_selects_the_clicked_one_and_flags_a_just_unlocked_bike()
    {
        TestGame.Fresh();
        var g = Build();
        g.Carousel.SetActive(true);
        var items = g.Content.Cast<Transform>().ToArray();
        // The UI classes here do no layout, so the items are spread by hand before the first step:
        // item 0 at x 0, item 1 at 200, item 2 at 400.
        for (int i = 0; i < items.Length; i++)
            items[i].localPosition = new Vector3(200 * i, -240, 0);   // the content's layout group
        HostHooks.Step();

        Assert.Equal(3, items.Length);
        Assert.True(items[0].GetComponent<Toggle>().isOn);
        Assert.False(g.Left.gameObject.activeSelf);
        Assert.True(g.Right.gameObject.activeSelf);

        // After ChangeBikeLock(false, racer), only the item of the bike at position 1 shows its
        // Flag child.
        var racer = BikeData.Instance.GetBikeByPos(1);
        BikeData.Instance.ChangeBikeLock(false, racer);
        Assert.True(items[1].GetComponentInChildren<GarageVehicle2D>().transform.Find("Flag").gameObject.activeSelf);
        Assert.False(items[0].GetComponentInChildren<GarageVehicle2D>().transform.Find("Flag").gameObject.activeSelf);

        // The selection is read back only after a 0.6 step and one more, by which time racer is
        // both the garage and the game selection, its vehicle is scaled to 0.99, BuyBike shows and
        // the just-unlocked mark is cleared.
        items[1].GetComponent<Button>().onClick.Invoke();
        HostHooks.Step(0.6f);
        HostHooks.Step();
        Assert.Same(racer, BikeData.Instance.GetSelectedAtGarage());
        Assert.Same(racer, BikeData.Instance.GetSelected());
        Assert.True(items[1].GetComponent<Toggle>().isOn && !items[0].GetComponent<Toggle>().isOn);
        Assert.Equal(0.99f, items[1].GetComponentInChildren<GarageVehicle2D>().transform.localScale.x, 3);
        Assert.True(g.BuyBike.activeSelf);
        Assert.False(racer.IsJustUnlocked());

        // Right moves the garage selection to position 2, the last of three items, so Right hides
        // and Left shows; the game's selected bike stays racer and BuyBike hides.
        g.Right.onClick.Invoke();
        HostHooks.Step(2f);
        Assert.Equal(2, BikeData.Instance.GetSelectedAtGarageByPos());
        Assert.Same(racer, BikeData.Instance.GetSelected());
        Assert.False(g.Right.gameObject.activeSelf);
        Assert.True(g.Left.gameObject.activeSelf);
        Assert.False(g.BuyBike.activeSelf);

        // Two clicks with no step between or after them reach position 0, so the position and
        // Left's visibility change within the clicks themselves.
        g.Left.onClick.Invoke();
        g.Left.onClick.Invoke();
        Assert.Equal(0, BikeData.Instance.GetSelectedAtGarageByPos());
        Assert.False(g.Left.gameObject.activeSelf);
        Assert.Empty(HostHooks.Errors);
    }

    /// <summary>
    /// Customization panel for the bike at garage position 1 with 250 coins: toggling a bar only
    /// previews, Buy spends the price when coins suffice, Set applies a free option, and a restart
    /// from the same data keeps the choices.
    /// </summary>
    [Fact]
    public void The_customization_panel_previews_buys_with_coins_sets_free_options_and_the_bike_keeps_them()
    {
        // The returned data is what TestGame.Restart reloads at the end to check that the choices
        // persisted.
        var data = TestGame.Fresh();
        var g = Build();
        var racer = BikeData.Instance.GetBikeByPos(1);
        BikeData.Instance.SetSelectedAtGarageByPos(1);
        DataManager.Coins = 250;
        g.Display.SetActive(true);
        g.Panel.SetActive(true);
        g.Visual.Setup(racer);
        HostHooks.Step();

        // The child index is the enum value minus one: a value of 1 gives child 0 of
        // Rows/row_{row}/Bars.
        Transform Bar(VisualRowType row, object value) => g.Panel.transform.Find($"Rows/row_{row}/Bars").GetChild((int)value - 1);
        // "selected" when the Selected marker is active, otherwise the shown price text, otherwise
        // an empty string, as for the former colour Red once Blue is bought.
        string Mark(VisualRowType row, object value)
        {
            var bar = Bar(row, value);
            var price = bar.Find("PricePanel/Price");
            return bar.Find("Selected").gameObject.activeSelf ? "selected" : price.gameObject.activeSelf ? price.GetComponent<Text>().text : "";
        }
        void Press(VisualRowType row, object value, string button)
        {
            Bar(row, value).GetComponent<Toggle>().isOn = true;
            Bar(row, value).Find($"Buttons/{button}/Button").GetComponent<Button>().onClick.Invoke();
        }

        // Rows holds the title rows alongside the option rows, so its 8 children include
        // rowTitle_RIMTYPE.
        Assert.Equal(8, g.Panel.transform.Find("Rows").childCount);
        Assert.Equal("RIMTYPE", g.Panel.transform.Find("Rows/rowTitle_RIMTYPE").GetComponent<Text>().text);
        // Starting marks: the current Stripes decal and Spoke rims are selected; the other options
        // show prices (Flames 500, Disc 600, Blue 200).
        Assert.Equal("selected", Mark(VisualRowType.DECAL, BikeDecalType.Stripes));
        Assert.Equal("500", Mark(VisualRowType.DECAL, BikeDecalType.Flames));
        Assert.Equal("selected", Mark(VisualRowType.RIMTYPE, RimStyleType.Spoke));
        Assert.Equal("600", Mark(VisualRowType.RIMTYPE, RimStyleType.Disc));
        Assert.Equal("200", Mark(VisualRowType.BODYCOLOR, CustomizableColorType.Blue));

        // Turning a bar on only previews: the material's first pixel takes the blue tint while the
        // saved colour stays Red and the price still reads 200.
        Bar(VisualRowType.BODYCOLOR, CustomizableColorType.Blue).GetComponent<Toggle>().isOn = true;
        Assert.Equal(new Color(0.1f, 0.3f, 0.85f), ((Texture2D)Material(g, CustomizableType.Bike).mainTexture).GetPixels()[0]);
        Assert.Equal(CustomizableColorType.Red, racer.StyleManager.GetBikeColor());
        Assert.Equal("200", Bar(VisualRowType.BODYCOLOR, CustomizableColorType.Blue).Find("Buttons/Price").GetComponent<Text>().text);

        // Buying Blue spends its price, 250 minus 200 leaving 50; the colour is saved, the bar
        // reads selected and its buttons hide.
        Press(VisualRowType.BODYCOLOR, CustomizableColorType.Blue, "Buy");
        Assert.Equal(50, DataManager.Coins);
        Assert.Equal(CustomizableColorType.Blue, racer.StyleManager.GetBikeColor());
        Assert.Equal("selected", Mark(VisualRowType.BODYCOLOR, CustomizableColorType.Blue));
        Assert.Equal("", Mark(VisualRowType.BODYCOLOR, CustomizableColorType.Red));
        Assert.False(Bar(VisualRowType.BODYCOLOR, CustomizableColorType.Blue).Find("Buttons").gameObject.activeSelf);

        // Black costs 400, more than the 50 left, so Buy changes neither coins nor colour.
        Press(VisualRowType.BODYCOLOR, CustomizableColorType.Black, "Buy");
        Assert.Equal(50, DataManager.Coins);
        Assert.Equal(CustomizableColorType.Blue, racer.StyleManager.GetBikeColor());
        Assert.Equal("400", Mark(VisualRowType.BODYCOLOR, CustomizableColorType.Black));

        // Set applies rim Red without coins: the balance stays 50 and its Buy button is hidden.
        Press(VisualRowType.RIMCOLOR, CustomizableColorType.Red, "Set");
        Assert.False(Bar(VisualRowType.RIMCOLOR, CustomizableColorType.Red).Find("Buttons/Buy").gameObject.activeSelf);
        Assert.Equal(CustomizableColorType.Red, racer.StyleManager.GetRimColor());
        Assert.Equal("selected", Mark(VisualRowType.RIMCOLOR, CustomizableColorType.Red));
        Assert.Equal(50, DataManager.Coins);
        Assert.Empty(HostHooks.Errors);

        // Restarting from the data Fresh returned reloads the bike: both colours persist and Blue,
        // now owned, is priced 0.
        TestGame.Restart(data);
        racer = BikeData.Instance.GetBikeByPos(1);
        Assert.Equal(CustomizableColorType.Blue, racer.StyleManager.GetBikeColor());
        Assert.Equal(CustomizableColorType.Red, racer.StyleManager.GetRimColor());
        Assert.Equal(0, racer.StyleManager.GetBikeStyleRecord().GetColorPrice(CustomizableColorType.Blue));
        Assert.Equal(50, DataManager.Coins);
    }

    /// <summary>
    /// Display: the garage bike spawns on the platform in the Garage layer with its default style,
    /// drags turn the camera rig and decay after release, the rim view moves the camera closer, and
    /// closing the display removes the bike.
    /// </summary>
    [Fact]
    public void The_display_places_and_styles_the_garage_bike_and_the_camera_tweens_to_each_view_and_drags()
    {
        TestGame.Fresh();
        var g = Build();
        g.Display.SetActive(true);
        HostHooks.Step(0.4f);

        var bike = g.Display.transform.Find("Rookie(Clone)");
        // The platform sits at y -100 in Build, so the bike is placed 4.5 above it.
        Assert.Equal(new Vector3(0, -95.5f, 0), bike.localPosition);
        // Garage is index 9 in the LayerMask table, so the rims must carry layer 9.
        Assert.Equal(LayerMask.NameToLayer("Garage"), bike.Find("Rims").gameObject.layer);
        Assert.Equal(new Color(0.95f, 0.95f, 0.95f), ((Texture2D)Material(g, CustomizableType.Bike).mainTexture).GetPixels()[0]);
        Assert.Equal("Spoke_Black", Material(g, CustomizableType.Rims).mainTexture.name);
        Assert.Same(g.Spoke, bike.Find("Rims").GetComponent<MeshFilter>().mesh);
        // Starting view: Z at -6 on its local z, yaw 30 on Y and pitch 15 on X, which is CamZ's
        // parent.
        Assert.Equal(-6f, g.CamZ.localPosition.z, 3);
        Assert.Equal(30f, g.CamY.eulerAngles.y, 0.1);
        Assert.True(new Vector3(15, 30, 0) == g.CamZ.parent.eulerAngles);

        // A 10-pixel horizontal drag turns yaw from 30 to 33.
        g.Drag.OnPointerDown(new PointerEventData());
        g.Drag.OnDrag(new PointerEventData { delta = new Vector2(10, 0) });
        HostHooks.Step();
        Assert.Equal(33f, g.CamY.eulerAngles.y, 0.1);
        // After release the delta decays to zero over steps; once it has, yaw stops moving.
        g.Drag.OnPointerUp(new PointerEventData());
        TestGame.StepUntil(() => g.Drag.delta == Vector2.zero);
        var yaw = g.CamY.eulerAngles.y;
        HostHooks.Step();
        Assert.Equal(yaw, g.CamY.eulerAngles.y);
        // Five -10 vertical drags take pitch from 15 to 30, 3 degrees each as for yaw; one more
        // step with the pointer down leaves it at 30, with CamZ's yaw and zero roll unchanged.
        g.Drag.OnPointerDown(new PointerEventData());
        for (var i = 0; i < 5; i++)
        {
            g.Drag.OnDrag(new PointerEventData { delta = new Vector2(0, -10) });
            HostHooks.Step();
        }
        Assert.Equal(30f, g.CamZ.parent.localEulerAngles.x, 0.1);
        HostHooks.Step();
        Assert.Equal(30f, g.CamZ.parent.localEulerAngles.x, 0.1);
        Assert.Equal(yaw, g.CamZ.eulerAngles.y, 0.1);
        Assert.Equal(0f, g.CamZ.eulerAngles.z, 0.1);
        // Once released and the delta has decayed, pitch lies between 30 and 90 and yaw is
        // unchanged.
        g.Drag.OnPointerUp(new PointerEventData());
        TestGame.StepUntil(() => g.Drag.delta == Vector2.zero);
        Assert.InRange(g.CamZ.parent.localEulerAngles.x, 30f, 90f);
        Assert.Equal(yaw, g.CamZ.eulerAngles.y, 0.1);

        // SetRim swaps the Rims mesh for the Disc mesh built in Build and, after a 0.4 step, moves
        // Z in to -3.
        g.Designer.SetRim(RimStyleType.Disc);
        HostHooks.Step(0.4f);
        Assert.Same(g.Disc, bike.Find("Rims").GetComponent<MeshFilter>().mesh);
        Assert.Equal(-3f, g.CamZ.localPosition.z, 3);
        // In the rim view, one step with the delta set directly gives yaw 120 and pitch 5.
        g.Drag.delta = new Vector2(10, 0);
        HostHooks.Step();
        Assert.Equal(120f, g.CamY.eulerAngles.y, 0.1);
        Assert.True(new Vector3(5, 120, 0) == g.CamZ.parent.eulerAngles);

        g.Drag.delta = Vector2.zero;
        // A pointer down on the designer leaves the rim view: after 0.4, Z is back at -6.
        g.Designer.OnPointerDown(new PointerEventData());
        HostHooks.Step(0.4f);
        Assert.Equal(-6f, g.CamZ.localPosition.z, 3);

        // Deactivating the display removes Rookie(Clone) within one step.
        g.Display.SetActive(false);
        HostHooks.Step();
        Assert.Null(g.Display.transform.Find("Rookie(Clone)"));
        Assert.Empty(HostHooks.Errors);
    }

    /// <summary>
    /// The count is read again on each activation: 0 at first, then 7 once DataManager.Stars
    /// changes and the part is turned off and on, with no step in between.
    /// </summary>
    [Fact]
    public void The_garage_shows_the_stars_each_time_it_opens()
    {
        TestGame.Fresh();
        var g = Build();
        g.Stars.SetActive(true);
        var count = g.Stars.transform.Find("StarsBasePanel/StarsPanel/StarsCount").GetComponent<Text>();
        Assert.Equal("0", count.text);

        DataManager.Stars = 7;
        g.Stars.SetActive(false);
        g.Stars.SetActive(true);
        Assert.Equal("7", count.text);
        Assert.Empty(HostHooks.Errors);
    }

    /// <summary>
    /// Takes the first swapper tagged with the part; First throws InvalidOperationException when
    /// none matches, as before a bike has spawned.
    /// </summary>
    private static Material Material(Garage g, CustomizableType part) =>
        g.Display.GetComponentsInChildren<MaterialSwapperBehaviour>().First(s => s.customizableType == part).GetComponent<Renderer>().material;

    /// <summary>
    /// The garage screen's parts and the prefabs they load, as the editor holds them; each part stays inactive until a test opens it.
    /// </summary>
    private static Garage Build()
    {
        var g = new Garage();
        var screen = UIManager.GetScreen(GameScreenType.Garage).gameObject;
        GameObject Part(string name)
        {
            var part = Child(screen, name);
            part.SetActive(false);
            return part;
        }

        // The carousel item prefab wraps the vehicle prefab: each item has a Toggle, a click
        // delegate and a Character2D child pointing at Vehicle2D, whose Flag child is the
        // just-unlocked mark.
        var vehicle = Prefab("Prefabs/UI/Garage/Vehicle2D");
        var flag = Child(vehicle, "Flag", typeof(GarageCharFlagBehaviour));
        Add<GarageVehicle2D>(vehicle, "_character", vehicle.AddComponent<Image>(), "_flag", flag.AddComponent<Image>(), "_flagText", Child(flag, "Text").AddComponent<Text>());
        var item = Prefab("Prefabs/UI/Garage_Character");
        item.AddComponent<Toggle>();
        Add<Garage_CharacterBehaviour>(item, "_garageCharacter2D", Add<Garage_Character2D>(Child(item, "Character2D"), "_2D", vehicle),
            "ClickIndexDelegate", item.AddComponent<UIClickIndexDelegate>());

        g.Carousel = Part("Carousel");
        var view = Child(g.Carousel, "ScrollView", typeof(ScrollRect), typeof(ScrollViewController));
        ((RectTransform)view.transform).sizeDelta = new Vector2(800, 400);
        var viewport = Child(view, "Viewport");
        viewport.transform.localPosition = new Vector3(-400, 0, 0);   // the left edge, where Unity anchors the content
        g.Content = Child(viewport, "Content", typeof(RectTransform), typeof(ToggleGroup)).transform;
        g.Left = Child(g.Carousel, "Left").AddComponent<Button>();
        g.Right = Child(g.Carousel, "Right").AddComponent<Button>();
        // Content serves as both the container and the content rect, and the view's transform as
        // the scroll rect's transform.
        Add<Garage_CharacterScrollView>(g.Carousel, "_container", g.Content, "_contentRectTransform", g.Content, "_scrollRectTransform", view.transform,
            "_scrollRect", view.GetComponent<ScrollRect>(), "_scrollViewController", view.GetComponent<ScrollViewController>(), "_leftButton", g.Left, "_rightButton", g.Right);
        g.BuyBike = Child(screen, "BuyBike", typeof(UnlockEffectBehaviour));
        g.BuyBike.SetActive(false);

        // Each garage bike gets Bike and Rims children with a Renderer, a MeshFilter and a swapper
        // tagged by part, which Material and the display test's Rims lookups rely on.
        foreach (var name in new[] { "Rookie", "Racer", "Gretel" })
        {
            var bike = Prefab("Bikes/Garage/" + name, typeof(RectTransform));
            foreach (var part in new[] { CustomizableType.Bike, CustomizableType.Rims })
                Add<MaterialSwapperBehaviour>(Child(bike, part.ToString(), typeof(Renderer), typeof(MeshFilter)), "customizableType", part);
        }
        // The assignment expression yields the new Mesh itself, so g.Spoke and g.Disc are the very
        // instances checked with Assert.Same.
        Mesh Rim(string name) => Child(Prefab("Bikes/Rims/" + name), name + "_LOD0", typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = new Mesh();
        g.Spoke = Rim("Spoke");
        g.Disc = Rim("Disc");
        HostHooks.RegisterAsset("Bikes/Decals/Stripes", new Texture2D(8, 8));

        g.Display = Part("Display");
        // The rig nests Y, then X, then Z, so CamZ.parent is X; GarageCameraBehaviour gets Y and
        // X, while BikeDisplayGarageCameraBehaviour also gets Z and the drag behaviour.
        g.Designer = g.Display.AddComponent<CharacterDesignSetterBehaviour>();
        var rig = Child(g.Display, "CameraRig");
        g.CamY = Child(rig, "Y").transform;
        var camX = Child(g.CamY.gameObject, "X").transform;
        g.CamZ = Child(camX.gameObject, "Z").transform;
        g.Drag = Add<GarageCameraBehaviour>(rig, "cameraY", g.CamY, "cameraX", camX);
        var platform = Child(g.Display, "Platform").transform;
        platform.localPosition = new Vector3(0, -100, 0);
        Add<BikeDisplayPanelBehaviour>(g.Display, "_platform", platform, "_designSetter", g.Designer, "_cameraBehaviour",
            Add<BikeDisplayGarageCameraBehaviour>(rig, "_bikeCameraY", g.CamY, "_bikeCameraX", camX, "_bikeCameraZ", g.CamZ, "_garageCameraBehaviour", g.Drag));

        var bar = Prefab("Prefabs/UI/Garage/SelectionBar", typeof(Image));
        var buttons = Child(bar, "Buttons");
        var pricePanel = Child(bar, "PricePanel");
        var picker = Child(bar, "Picker").AddComponent<Image>();
        Add<SelectionBarBehaviour>(bar, "_selectionImage", Child(Child(bar, "Frame"), "Image").AddComponent<Image>(), "_btn", bar.AddComponent<Toggle>(),
            "_colorPicker", Add<ColorPickerHandlerBehaviour>(picker.gameObject, "_colors", new Color[6], "_image", picker),
            "_btnPanel", Add<CustomizationButtonPannelBehaviour>(buttons, "_buyButton", Child(Child(buttons, "Buy"), "Button").AddComponent<Button>(),
                "_setButton", Child(Child(buttons, "Set"), "Button").AddComponent<Button>(), "_priceTxt", Child(buttons, "Price").AddComponent<Text>()),
            "_priceText", Child(pricePanel, "Price").AddComponent<Text>(), "_coin", Child(pricePanel, "Coin").AddComponent<Image>(), "_panelImage", pricePanel.transform,
            "_textColors", new[] { Color.white }, "_selectedImage", Child(bar, "Selected").AddComponent<Image>());
        // Each customization row copies this prefab; its Bars child puts all the row's selection
        // bars in one ToggleGroup.
        var row = Prefab("Prefabs/UI/Garage/VisualRow");
        var bars = Child(row, "Bars", typeof(RectTransform), typeof(ToggleGroup));
        Add<VisualCustGridBehaviour>(row, "_container", bars.transform, "_toggleGroup", bars.GetComponent<ToggleGroup>(), "_selectionBar", bar);
        var title = Prefab("Prefabs/UI/Garage/VisualTitle");
        Add<VisualCustTitleRow>(title, "_title", title.AddComponent<Text>());
        g.Panel = Part("Customization");
        g.Visual = Add<VisualPanelBehaviour>(g.Panel, "_designSetter", g.Designer, "_container", Child(g.Panel, "Rows").transform, "_rowPrefab", row, "_rowTitlePrefab", title);

        g.Stars = Part("Stars");
        // This path matches the one the stars test reads.
        Child(Child(Child(g.Stars, "StarsBasePanel"), "StarsPanel"), "StarsCount").AddComponent<Text>();
        g.Stars.AddComponent<GarageStarsBehaviour>();

        // The screen switch comes last, once every part exists and is inactive.
        UIManager.SwitchScreen(GameScreenType.Garage);
        return g;
    }

    /// <summary>
    /// Fields come as name/value pairs, a name at each even index and its value after it; an odd
    /// count throws IndexOutOfRangeException at the last name, and a non-string name throws
    /// InvalidCastException.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            HostHooks.SetField(component, (string)fields[i], fields[i + 1]);
        return component;
    }
}
