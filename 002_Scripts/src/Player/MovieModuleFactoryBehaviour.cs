/*
 * When this factory shows a MovieModuleBehaviour instance, it logs the serialized _movieName and
 * sets it as that instance's video file name.
 */
using ModulePresentationV2;

using UnityEngine;

namespace Player {
    public class MovieModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<MovieModuleBehaviour> {

        [SerializeField]
        string _movieName = string.Empty;

        protected override void OnShow (MovieModuleBehaviour viewInstance) {
            Debug.Log("MovieModuleFactoryBehaviour + Injecting movie: " + _movieName);
            viewInstance.SetVideoFileName(_movieName);
        }
    }
}
