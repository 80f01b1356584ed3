#region

using GoogleMobileAds.Common;

#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Represents a location on the screen where the banner view is placed after ad loading.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// An unset AdPosition field defaults to Top, the first member.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    };
}
