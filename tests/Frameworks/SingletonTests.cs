/*
 * Checks that a singleton's Instance tracks the scene object until that object is destroyed, and
 * that a lazy singleton creates its own object on first access.
 */
using Behaviours;
using UnityEngine;
using Xunit;

namespace Tests.Frameworks
{
    public class SingletonTests : EngineTest
    {
        [Fact]
        public void ASingletonIsTheSceneObjectUntilItIsDestroyedAndALazyOneIsCreatedOnFirstUse()
        {
            // Uses == rather than Assert.Null because Unity's overloaded equality reports
            // destroyed objects as null.
            Assert.True(SingletonBehaviour<SytavanProductionStateProvider>.Instance == null);
            var provider = Make<SytavanProductionStateProvider>();
            Assert.Same(provider, SingletonBehaviour<SytavanProductionStateProvider>.Instance);
            Object.Destroy(provider.gameObject);
            // Unity destroys objects at the end of a frame, so a frame must run before Instance
            // reads null.
            EngineHost.RunFrame();
            Assert.True(SingletonBehaviour<SytavanProductionStateProvider>.Instance == null);

            var back = LazySingletonBehaviour<BackButtonPressedBehaviour>.Instance;
            // The lazily created object is named with the full type name, namespace included.
            Assert.Equal("Behaviours.BackButtonPressedBehaviour", back.name);
            Assert.Same(back, Object.FindObjectOfType<BackButtonPressedBehaviour>());
            Assert.Same(back, LazySingletonBehaviour<BackButtonPressedBehaviour>.Instance);
        }
    }
}
