/*
 * A plain record of one item: its name, count and change type.
 */
namespace LogicSer
{
    public class Item
    {
        public string Name;
        public int Count;
        public ChangeType ChangeType;
    }
}
