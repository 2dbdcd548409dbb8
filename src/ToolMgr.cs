using System;

public class ToolMgr
{
    static Random random = new Random();

    /// <summary>
    /// An int from min to max, max excluded.
    /// </summary>
    public static int Range(int min, int max)
    {
        return random.Next(min, max);
    }
}
