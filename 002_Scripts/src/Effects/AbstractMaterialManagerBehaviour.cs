/*
 * Gives each component its own copy of a source material. Awake first clones _materialSource into
 * MaterialInstance and then calls the subclass hook InitializeMaterialHolder. SetFloat and color
 * write only to that copy, and they do nothing while MaterialInstance is null.
 */
using UnityEngine;

namespace Effects
{
    public abstract class AbstractMaterialManagerBehaviour : MonoBehaviour
    {
        [SerializeField]
        Material _materialSource;

        protected abstract void InitializeMaterialHolder();

        public Material MaterialInstance
        {
            get;
            set;
        }

        void Awake()
        {
            // The clone is made first so that MaterialInstance is already set when the subclass
            // hook runs.
            InitializeMaterialInstance();
            InitializeMaterialHolder();
        }

        public void SetFloat(int id, float value)
        {
            if (MaterialInstance != null)
            {
                MaterialInstance.SetFloat(id, value);
            }
        }

        /// <summary>
        /// Virtual so subclasses can supply the instance another way. Instantiate copies the
        /// material, so edits do not reach the shared asset.
        /// </summary>
        protected virtual void InitializeMaterialInstance()
        {
            MaterialInstance = Instantiate(_materialSource);
        }

        public void color(Color color)
        {
            if (MaterialInstance != null)
            {
                MaterialInstance.color = color;
            }
        } 
    }
}
