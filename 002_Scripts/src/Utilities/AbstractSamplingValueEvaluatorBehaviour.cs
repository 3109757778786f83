/*
 * Abstract MonoBehaviour base that ties ISamplingValueEvaluator to a component and leaves all
 * three members for subclasses to implement.
 */
using UnityEngine;

namespace Utilities
{
    public abstract class AbstractSamplingValueEvaluatorBehaviour 
        : MonoBehaviour, ISamplingValueEvaluator
    {
        public abstract void Activate();

        public abstract float GetSamplingValue();

        public abstract void Initialize();
    }
}
