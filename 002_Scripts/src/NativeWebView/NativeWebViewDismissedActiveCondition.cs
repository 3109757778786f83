using System;
using ConditionsV2;

namespace NativeWebView {
    /// <summary>
    /// When user interacts with the native webview, an event will be raised and this condition will be triggered.
    /// </summary>
    public class NativeWebViewDismissedActiveCondition : AbstractActiveCondition
    {
        private INativeWebViewBridge _nativeWebView;

        /// <summary>
        /// Constructor, which takes a native webview object.
        /// </summary>
        /// <param name="nativeWebView">Native web view object</param>
        /// <param name="resolutionCode">Resolution Code, see `AbstractActiveCondition`</param>
        public NativeWebViewDismissedActiveCondition(INativeWebViewBridge nativeWebView, int resolutionCode = 0) : base(resolutionCode)
        {
            _nativeWebView = nativeWebView;

            // The subscription is to the static event, not to the passed bridge, so any bridge's
            // dismissal evaluates this condition.
            NativeWebViewBridgeBehaviour.Dismissed += NativeWebView_Dismissed;
        }

        private void NativeWebView_Dismissed(object sender, EventArgs e)
        {
            Evaluate();
        }

        /// <summary>
        /// required override for event unsubscription
        /// </summary>
        protected override void CleanupConditions()
        {
            NativeWebViewBridgeBehaviour.Dismissed -= NativeWebView_Dismissed;
        }
    }
}
