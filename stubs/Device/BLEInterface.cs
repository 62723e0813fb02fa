// Stands in for the club sensor's Bluetooth plugin: start and stop, ready status, swing detection and value reads.
using System;
using System.Collections.Generic;

public class BLEValue
{
    public string guid;
    public float val;
}

public static class BLEInterface
{
    public static event Action<bool, string> OnReadyStatus;
    public static event Action<long> OnSwingDetected;

    public static void Init() { throw new NotImplementedException("[clubs]"); }
    public static void Deinit() { throw new NotImplementedException("[clubs]"); }
    public static void ReadValues(Action<List<BLEValue>> callback) { throw new NotImplementedException("[clubs]"); }
}
