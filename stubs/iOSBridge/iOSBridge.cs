// Stand-in for the game's native iOS share bridge (iOSBridge): prints the share sheet it would open.
using System;

public static class iOSBridge
{
    public static void AddSharing(string message, string url)
    {
        Console.WriteLine("[iOS] share sheet: \"" + message + "\" " + url);
    }
}
