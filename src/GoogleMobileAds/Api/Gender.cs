namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Constants for UserGender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Default value that indicates an unknown user gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// User's gender is male.
        /// </summary>
        Male,

        /// <summary>
        /// User's gender is female.
        /// </summary>
        Female
    }
}
