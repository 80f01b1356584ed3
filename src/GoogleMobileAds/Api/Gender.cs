#region


#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Represents the gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// An unset Gender field defaults to Unknown, the first member.
        /// </summary>
        Unknown,
        Male,
        Female
    };
}
