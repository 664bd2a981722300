// Stand-in for the ByteDance Union (Pangle) ad SDK: no ad network is reached. Loading a reward
// video answers the listener with an ad; showing it reports show, complete, reward and close, as
// a watched ad does (a test may set a load error, or an ad closed before its end).
namespace ByteDance.Union
{
    public enum AdOrientation { Vertical, Horizontal }

    public sealed class AdSlot
    {
        public string RewardName { get; private set; }
        public int RewardAmount { get; private set; }

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();
            /// <summary>
            /// This setter, like every other one here that only returns this, drops its argument,
            /// unlike the SDK's builder, which carries each setting into the slot.
            /// </summary>
            public Builder SetCodeId(string id) { return this; }
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetExpressViewAcceptedSize(float width, float height) { return this; }
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string id) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public AdSlot Build() { return slot; }
        }
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;
        public static bool closedBeforeEnd;
        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { this.listener = listener; }

        public void ShowRewardVideoAd()
        {
            listener.OnAdShow();
            if (!closedBeforeEnd)
            {
                listener.OnVideoComplete();
                listener.OnRewardVerify(true, slot.RewardAmount, slot.RewardName);
            }
            listener.OnAdClose();
        }

        public void Dispose() { }
    }

    public class ExpressRewardVideoAd : RewardVideoAd
    {
        internal ExpressRewardVideoAd(AdSlot slot) : base(slot) { }
    }

    public sealed class AdNative
    {
        public static string loadError;

        /// <summary>
        /// The listener is answered before this method returns, whereas the SDK answers only after
        /// the ad has been fetched.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            if (loadError != null)
            {
                listener.OnError(-1, loadError);
                return;
            }
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
            listener.OnRewardVideoCached();
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }
    }
}
