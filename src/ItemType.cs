/*
 * Item kinds: Coin or Diamond.
 */
namespace Common
{
    public enum ItemType { Coin, Diamond }
}
