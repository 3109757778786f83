/*
 * Holds a boolean flag that any script can read or change; Awake resets it to the serialized
 * default.
 */
using UnityEngine;

namespace Utilities
{
    public class BoolBehaviour : MonoBehaviour
    {
        [SerializeField]
        bool _defaultValue;

        public bool Bool
        {
            get; 
            set;
        }

        void Awake()
        {
            Bool = _defaultValue;
        }
    }
}
