/*
 * Turns upgrade levels into swimming values through static lookup tables. Each setter stores a
 * level, and each getter casts it to int and indexes its table, so only levels 0 to 5 are valid.
 * Recovery and endurance are scaled down: recovery level 2 gives 4 / 5000 = 0.0008, and endurance
 * level 0 gives 3.5 / 100 = 0.035.
 */
using UnityEngine;

public class PlayerAbilities
{
    private static float speedLevel;
    private static float recoveryLevel;
    private static float enduranceLevel;

    private static float[] minSpeeds = { 7.5f, 8.5f, 9.5f, 10.5f, 11.5f, 12.5f };
    private static float[] useSpeeds = { 10, 11, 12, 13, 14, 15 };
    private static float[] maxSpeeds = { 11, 12, 13, 14, 15, 16 };
    private static float[] recoveries = { 2, 3, 4, 5, 6, 7 };
    private static float[] endurances = { 3.5f, 3, 2.5f, 2, 1.5f, 1 };

    public static float MinSpeed { get { return minSpeeds[(int)speedLevel]; } }
    public static float MaxSpeed { get { return maxSpeeds[(int)speedLevel]; } }
    /// <summary>
    /// Setting Speed sets the level that MinSpeed and MaxSpeed read too.
    /// </summary>
    public static float Speed { get { return useSpeeds[(int)speedLevel]; } set { speedLevel = value; } }
    public static float Recovery { get { return recoveries[(int)recoveryLevel] / 5000; } set { recoveryLevel = value; } }
    public static float Endurance { get { return endurances[(int)enduranceLevel] / 100; } set { enduranceLevel = value; } }

}
