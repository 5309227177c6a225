/*
 * Shortcuts that find a child by slash path, optionally taking a component from it, and that clear
 * a Button's click listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Utils
{
    public static Transform Find(GameObject node, string path) => node.transform.Find(path);
    public static T Find<T>(GameObject node, string path) => Find<T>(node.transform, path);
    /// <summary>
    /// Throws when the path matches no child, since GetComponent is then called on null.
    /// </summary>
    public static T Find<T>(Component node, string path) => node.transform.Find(path).GetComponent<T>();

    public static void ButtonUnset(Transform node)
    {
        var button = node.GetComponent<Button>();
        if (button != null) { button.onClick.RemoveAllListeners(); }
    }
}
