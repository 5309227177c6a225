using UnityEngine;
using UnityEngine.UI;

public static class ExtentOfTips
{
    /// <summary>A short message over the popups that goes away by itself after a second.</summary>
    public static void Fly(string msg)
    {
        var fly = GameObject.Instantiate(ResourcesLoader.getFlyTipsPrefab(), TipsManager.Instance.transform);
        fly.GetComponent<Text>().text = msg;
        UIManager.NewTask(1000, () => GameObject.Destroy(fly));
    }
}
