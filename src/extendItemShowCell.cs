using LogicSer;

public static class extendItemShowCell
{
    /// <summary>The item's details in a popup of their own.</summary>
    public static void OpenDialog(Item item)
    {
        TipsManager.Instance.GetNode().Alert(item.Name + " x" + item.Count);
    }
}
