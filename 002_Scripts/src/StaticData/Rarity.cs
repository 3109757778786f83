/*
 * Values run opposite to declaration order: Superior is 0 and the default, and Common is 4.
 */
namespace StaticData
{
    public enum Rarity
    {
        Common = 4,
        Uncommon = 3,
        Rare = 2,
        Superior = 0,
        Ultimate = 1
    }
}
