// Stand-in for the ad service (helper.UnionAds and the ByteDance.Union listener types). No ad can
// be shown here: a reward ad rewards nobody unless a test's own call has set it to.
using System;

namespace helper
{
    public sealed class UnionAds
    {
        public static readonly UnionAds Instance = new UnionAds();
        bool rewardInTests;

        /// <summary>For tests only: makes the next reward ads run their show and reward callbacks.</summary>
        public void SetRewardForTests(bool reward) => rewardInTests = reward;

        public void ShowExpressRewardAd(Action onShow, Action onReward)
        {
            if (!rewardInTests) return;
            onShow?.Invoke();
            onReward?.Invoke();
        }
    }
}

namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
    }

    /// <summary>Carries the listener to the Java side, which would call it back.</summary>
    public sealed class DislikeInteractionCallback
    {
        public readonly IDislikeInteractionListener listener;
        public DislikeInteractionCallback(IDislikeInteractionListener listener) { this.listener = listener; }
        public override string ToString() => "DislikeInteractionCallback";
    }
}
