/*
 * Holds one required GameObject reference set in the Inspector.
 */
using Attributes;
using UnityEngine;

namespace Utilities
{
    public class ReferenceGameObjectBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private GameObject _gameObject;
    }
}
