/*
 * Wires the parts of one holocron cube from a single call. It gives the cube its card definition
 * and card getter, and colours the splat decal from the card's rarity. It sets up the spinner with
 * the band's rotation and acceleration streams and the rotating sound, and gives the opening sound
 * to the puzzle reporter before starting it. The four serialized references must be set
 * beforehand.
 */
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using Scripts.SoundEffects;
using StaticData;

namespace Scripts.ForceAwareness { 
    using Scripts.ForceAwarenessInventory;
    using UnityEngine;
    public class HolocronCubeDependancyInjector : MonoBehaviour
    {
        #region FIELDS

        [SerializeField] HolocronCubeBehaviour _holocronCube;
        [SerializeField] ForceBandControlledHolocronSpinner _holocronSpinner;
        [SerializeField] DecalPerspectiveAlignedMonitorReportedBehaviour _puzzleSolvedReporter;
        [SerializeField] SplatDecal _splatDecal;

        #endregion FIELDS

        #region METHODS

        public void InjectDependencies(BankedAudioSourceBehaviour openingSound, BankedAudioSourceBehaviour rotatingSound,
                                        ForceBandRotationStreamingAdapterBehaviour rotationStreamingAdapter, 
                                        ForceBandAccelerationStreamingAdapterBehaviour accelerationStreamingAdapter, ForceAwarenessCardDefinition cardDef, 
                                        CardInfoModalDialogBehaviour cardDialog, IGetCards cardGetter)
        {
            _holocronCube.SetCardDef(cardDef);
            _holocronCube.CardGetter = cardGetter;
            // The decal colour comes from static data looked up by RarityId, while SetCardDef
            // colours the glow from the definition's own RarityDef.
            RarityDefinition rarity = StaticDataProvider.Instance.GetRarityDefinition(cardDef.RarityId);
            _splatDecal.InitializeDecal(rarity.Color);
            _holocronSpinner.Initialize(rotationStreamingAdapter, accelerationStreamingAdapter, rotatingSound);
            _puzzleSolvedReporter.SetAudio(openingSound);
            // Reporting starts last, once the card, getter, decal, spinner and audio are all in
            // place.
            _puzzleSolvedReporter.StartReporting();
        }
        #endregion METHODS
    }
}
