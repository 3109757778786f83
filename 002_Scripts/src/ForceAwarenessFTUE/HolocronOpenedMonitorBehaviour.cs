/*
 * Mirrors holocron cube openings onto a named blackboard bool. Any opening cube sets the value to
 * true, and ResetOpenedHolocronBool sets it back to false. Because the cube event is static, this
 * one subscription hears every cube.
 */
using Scripts.ForceAwarenessInventory;
using UnityEngine;

/// <summary>
/// This script is meant to check a holocron is opened
/// </summary>

namespace ForceAwarenessFTUE
{
    public class HolocronOpenedMonitorBehaviour : ModulePresentationV2.AbstractMonitorBehaviour
    {
        [Attributes.Require][SerializeField] NodeCanvas.Framework.Blackboard _blackboard;
        [Attributes.Require][SerializeField] string _blackBoardValueName;

        void Start()
        {
            HolocronCubeBehaviour.HolocronCubeOpened += HolocronCubeBehaviour_HolocronCubeOpened;
        }

        /// <summary>
        /// Without this removal, the static event would keep calling into this destroyed behaviour.
        /// </summary>
        void OnDestroy()
        {
            HolocronCubeBehaviour.HolocronCubeOpened -= HolocronCubeBehaviour_HolocronCubeOpened;
        }

        public void ResetOpenedHolocronBool()
        {
            _blackboard.SetValue(_blackBoardValueName, false);
        }

        void HolocronCubeBehaviour_HolocronCubeOpened(object sender, HolocronCubeOpenEventArgs e)
        {
            _blackboard.SetValue(_blackBoardValueName, true);
        }
    }
}
