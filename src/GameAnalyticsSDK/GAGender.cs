/*
 * Player gender values for analytics, with Undefined as zero.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined = 0,
        male,
        female
    }
}
