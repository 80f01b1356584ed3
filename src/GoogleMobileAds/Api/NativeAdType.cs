#region


#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Represents the type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only member, so it is also the default.
        /// </summary>
        CustomTemplate
    };
}
