/*
 * Empty subclass of AbstractModuleBehaviour that adds no members of its own.
 */
using UnityEngine;
using ModulePresentationV2;
using Assets.Scripts.UI;

namespace Tutorials {
    public class HowToWearModuleBehaviour : AbstractModuleBehaviour
    {
    }
}
