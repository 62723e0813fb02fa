// Stands in for the club sensor's Bluetooth plugin: a plain sensor. Init opens the link, and the sensor reports itself
// ready once connected; Deinit closes it. The host swings the club with the values the sensor measures (speed in m/s,
// angles in radians, keyed by characteristic GUID); the sensor reports the swing with its time, and ReadValues reads
// that swing's values back. As with the plugin, every callback arrives on a thread of its own.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

public class BLEValue
{
    public string guid;
    public float val;
}

public static class BLEInterface
{
    private const int ConnectMilliseconds = 100;

    public static event Action<bool, string> OnReadyStatus;
    public static event Action<long> OnSwingDetected;

    private static readonly ManualResetEventSlim s_ReadGate = new ManualResetEventSlim(true);
    private static int s_Link;
    private static volatile bool s_Ready;
    private static List<BLEValue> s_Swing = new List<BLEValue>();

    /// <summary>For the host: while set, reads wait (a swing's values still on their way).</summary>
    public static bool HoldReads
    {
        get => !s_ReadGate.IsSet;
        set { if (value) s_ReadGate.Reset(); else s_ReadGate.Set(); }
    }

    public static void Init()
    {
        int link = Interlocked.Increment(ref s_Link);
        Task.Run(() =>
        {
            Thread.Sleep(ConnectMilliseconds);
            if (link != Volatile.Read(ref s_Link)) return;
            s_Ready = true;
            OnReadyStatus?.Invoke(true, "");
        });
    }

    public static void Deinit()
    {
        Interlocked.Increment(ref s_Link);
        s_Ready = false;
    }

    /// <summary>For the host: a swing of the club; a sensor that is not connected notices nothing.</summary>
    public static void Swing(params BLEValue[] values)
    {
        if (!s_Ready) return;
        Volatile.Write(ref s_Swing, values.ToList());
        long time = Stopwatch.GetTimestamp();
        Task.Run(() => OnSwingDetected?.Invoke(time));
    }

    public static void ReadValues(Action<List<BLEValue>> callback)
    {
        var values = Volatile.Read(ref s_Swing);
        Task.Run(() =>
        {
            s_ReadGate.Wait();
            callback(values.Select(v => new BLEValue { guid = v.guid, val = v.val }).ToList());
        });
    }

    /// <summary>A sensor not yet initialised, as the host's reset gives.</summary>
    internal static void Reset()
    {
        Deinit();
        OnReadyStatus = null;
        OnSwingDetected = null;
        s_Swing = new List<BLEValue>();
        HoldReads = false;
    }
}
