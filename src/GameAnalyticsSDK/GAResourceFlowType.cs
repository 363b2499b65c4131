/*
 * Direction of a resource flow: Source for resources gained, Sink for resources spent.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }
}
