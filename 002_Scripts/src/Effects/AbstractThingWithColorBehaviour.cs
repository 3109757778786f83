/*
 * Abstract base for components whose color and alpha can be set through one common reference.
 */
using UnityEngine;

namespace Effects
{
    public abstract class AbstractThingWithColorBehaviour : MonoBehaviour
    {
        public abstract void SetColor(Color color);

        public abstract void SetAlpha(float alpha);
    }
}
