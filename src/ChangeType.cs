namespace LogicSer
{
    /// <summary>How an item changed. The default is unchanged.</summary>
    public enum ChangeType
    {
        None,
        Add,
        Del,
    }
}
