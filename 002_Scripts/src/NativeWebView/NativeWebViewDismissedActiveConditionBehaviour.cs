using ConditionsV2;

namespace NativeWebView {
    /// <summary>
    /// A wrapper behaviour for the nativewebview dismissed conditions`
    /// </summary>
    public class NativeWebViewDismissedActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [UnityEngine.SerializeField]
        [Attributes.Require]
        private NativeWebViewBridgeBehaviour _nativeWebViewBridge;

        /// <summary>
        /// Override for the abstract method.
        /// </summary>
        /// <returns></returns>
        protected override IActiveCondition GetCondition()
        {
            // The resolution code defaults to 0.
            return new NativeWebViewDismissedActiveCondition(_nativeWebViewBridge);
        }
    }
}
