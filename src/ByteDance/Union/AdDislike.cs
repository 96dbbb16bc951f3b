/*
 * Wraps an Android Java ad object so Unity code can open its dislike dialog and register a dislike
 * listener, passing each call through by Java method name.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class AdDislike
    {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        public void ShowDislikeDialog()
        {
            this.ad.Call("showDislikeDialog");
        }

        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            var callback = new DislikeInteractionCallback(listener);
            this.ad.Call("setDislikeInteractionCallback", callback);
        }
    }
}
