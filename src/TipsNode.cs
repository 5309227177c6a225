/*
 * A pooled popup node that shows, one use at a time, a timed input-blocking mask, a delayed
 * loading indicator, an alert, a yes/no confirm, a text prompt, or an item list with or without
 * selection. Every public entry point first calls initAllNodeState, which finds the child objects,
 * cancels timers left from the last use and resets visibility, then sets up only the parts its
 * mode needs. Buttons close the node before running the caller's callback, and CloseTips hides it
 * and hands it back to the manager. SetManager must have been called before any close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LogicSer;
using UnityEngine;
using UnityEngine.UI;

public class TipsNode : MonoBehaviour
{
    private GameObject yesBtn;
    private GameObject noBtn;
    private GameObject confirmBtn;
    private GameObject pageNode;
    private Text msgLine;
    private InputField inputField;
    private GameObject itemWin;
    private GameObject loadingNode;
    private Transform itemLayOut;
    private Transform blackMask;
    private RectTransform msgWinNode;
    private TipsManager manager;
    /// <summary>
    /// Pending delayed work from the current use; both are cancelled on reset so a timer from an
    /// earlier use cannot act on the reused node.
    /// </summary>
    private TaskHelper.GameTaskCell openLoadingTask = null;
    private TaskHelper.GameTaskCell CloseTipsTask = null;

    /// <summary>
    /// The small top-placed message layout is the default. Alert, Confirm and the item windows move
    /// the box to the centre and enlarge it.
    /// </summary>
    static Vector2 topPosition = new Vector2(0, 166);
    static Vector2 msgSizeSmall = new Vector2(650, 100);
    static Vector2 msgSizeBig = new Vector2(650, 250);
    public void SetManager(TipsManager manager)
    {
        this.manager = manager;
    }

    /// <summary>
    /// Runs on every show, not once. It deactivates the whole object, which initAllNodeState turns
    /// back on straight after.
    /// </summary>
    private void InitAll()
    {
        pageNode = transform.Find("window").gameObject;

        msgWinNode = Utils.Find<RectTransform>(pageNode, "msgWin");
        msgLine = Utils.Find<Text>(msgWinNode, "port/Content/msg");
        yesBtn = Utils.Find(pageNode, "yesBtn").gameObject;
        noBtn = Utils.Find(pageNode, "noBtn").gameObject;
        confirmBtn = Utils.Find(pageNode, "confirmBtn").gameObject;
        transform.gameObject.SetActive(false);

        itemWin = Utils.Find(pageNode, "itemList").gameObject;
        itemLayOut = itemWin.transform.Find("view/con");
        inputField = Utils.Find<InputField>(pageNode, "input");


        loadingNode = transform.Find("loading").gameObject;
        blackMask = transform.Find("bg");
    }

    private void initAllNodeState(bool isLoading = false)
    {
        InitAll();
        // Brings the node to the front so it draws above its sibling nodes.
        transform.SetAsLastSibling();
        msgWinNode.localPosition = topPosition;
        msgWinNode.sizeDelta = msgSizeSmall;
        openLoadingTask?.Cancel();
        openLoadingTask = null;
        CloseTipsTask?.Cancel();
        CloseTipsTask = null;
        // Nor may a tap-to-close handler on the background stay from the last use.
        Utils.ButtonUnset(blackMask);
        blackMask.gameObject.SetActive(true);
        gameObject.SetActive(true);
        // Mask and Loading pass true, which hides the message window and leaves only the
        // background and loading parts.
        pageNode.SetActive(!isLoading);
        itemWin.SetActive(false);
        inputField.gameObject.SetActive(false);
        loadingNode.SetActive(false);
    }

    void CloseTips()
    {
        gameObject.SetActive(false);
        manager.ReturnNode(this);
    }

    void openLoading()
    {
        loadingNode.SetActive(true);
        blackMask.gameObject.SetActive(true);
        msgLine.gameObject.SetActive(true);
    }

    public void Mask(float endTime = 2f)
    {
        if (null == this) { return; }
        initAllNodeState(true);
        // The mask turns off its dark background right after the reset. Since the node is still
        // active, it blocks input without dimming the screen.
        blackMask.gameObject.SetActive(false);
        // The duration is in seconds and is turned into milliseconds. For example, the default 2f
        // gives a 2000 ms auto-close.
        CloseTipsTask = UIManager.NewTask((long)(endTime * 1000), CloseTips);
    }
    public void EndMask()
    {
        if (null == this) { return; }
        // Both timers are cleared before closing so neither fires later on a node that has already
        // gone back to the pool.
        openLoadingTask?.Cancel();
        openLoadingTask = null;
        CloseTipsTask?.Cancel();
        CloseTipsTask = null;
        CloseTips();
    }
    public void Loading(string tips = "loading", float endTime = 5)
    {
        if (null == this) { return; }
        initAllNodeState(true);
        blackMask.gameObject.SetActive(false);
        Utils.Find<Text>(loadingNode, "msg").text = tips;
        // The loading graphic and the background appear only after 500 ms. A load that ends sooner
        // through EndMask never shows them.
        openLoadingTask = UIManager.NewTask(500f, openLoading);
        // The default endTime of 5 closes the node after 5000 ms even if EndMask is never called.
        CloseTipsTask = UIManager.NewTask((long)(endTime * 1000), CloseTips);
    }

    public void Alert(string notice, Action call = null, bool maskClose = false)
    {
        if (null == this) { return; }
        initAllNodeState();

        yesBtn.SetActive(false);
        noBtn.SetActive(false);
        msgWinNode.localPosition = Vector3.zero;
        msgWinNode.sizeDelta = msgSizeBig;
        confirmBtn.SetActive(true);
        msgLine.text = notice;

        // The node is closed before the callback runs, so a callback that opens a new tip does not
        // have it closed straight away by this one.
        Extend.ButtonEvent(confirmBtn, () =>
        {
            CloseTips();
            call?.Invoke();
        }, true);

        if (maskClose)
        {
            // With maskClose, a tap on the background acts like the confirm button. The handler
            // removes itself so it cannot fire again.
            Extend.Btn(blackMask, () =>
            {
                CloseTips();
                Utils.ButtonUnset(blackMask);
                call?.Invoke();
            }, true);
        }
    }

    public void Confirm(string notice, Action confirm = null, Action cancel = null)
    {
        if (null == this) { return; }
        initAllNodeState();

        msgWinNode.localPosition = Vector3.zero;
        msgWinNode.sizeDelta = msgSizeBig;
        yesBtn.SetActive(true);
        noBtn.SetActive(true);
        confirmBtn.SetActive(false);
        msgLine.text = notice;

        Extend.ButtonEvent(yesBtn, () =>
        {
            CloseTips();
            confirm?.Invoke();
        }, true);
        Extend.ButtonEvent(noBtn, () =>
        {
            CloseTips();
            cancel?.Invoke();
        }, true);
    }
    /// <summary>
    /// This keeps the small top layout from the reset. inputDefault sets only the placeholder text,
    /// not the field's value.
    /// </summary>
    public void InputWindows(string notice, string inputDefault = "请输入....", Func<string, bool> confirm = null, Func<string, bool> cancel = null)
    {
        if (null == this) { return; }
        initAllNodeState();

        yesBtn.SetActive(true);
        noBtn.SetActive(true);
        confirmBtn.SetActive(false);
        inputField.gameObject.SetActive(true);
        inputField.placeholder.GetComponent<Text>().text = inputDefault;
        msgLine.text = notice;

        Extend.ButtonEvent(yesBtn, () =>
        {
            // A confirm that returns false leaves the window open with the text kept, so the
            // caller can reject the input. The field is cleared only when the input is accepted.
            if (confirm == null)
            {
                CloseTips();
            }
            else if (confirm(inputField.text))
            {
                CloseTips();
                inputField.text = "";
            }
        }, true);
        Extend.ButtonEvent(noBtn, () =>
        {
            CloseTips();
            // The cancel callback gets the current text, and its return value is ignored.
            cancel?.Invoke(inputField.text);
        }, true);
    }

    public void ItemShowFunctionWin(List<Item> items, string line, Action<Item> itemSlotFunc, Action cancelCall = null)
    {
        if (null == this) { return; }
        initAllNodeState();
        itemWin.SetActive(true);
        itemLayOut.CloseAllChild(false);

        msgLine.text = line;
        yesBtn.SetActive(true);
        noBtn.SetActive(true);
        confirmBtn.SetActive(false);

        // Captured by the button and slot handlers, so it holds the latest tapped item for this
        // use of the window.
        Item selectItem = null;
        Extend.ButtonEvent(yesBtn, () =>
        {
            if (selectItem == null)
            {
                // Yes does nothing but show a short message until an item has been picked.
                ExtentOfTips.Fly("请先选择物品");
                return;
            }
            CloseTips();
            itemSlotFunc?.Invoke(selectItem);
        }, true);

        Extend.ButtonEvent(noBtn, () =>
        {
            CloseTips();
            cancelCall?.Invoke();
        }, true);


        if (items.Count() != 0)
        {
            int index = 0;
            ItemSlot lastSlot = null;
            for (int i = 0; i < items.Count; i++)
            {
                Item item = items[i];
                // Only items whose ChangeType is the default value are listed. Any other change
                // type is skipped.
                if (item.ChangeType != default(ChangeType)) { continue; }
                // The returned index is the position for the next slot, so existing child slots
                // are reused in order.
                index = itemLayOut.ReloadViewListWithOldChild(index, ResourcesLoader.getItemSlotPrefab(), (child) =>
                {
                    var slot = child.GetComponent<ItemSlot>();
                    slot.Show(item);
                    Extend.Btn(child, () =>
                    {
                        selectItem = item;
                        // lastSlot records the checked slot so that only one slot shows as checked
                        // at a time.
                        lastSlot?.SetCheck(false);
                        lastSlot = slot;
                        slot.SetCheck (true);
                    }, true);
                    slot.SetSize(100, 100);
                });
            }
        }
    }

    public void ItemShowWindows(List<Item> items, string line, Action afterCall = null, Action cancelCall = null)
    {
        if (null == this) { return; }
        initAllNodeState();
        itemWin.SetActive(true);
        itemLayOut.CloseAllChild(false);

        msgLine.text = line;
        if (items.Count() != 0)
        {
            // The list is filled across frames. Closing the node deactivates it, which stops the
            // coroutine in Unity.
            StartCoroutine(loadList(itemLayOut, items));
        }
        // With no cancelCall there is a single confirm button, and a background tap does the same
        // thing. Both run afterCall.
        if (cancelCall == null)
        {
            yesBtn.SetActive(false);
            noBtn.SetActive(false);
            confirmBtn.SetActive(true);
            Extend.ButtonEvent(confirmBtn, () =>
            {
                CloseTips();
                afterCall?.Invoke();
            }, true);
            Extend.Btn(blackMask, () =>
            {
                Utils.ButtonUnset(blackMask);
                CloseTips();
                afterCall?.Invoke();
            }, true);
        }
        else
        {
            yesBtn.SetActive(true);
            noBtn.SetActive(true);
            confirmBtn.SetActive(false);
            Extend.ButtonEvent(yesBtn, () =>
            {
                CloseTips();
                afterCall?.Invoke();
            }, true);
            Extend.ButtonEvent(noBtn, () =>
            {
                CloseTips();
                cancelCall?.Invoke();
            }, true);
        }
    }

    private IEnumerator loadList(Transform itemLayOut, List<Item> items)
    {
        int index = 0;
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            // Here only deleted items are skipped, unlike the selection window, which skips every
            // non-default change type.
            if (item.ChangeType == ChangeType.Del) { continue; }
            itemLayOut.ReloadViewListWithOldChild(index, ResourcesLoader.getItemSlotPrefab(), (child) =>
            {
                child.GetComponent<ItemSlot>().Show(item).SetNameText(true).SetSize(85, 85);
                Extend.Btn(child, () =>
                {
                    extendItemShowCell.OpenDialog(item);
                }, true);
                // index is advanced inside the fill callback, so it counts the slots that were
                // actually filled.
                index++;
            });
            // After every third filled slot the coroutine yields one frame. For example, once the
            // third slot is filled, index is 3 and it pauses. This spreads slot creation over
            // frames.
            if (index % 3 == 0)
            {
                yield return 1;
            }
        }
    }
}
