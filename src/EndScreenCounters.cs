/*
 * Keeps run-wide statistics in static fields: the collectible count, and a stopwatch clear time
 * split into milliseconds, seconds and minutes.
 */
using System.Diagnostics;

public static class EndScreenCounters
{
    static int collectedAmount=0;

    static float timer;

    static int[] clearTime = new int[3];

    static Stopwatch stopwatch = new Stopwatch();

    public static int Collectibles
    {
        get { return collectedAmount; }
    }

    public static int[] ClearTime
    {
        get { return clearTime; }
    }

    public static float Timer
    {
        get { return timer; }
    }

    public static void StartTimer()
    {
        timer = 0;
        stopwatch.Restart();
    }

    public static void StopTimer()
    {
        stopwatch.Stop();
        timer = stopwatch.ElapsedMilliseconds;

        // For 125300 ms: ms is 300, seconds are 125.3 % 60 = 5.3, stored as 5, and minutes are
        // 2.088, stored as 2. Minutes wrap at 60.
        var ms = timer % 1000;
        var secRest = timer / 1000f;
        var sec = secRest % 60f;
        var minRest = secRest / 60f;
        var min = minRest % 60f;

        clearTime[0] = (int)ms;
        clearTime[1] = (int)sec;
        clearTime[2] = (int)min;
    }

    public static void AddCollectible()
    {
        collectedAmount++;
    }
    
    public static void ResetCounters()
    {
        collectedAmount = 0;
        timer = 0;
        // A new array replaces the old one, so references taken earlier from ClearTime keep the
        // old values.
        clearTime = new int[3];
        
    }


   
}
