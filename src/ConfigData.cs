/*
 * Game config that App deserializes from the config resource; most tables are dictionaries keyed
 * by an int, such as the item ID, and the dan list keeps its order.
 */
using System.Collections.Generic;

public class ConfigData
{
    public Dictionary<int, GameConfig> gameConfig;
    public Dictionary<int, PlayerExpConfig> playerExpConfigs;
    public Dictionary<int, ItemConfig> itemConfig;
    public Dictionary<int, SkinConfig> skinConfigs;
    public List<DanConfig> danConfigs;
    public BattleResultBoxConfig battleResultBox;
}
