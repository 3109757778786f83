/*
 * Read-only card definition data, with Id inherited from IGetId.
 */
namespace StaticData
{
    public interface IForceAwarenessCardDefinition : IGetId
    {
        int CollectionId { get; }
        int RarityId { get; }
        /// <summary>
        /// Nullable, so a card may have no combat training id.
        /// </summary>
        int? CombatTrainingId { get; }
        string ThumbnailPath { get; }
        string ImagePath { get; }
        bool ParitalDeserialization { get; }
        string Name { get; }
        string FirstAppearance { get; }
        string Affiliations { get; }
        string Connections { get; }
        string FunFact { get; }
        /// <summary>
        /// Rarity is exposed three ways: RarityId, RarityEnum and RarityDef.
        /// </summary>
        Rarity RarityEnum { get; }
        RarityDefinition RarityDef { get; }
    }
}
