/*
 * Singleton exposing a settable ConnectionRequired flag, false by default, with no logic of its
 * own.
 */
using UnityEngine;
using AppFlow;

namespace AppFlow
{
    public class RequiredConnectionStateProviderBehaviour : SingletonBehaviour<RequiredConnectionStateProviderBehaviour>, IRequiredConnectionStateProvider
    {
        public bool ConnectionRequired { get; set; }
    }
}
