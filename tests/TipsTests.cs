/*
 * Drives one pooled TipsNode popup through each of its modes as a player would: taps go through
 * Engine.Click, time through Engine.Frame and the visible text through Engine.Render. Closed
 * checks that a popup is hidden and that the pool hands it out again, so every way of closing must
 * also return the node.
 */
using System.Collections.Generic;
using LogicSer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TipsTests
{
    TipsNode node;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a new canvas. UIManager's Awake
    /// runs inside AddComponent and points its static instance at this canvas's timers.
    /// </summary>
    public TipsTests()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<UIManager>();
        canvas.AddComponent<TipsManager>();
        node = TipsManager.Instance.GetNode();
    }

    Transform At(string path) => node.transform.Find(path);
    bool Shown(string path) => At(path).gameObject.activeInHierarchy;
    void Tap(string path) => Engine.Click(At(path));
    /// <summary>
    /// Render drops a node hidden by its own activeSelf, along with its subtree, so text in hidden
    /// parts never matches.
    /// </summary>
    string Screen => Engine.Render(TipsManager.Instance.transform);
    // Closed and back in the pool, so handed out next.
    bool Closed => !node.gameObject.activeSelf && TipsManager.Instance.GetNode() == node;

    /// <summary>
    /// Two items have ChangeType None and one has Del, which the list tests below depend on.
    /// </summary>
    static List<Item> Items() => new List<Item> {
        new Item { Name = "sword", Count = 1 },
        new Item { Name = "gem", Count = 5, ChangeType = ChangeType.Add },
        new Item { Name = "old", Count = 2, ChangeType = ChangeType.Del },
        new Item { Name = "shield", Count = 3 } };

    [Fact]
    public void AlertClosesOnConfirmOrBackground()
    {
        int calls = 0;
        // Without the third argument, only confirmBtn is shown, in a 650 by 250 message window.
        node.Alert("hi", () => calls++);
        Assert.Contains("msg: hi", Screen);
        Assert.Equal(new Vector2(650, 250), At("window/msgWin").GetComponent<RectTransform>().sizeDelta);
        Assert.False(Shown("window/yesBtn") || Shown("window/noBtn"));
        Tap("window/confirmBtn");
        Assert.True(calls == 1 && Closed);
        // Passing true lets a background tap close the popup too, still running the callback.
        node.Alert("hi", () => calls++, true);
        Tap("bg");
        Assert.True(calls == 2 && Closed);
    }

    [Fact]
    public void BackgroundTapDoesNotOutliveItsPopup()
    {
        int calls = 0;
        // After this Alert closes, a bg tap during the following Confirm must neither run calls
        // again nor close that Confirm.
        node.Alert("a", () => calls++, true);
        Tap("window/confirmBtn");
        Assert.True(Closed);
        node.Confirm("b");
        Tap("bg");
        Assert.True(calls == 1 && node.gameObject.activeSelf);
    }

    [Fact]
    public void ConfirmRunsYesOrNoAndCloses()
    {
        string said = null;
        node.Confirm("sure?", () => said = "yes", () => said = "no");
        Assert.False(Shown("window/confirmBtn"));
        Tap("window/yesBtn");
        Assert.True(said == "yes" && Closed);
        node.Confirm("sure?", () => said = "yes", () => said = "no");
        Tap("window/noBtn");
        Assert.True(said == "no" && Closed);
    }

    [Fact]
    public void InputWindowsKeepsOpenUntilAccepted()
    {
        var input = At("window/input").GetComponent<InputField>();
        bool accept = false;
        string cancelled = null;
        // The accept callback's result decides what happens: false keeps the popup open with its
        // text, and true closes it and empties the field.
        node.InputWindows("name?", "type here", text => accept);
        Assert.Equal("type here", input.placeholder.GetComponent<Text>().text);
        input.text = "Bob";
        Tap("window/yesBtn");
        Assert.True(node.gameObject.activeSelf);
        accept = true;
        Tap("window/yesBtn");
        Assert.True(input.text == "" && Closed);
        node.InputWindows("name?");
        Tap("window/yesBtn");
        Assert.True(Closed);
        // cancel receives the text typed so far when no is tapped.
        node.InputWindows("name?", cancel: text => { cancelled = text; return true; });
        input.text = "Al";
        Tap("window/noBtn");
        Assert.True(cancelled == "Al" && Closed);
    }

    [Fact]
    public void MaskClosesByItselfOrAtEndMask()
    {
        // Time is counted in frame seconds: 0.9 s keeps the popup open, and 0.2 s more passes 1 s
        // and closes it.
        node.Mask(1f);
        Assert.False(Shown("window"));
        Engine.Frame(0.9f);
        Assert.True(node.gameObject.activeSelf);
        Engine.Frame(0.2f);
        Assert.True(Closed);
        node.Mask(1f);
        node.EndMask();
        Assert.True(Closed);
        // The Closed check has just handed node out again. If the mask timer were still running,
        // this 2 s frame would close node and pool it, and GetNode would return it.
        Engine.Frame(2f);
        Assert.NotSame(node, TipsManager.Instance.GetNode());
    }

    [Fact]
    public void LoadingShowsAfterHalfASecondAndCloses()
    {
        // With frames of 0.4, 0.2 and 0.5 s, the loading part is hidden at 0.4 s, shown at 0.6 s
        // and closed at 1.1 s.
        node.Loading("wait", 1);
        Engine.Frame(0.4f);
        Assert.False(Shown("loading"));
        Engine.Frame(0.2f);
        Assert.True(Shown("loading"));
        Assert.Contains("msg: wait", Screen);
        Engine.Frame(0.5f);
        Assert.True(Closed);
    }

    [Fact]
    public void PickerHandsOnTheOneCheckedItem()
    {
        Item picked = null;
        bool cancelled = false;
        node.ItemShowFunctionWin(Items(), "pick", item => picked = item, () => cancelled = true);
        var list = At("window/itemList/view/con");
        // Two of the four items get slots, each 100 by 100 with its name hidden. Tapping yes with
        // nothing checked keeps the popup open and shows a prompt.
        Assert.Equal(2, list.childCount);
        Assert.False(list.GetChild(0).Find("name").gameObject.activeSelf);
        Assert.Equal(new Vector2(100, 100), list.GetChild(0).GetComponent<RectTransform>().sizeDelta);
        Tap("window/yesBtn");
        Assert.True(node.gameObject.activeSelf);
        Assert.Contains("请先选择物品", Screen);
        // A second tap moves the single check mark, and yes hands on the item of the last slot
        // tapped.
        Engine.Click(list.GetChild(0));
        Engine.Click(list.GetChild(1));
        Assert.False(list.GetChild(0).Find("check").gameObject.activeSelf);
        Assert.True(list.GetChild(1).Find("check").gameObject.activeSelf);
        Tap("window/yesBtn");
        Assert.True(picked.Name == "shield" && Closed);
        node.ItemShowFunctionWin(Items(), "pick", item => picked = item, () => cancelled = true);
        Tap("window/noBtn");
        Assert.True(cancelled && Closed);
    }

    [Fact]
    public void ListBuildsThreeSlotsAFrameAndOpensDetails()
    {
        // Eight items build three slots at once and three more on the next frame, and both Del
        // items are left out.
        var items = Items();
        items.AddRange(Items());
        int after = 0, cancel = 0;
        node.ItemShowWindows(items, "bag", () => after++);
        var list = At("window/itemList/view/con");
        Assert.Equal(3, list.childCount);
        Engine.Frame(0.1f);
        Assert.Equal(6, list.childCount);
        Assert.DoesNotContain("old", Screen);
        Assert.True(list.GetChild(1).Find("name").gameObject.activeSelf);
        Assert.Equal(new Vector2(85, 85), list.GetChild(1).GetComponent<RectTransform>().sizeDelta);
        Engine.Click(list.GetChild(1));
        Assert.Contains("msg: gem x5", Screen);
        Tap("window/confirmBtn");
        Assert.True(after == 1 && Closed);
        // With cancel given, the bg and no taps together run cancel once and never run after.
        node.ItemShowWindows(items, "bag", () => after++, () => cancel++);
        Tap("bg");
        Tap("window/noBtn");
        Assert.True(cancel == 1 && after == 1 && Closed);
        node.ItemShowWindows(items, "bag", () => after++, () => cancel++);
        Tap("window/yesBtn");
        Assert.True(after == 2 && Closed);
        // Without cancel, a bg tap runs after and closes the popup.
        node.ItemShowWindows(items, "bag", () => after++);
        Tap("bg");
        Assert.True(after == 3 && Closed);
    }
}
