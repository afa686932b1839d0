/*
 * Item config: ID, type, icon name and gold value.
 */
using Common;

public class ItemConfig
{
    public int ID;
    public ItemType Type;
    public string Icon;
    public long Gold;
}
