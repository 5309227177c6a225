/*
 * Loads the popup, item slot and fly message prefabs from fixed Resources paths, for Instantiate
 * to copy.
 */
using UnityEngine;

public static class ResourcesLoader
{
    public static GameObject getTipsNodePrefab() => Resources.Load<GameObject>("Prefabs/TipsNode");
    public static GameObject getItemSlotPrefab() => Resources.Load<GameObject>("Prefabs/ItemSlot");
    public static GameObject getFlyTipsPrefab() => Resources.Load<GameObject>("Prefabs/FlyTips");
}
