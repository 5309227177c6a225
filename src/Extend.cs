/*
 * Unity transform helpers for attaching click actions to buttons, hiding or destroying a list's
 * children, and refilling a list by reusing its children before instantiating prefabs. Btn simply
 * forwards to ButtonEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Extend
{
    // With clear, the listeners set before are dropped first.
    public static void ButtonEvent(GameObject node, Action call, bool clear)
    {
        var button = node.GetComponent<Button>();
        if (button == null) { button = node.AddComponent<Button>(); }
        if (clear) { button.onClick.RemoveAllListeners(); }
        button.onClick.AddListener(() => call());
    }

    public static void Btn(Transform node, Action call, bool clear) => ButtonEvent(node.gameObject, call, clear);

    public static void CloseAllChild(this Transform list, bool destroy)
    {
        foreach (Transform child in list)
        {
            if (destroy) { GameObject.Destroy(child.gameObject); }
            else { child.gameObject.SetActive(false); }
        }
    }

    // Reuses the child at index, or adds a prefab instance; returns the next index.
    public static int ReloadViewListWithOldChild(this Transform list, int index, GameObject prefab, Action<Transform> init)
    {
        // With three children, index 3 instantiates a fourth under the list, while indexes 0 to 2
        // reuse existing children.
        var child = index < list.childCount ? list.GetChild(index) : GameObject.Instantiate(prefab, list).transform;
        // Reactivates children that CloseAllChild hid when destroy was false.
        child.gameObject.SetActive(true);
        init(child);
        return index + 1;
    }
}
