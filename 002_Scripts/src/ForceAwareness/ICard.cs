/*
 * Card contract with an id, static definitions for rarity, card and category, owned and opened
 * counts, and serialization to a SimpleJSON node.
 */
using SimpleJSON;
using StaticData;

namespace ForceAwareness
{
    public interface ICard
    {
        int Id { get; }
        RarityDefinition Rarity { get; }
        ForceAwarenessCardDefinition CardDef { get; }
        ForceAwarenessCategoryDefinition Category { get; }

        int NumOwned { get; }
        int NumOpened { get; }

        JSONNode ToJSON();
    }
}
