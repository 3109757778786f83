/*
 * Checks the static card data and its JSON forms. Covered are joined definitions with localized
 * names, a round trip of the card definitions, the holocron request built from rarity counts,
 * partial reads of server cards, how JSONArray treats out-of-range indices, and how localized text
 * falls back when a term or language has no entry.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Localization;
using Scripts.LocalizationScripts.Localization.IxdenoBehaviours;
using SimpleJSON;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Services
{
    public class DataTests : EngineTest
    {
        [Fact]
        public void StaticDataJoinsTheTablesAndNamesTheirRowsInTheCurrentLanguage()
        {
            var data = StaticDataProvider.Instance;

            // Card 3 carries its rarity, its collection and its name, resolved from the other
            // tables in the current language.
            var blademaster = data.GetForceAwarenessCardDefinition(3);
            Assert.Equal("Blade Master", blademaster.Name);
            Assert.Equal(Rarity.Uncommon, blademaster.RarityDef.Rarity);
            Assert.Equal("Uncommon", blademaster.RarityDef.Name);
            Assert.Equal(3, data.GetCombatTrainingCardDefinition(1).ForceAwarenessDef.Id);
            Assert.Same(data.GetForceAwarenessCollectionDefinition(1), blademaster.CollectionDef);
            // Card 2 has no combat training entry, so its link is null.
            Assert.Null(data.GetForceAwarenessCardDefinition(2).CombatTrainingDef);
            Assert.Equal(new[] { 3, 2, 2, 1, 1 }, new[] { data.NumUniqueCommonCards, data.NumUniqueUncommonCards, data.NumUniqueRareCards,
                data.NumUniqueSuperiorCards, data.NumUniqueUltimateCards });
            Assert.Equal(new[] { 1, 2, 7, 29 }, data.GetCardIDListFromCategoryID(1).OrderBy(id => id));
            Assert.Equal(new Color(0.8784314f, 0.627451f, 0.1254902f, 1f), data.GetRarityDefinition(5).Color);
            Assert.Equal("Heroes", data.GetForceAwarenessCategoryDefinition(1).Name);
        }

        [Fact]
        public void CardDefinitionsSurviveAJsonRoundTripAndHolocronRequestsNameTheAllowedCollections()
        {
            var converter = StaticDataJsonConverter.Instance;

            var text = converter.ForceAwarenessCardDefsToJson().ToString();
            var parsed = converter.JsonToForceAwarenessCardDefs(JSON.Parse(text));
            // Rare 2 and Common 1 give three holocron entries, one per count, in dictionary order,
            // with rarity ids 3, 3 and 1.
            var request = JSON.Parse(converter.HolocronRaritiesToJson(new Dictionary<Rarity, int> { { Rarity.Rare, 2 }, { Rarity.Common, 1 } }).ToString());

            // The round trip keeps exactly the same set of card ids as the provider.
            Assert.Equal(StaticDataProvider.Instance.ForceAwarenessCardDefinitions.Keys.OrderBy(id => id), parsed.Keys.OrderBy(id => id));
            Assert.Equal(3, parsed[5].RarityId);
            Assert.Equal("Wise Teacher", parsed[1].Name);
            Assert.Equal(1, parsed[3].CombatTrainingId);
            Assert.Null(parsed[4].CombatTrainingId);
            Assert.Equal(3, request["Holocrons"].Count);
            Assert.Equal(new[] { "3", "3", "1" }, request["Holocrons"].Children.Select(h => (string)h["Rarity"]));
            // The third entry, the Common one, lists 2 as its second allowed collection.
            Assert.Equal("2", (string)request["Holocrons"][2]["Collections"][1]);
        }

        /// <summary>
        /// With every field, the card is read in full. Without ImagePath it is read but marked
        /// partial, and its CategoryId stays 0. Without Collection nothing is returned.
        /// </summary>
        [Theory]
        [InlineData("{\"ID\":\"9\",\"Collection\":\"1\",\"Rarity\":\"2\",\"CategoryId\":\"3\",\"ThumbnailPath\":\"T\",\"ImagePath\":\"I\"}", true, false)]
        [InlineData("{\"ID\":\"9\",\"Collection\":\"1\",\"Rarity\":\"2\",\"CategoryId\":\"3\",\"ThumbnailPath\":\"T\"}", true, true)]
        [InlineData("{\"ID\":\"9\",\"Rarity\":\"2\",\"CategoryId\":\"3\",\"ThumbnailPath\":\"T\",\"ImagePath\":\"I\"}", false, false)]
        public void ServerCardNeedsIdCollectionAndRarityAndIsPartialWithoutItsArt(string json, bool read, bool partial)
        {
            var card = ForceAwarenessCardDefinition.DeserializeJSON(json);

            Assert.Equal(read, card != null);
            if (read)
            {
                Assert.Equal(partial, card.ParitalDeserialization);
                Assert.Equal(partial ? 0 : 3, card.CategoryId);
            }
        }

        [Fact]
        public void JsonArraysAppendOutOfRangeWritesAndReadOutOfRangeAsEmpty()
        {
            var cards = new JSONArray();

            // Writes beyond the end append: index 7 becomes element 0, -1 appends "3" as element
            // 1, and index 9 becomes element 2. Index 1 then overwrites "3" with "12", leaving
            // "19", "12" and "5".
            cards[7] = "19";
            cards[-1] = "3";
            cards[9] = "5";
            cards[1] = "12";

            // Removing index 0 returns "19". Removing index 4 from the two elements left returns
            // null.
            Assert.Equal("19", (string)cards.Remove(0));
            Assert.Null(cards.Remove(4));
            Assert.Equal("[ \"12\", \"5\" ]", cards.ToString());
            // Reading past the end yields a node with no children instead of failing.
            Assert.Equal(0, cards[5].Count);
        }

        [Theory]
        [InlineData("English", "RARITY_NAME_3", "Rare", "Rare")]
        [InlineData("English", "NO_SUCH_TERM", "NO_SUCH_TERM", "")]
        [InlineData("French", "RARITY_NAME_3", "RARITY_NAME_3", "")]
        public void LocalizedTextFallsBackToTheKeyOnlyThroughTheUtility(string language, string key, string fromUtility, string onLabel)
        {
            // The language is global, so every row sets it first.
            LocalizationManager.CurrentLanguage = language;
            var label = Make<Text>();
            var setter = Add<I2SetLocalizedTextBehaviour>(label.gameObject);

            setter.SetKey(key);

            Assert.Equal(fromUtility, LocalizationUtility.GetLocalizedString(key));
            // The label's text may be null, hence the empty-string default. Only the utility falls
            // back to the key; the label stays empty when the term or language has no translation.
            Assert.Equal(onLabel, label.text ?? string.Empty);
        }
    }
}
