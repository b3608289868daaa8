/*
 * Tests small UI components one at a time on objects built by hand, without loading a scene.
 * SetField writes serialized fields by reflection, so a component can be wired the way the editor
 * would wire it before it runs. Tests then step the host so that the components' frame updates
 * act.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class UiComponentTests : HostTest
{
    /// <summary>
    /// Looks up an instance field by name, public or not, and sets it. A name that GetField cannot
    /// find, such as a private field declared on a base class, makes it return null and the call
    /// throw.
    /// </summary>
    private static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    [Fact]
    public void LoadPrefabInstantiatesItsPrefabAsAChildAtTheOrigin()
    {
        var prefab = new GameObject("Item");
        // Both objects start inactive, so the component only acts when the holder is activated,
        // after _prefab has been set.
        prefab.SetActive(false);
        prefab.transform.localPosition = new Vector3(5, 5, 0);
        var holder = new GameObject("Holder");
        holder.transform.localPosition = new Vector3(10, 0, 0);
        holder.SetActive(false);
        SetField(holder.AddComponent<csLoadPrefab>(), "_prefab", prefab);

        holder.SetActive(true);

        Transform child = holder.transform.GetChild(0);
        Assert.Equal("Item(Clone)", child.name);
        // The clone sits at the local origin whatever the prefab's own position, so its world
        // position equals the holder's.
        Assert.Equal(Vector3.zero, child.localPosition);
        Assert.Equal(new Vector3(10, 0, 0), child.position);
    }

    /// <summary>
    /// Counts the OnHistory messages delivered to its object.
    /// </summary>
    private class HistoryReceiver : MonoBehaviour
    {
        public int Count;

        private void OnHistory() { Count++; }
    }

    [Fact]
    public void ColorUpdaterPushesChangedColourToItsElementsAndUpdateAlphaSetsOnlyAlpha()
    {
        var go = new GameObject("Fade");
        UILabel label = go.AddComponent<UILabel>();
        UIPanel panel = go.AddComponent<UIPanel>();
        UISprite other = new GameObject("Other").AddComponent<UISprite>();
        var material = new Material();
        var updater = go.AddComponent<csColorUpdater>();
        SetField(updater, "_sprites", new System.Collections.Generic.List<UISprite> { other });
        SetField(updater, "_material", material);
        // With no colour change, the first step leaves the label's own black.
        label.color = Color.black;
        Host.Step();
        Assert.Equal(Color.black, label.color);

        // Setting only r and a pushes (0.5, 1, 1, 0.25), with the untouched channels at 1, to the
        // label, the listed sprite and the material. The alpha also goes to the panel.
        updater.r = 0.5f;
        updater.a = 0.25f;
        Host.Step();
        var pushed = new Color(0.5f, 1f, 1f, 0.25f);
        Assert.Equal(pushed, label.color);
        Assert.Equal(pushed, other.color);
        Assert.Equal(pushed, material.color);
        Assert.Equal(0.25f, panel.alpha);

        // updateAlpha changes the alpha at once, without a step, and keeps the rgb set before.
        updater.updateAlpha(0.75f);
        Assert.Equal(new Color(0.5f, 1f, 1f, 0.75f), label.color);
        Assert.Equal(0.75f, panel.alpha);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ListItemAddEventFiresOncePerOverscrollPastTheEnd()
    {
        var list = new GameObject("List");
        UIPanel panel = list.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        // The clip region is 200 tall around the origin, from y -100 to 100. The first bounds, 400
        // tall and centred at -100, span -300 to 100.
        panel.baseClipRegion = new Vector4(0, 0, 100, 200);
        UIScrollView scroll = list.AddComponent<UIScrollView>();
        scroll.movement = UIScrollView.Movement.Vertical;
        scroll.bounds = new Bounds(new Vector3(0, -100), new Vector3(100, 400));
        var item = new GameObject("Last");
        item.transform.parent = list.transform;
        var adder = item.AddComponent<csListItemAddEvent>();
        int fired = 0;
        adder.evAddEvent += () => fired++;

        Host.Run(0.2f);
        Assert.Equal(0, fired);
        // With the centre at 150 the bounds span -50 to 350, so their bottom edge sits 50 above
        // the clip's bottom edge, and one event fires.
        scroll.bounds = new Bounds(new Vector3(0, 150), new Vector3(100, 400));
        Host.Run(0.2f);
        Assert.Equal(1, fired);
        // A step with the bounds back at -200 to 200 lets a second overscroll fire a second event.
        scroll.bounds = new Bounds(new Vector3(0, 0), new Vector3(100, 400));
        Host.Step();
        scroll.bounds = new Bounds(new Vector3(0, 150), new Vector3(100, 400));
        Host.Run(0.2f);
        Assert.Equal(2, fired);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void VisibleCheckRootHidesGridChildrenOutsideTheClipArea()
    {
        var list = new GameObject("List");
        UIPanel panel = list.AddComponent<UIPanel>();
        panel.baseClipRegion = new Vector4(0, 0, 100, 200);
        list.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
        var gridObject = new GameObject("Grid");
        gridObject.transform.parent = list.transform;
        gridObject.AddComponent<UIGrid>().cellHeight = 50;
        gridObject.AddComponent<csListItemVisibleCheckRoot>();
        var contents = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            var item = new GameObject("Item" + i);
            item.transform.parent = gridObject.transform;
            // Items are 50 apart going down: item i sits at y -50 times i.
            item.transform.localPosition = new Vector3(0, -50 * i, 0);
            contents[i] = new GameObject("Content");
            contents[i].transform.parent = item.transform;
            SetField(item.AddComponent<csListItemVisibleCheck>(), "_objContent", contents[i]);
        }

        // With a clip offset of -300, the visible span is y -400 to -200. In this setup items 4 to
        // 8, at y -200 to -400, keep their contents active and the rest are hidden. No step is
        // taken, so the offset change takes effect at once.
        panel.clipOffset = new Vector2(0, -300);

        for (int i = 0; i < 10; i++)
            Assert.Equal(i >= 4 && i <= 8, contents[i].activeSelf);
    }

    [Fact]
    public void FallThroughCatcherSendsOnHistoryForAShortUpwardSwipeOnly()
    {
        var go = new GameObject("Catcher");
        var receiver = go.AddComponent<HistoryReceiver>();
        go.AddComponent<csNGUIFallThroughCatcher>();
        // Adding the catcher makes its object NGUI's fall-through target.
        Assert.Same(go, UICamera.fallThrough);

        // Both presses move the touch from (100, 500) to (110, 300). Only the press held 0.3 s
        // sends OnHistory; the one held 1.2 s does not.
        foreach (float seconds in new[] { 0.3f, 1.2f })
        {
            UICamera.currentTouch.pos = new Vector2(100, 500);
            go.SendMessage("OnPress", true);
            Host.Run(seconds);
            UICamera.currentTouch.pos = new Vector2(110, 300);
            go.SendMessage("OnPress", false);
        }

        Assert.Equal(1, receiver.Count);
    }

    [Fact]
    public void ThiefListItemSlidesAndFadesInAfterItsDelay()
    {
        var go = new GameObject("Item");
        var widget = new GameObject("Widget").AddComponent<UIWidget>();
        widget.transform.parent = go.transform;
        widget.transform.localPosition = new Vector3(30, 0, 0);
        var item = go.AddComponent<csThiefListItemBase>();
        SetField(item, "_widgetMoveInTarget", widget);
        item.MoveInDelay = 0.1f;
        // PlayMoveIn replaces the widget's x of 30 with 20 and sets its alpha to 0.
        item.PlayMoveIn();
        Assert.Equal(0f, widget.alpha);
        Assert.Equal(20f, widget.transform.localPosition.x);

        Host.Run(0.2f);
        // At 0.2 s, which is 0.1 s past the delay, the widget is halfway: alpha 0.5 and x 10.
        Assert.Equal(0.5f, widget.alpha, 3);
        Assert.Equal(10f, widget.transform.localPosition.x, 3);

        Host.Run(0.5f);
        Assert.Equal(1f, widget.alpha);
        Assert.Equal(0f, widget.transform.localPosition.x);
    }

    [Fact]
    public void LabelCountupCountsThroughTheTweenAndCanPauseAndStop()
    {
        var go = new GameObject("Score");
        UILabel label = go.AddComponent<UILabel>();
        var countup = go.AddComponent<csLabelCountupEffect>();
        // @d in Format is replaced by the current count.
        countup.Format = "@d pt";
        int finished = 0;
        countup.evFinishCountup += () => finished++;

        // Counting from 100 to 200 shows 150 after half a second. The paused second changes
        // nothing, and a further second after resuming reaches 200 with one finish event.
        countup.Play(100, 200);
        Host.Run(0.5f);
        Assert.Equal("150 pt", label.text);
        countup.Pause();
        Host.Run(1f);
        Assert.Equal("150 pt", label.text);
        countup.Resume();
        Host.Run(1f);
        Assert.Equal("200 pt", label.text);
        Assert.Equal(1, finished);

        // Stopping halfway through 0 to 10 leaves 5 on the label and raises no finish event.
        countup.Play(0, 10);
        Host.Run(0.5f);
        countup.Stop();
        Host.Run(1f);
        Assert.Equal("5 pt", label.text);
        Assert.Equal(1, finished);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LabelStylerStylesALabelOrElseAnInput()
    {
        var labelObject = new GameObject("Title");
        UILabel label = labelObject.AddComponent<UILabel>();
        var styler = labelObject.AddComponent<csLabelStyler>();
        SetField(styler, "_style", csLabelStyler.StyleType.SeasonTitle);
        SetField(styler, "_color", csLabelStyler.ColorType.BG_GREEN);
        var inputObject = new GameObject("Input");
        UIInput input = inputObject.AddComponent<UIInput>();
        // On an object with a UIInput, the styler styles the input's label and also sets the
        // input's active text colour.
        input.label = new GameObject("Text").AddComponent<UILabel>();
        styler = inputObject.AddComponent<csLabelStyler>();
        SetField(styler, "_style", csLabelStyler.StyleType.PopupMessage);
        SetField(styler, "_color", csLabelStyler.ColorType.BUTTON_OFF);

        Host.Step();

        Assert.Equal((40, -3, C.kCOLOR_LABEL_BG_GREEN), (label.fontSize, label.spacingX, label.color));
        Assert.Equal((30, -1, C.kCOLOR_LABEL_BUTTON_OFF), (input.label.fontSize, input.label.spacingX, input.label.color));
        Assert.Equal(C.kCOLOR_LABEL_BUTTON_OFF, input.activeTextColor);
    }

    [Fact]
    public void RuleOfThirdsDrawsTheGridIntoAScreenSizedTexture()
    {
        var go = new GameObject("Thirds");
        UITexture texture = new GameObject("Texture").AddComponent<UITexture>();
        SetField(go.AddComponent<csRuleOfThirds>(), "texture", texture);

        Host.Step();

        var tex = (Texture2D)texture.mainTexture;
        Color[] pixels = tex.GetPixels();
        // The texture is 480 by 852 while the widget is sized 640 by 1136, so the texture is 3/4
        // of the widget in each direction.
        Assert.Equal((480, 852), (tex.width, tex.height));
        // Pixels are indexed as y times 480 plus x. Row 284 is a third of 852 and column 320 is
        // two thirds of 480, so both sampled pixels lie on grid lines and are opaque, while pixel
        // (10, 10) is clear.
        Assert.Equal(1f, pixels[284 * 480 + 10].a);
        Assert.Equal(1f, pixels[10 * 480 + 320].a);
        Assert.Equal(Color.clear, pixels[10 * 480 + 10]);
        Assert.Equal((640, 1136), (texture.width, texture.height));
    }

    [Fact]
    public void TypeEffectTypesItsTextOverTimeAndStopShowsItAll()
    {
        var typer = new GameObject("Typer").AddComponent<TypeEffect_backup>();
        // At 2 characters per second, "abcd" takes 2 s: it is not done at 1 s and is done by 2.5
        // s.
        typer.charsPerSecond = 2;
        typer.SetText("abcd");
        Host.Run(1f);
        Assert.False(typer.boolDon);
        Host.Run(1.5f);
        Assert.True(typer.boolDon);

        typer.SetText("a longer line");
        Host.Step();
        // Stop, called one step into the new line, marks the effect done by the next step.
        typer.Stop();
        Host.Step();
        Assert.True(typer.boolDon);
        Assert.Empty(Host.Exceptions);
    }
}
