/*
 * Links the BLEInterface swing sensor to the game through static state and events. StartService
 * subscribes to the ready-status and swing callbacks. A swing with a newer timestamp starts a
 * value read, and BleValuesReadHandler maps the returned values onto a SkyProClubData. Every event
 * is queued on UnityMainThreadDispatcher, so its handlers run on Unity's main thread rather than
 * on the thread that raised the callback. IsReady, IsRunning and IsReadInProgress track the
 * connection and the read cycle, and StopService resets all three.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SkyProBLEManager
{
    /// <summary>
    /// Identifiers compared with the upper-cased guid of each read value. ClubheadSpeed,
    /// AttackAngleImpact and DynamicLoftImpact feed SkyProClubData; the other ones the switch
    /// matches are only logged.
    /// </summary>
    private const string ClubheadSpeed = "79DF503E-4D36-4B26-A70B-6CDF51B50816";
    private const string HandSpeed = "218F9D45-0750-4FD4-84AD-1E0AB728F374";
    private const string SwingTempo = "E6FCE1AE-6EF3-40E6-B397-0FB654A8E7ED";
    private const string TimeToImpact = "88942203-949E-41EA-BE8B-483B1BF2FFE4";
    private const string ShaftLeanAddress = "9D3A3EE1-5846-4F23-B659-BD641D9D23B0";
    private const string ShaftLeanImpact = "8D65C1B0-9FD1-4937-A606-F7B890293A75";
    private const string ShaftAngleAddress = "BB220E48-5CFE-476D-878E-E0B002ED69F2";
    private const string ShaftAngleImpact = "229C6F32-E897-479A-8DF4-52EF9B9F0AE9";
    private const string BackwingLength = "34A2D576-AD54-4AFC-9D19-2D1B7592E6CB";
    private const string FaceAngleTop = "39E223AF-F327-4BB8-91EB-A6C310F7ABA0";
    private const string ShaftDirectionTop = "F29EB446-712B-4299-9A26-479FF44DB948";
    private const string FaceAngleHalfBack = "C8647978-EEC5-4947-AE43-5B6E1BFBFEC0";
    private const string FaceAngleHalfDown = "B2697CA0-8F8A-4320-A19E-03922E437B74";
    private const string InsidePlaneAngleHalfBack = "5C3D96B2-30EE-4E71-B044-42465E7D63CD";
    private const string InsidePlaneAngleHalfDown = "DD7D76CC-EE59-413E-8A92-54E2AA21D206";
    private const string FaceAngleImpact = "019FEAD5-C5C7-45D6-BB1B-B6E009C3ADC3";
    private const string AttackAngleImpact = "609A13A2-86BC-4F0D-8ED2-A152C2B73ACB";
    private const string PathDirectionImpact = "E1D428D1-7BE4-4B8E-8733-A996C184B2D2";
    private const string DynamicLoftImpact = "725E1740-FC83-11E7-8450-FEA9AA178066";
    private const string GlobalIdMS = "23E8619C-4FCC-48D1-AB0C-BE108F234751";
    private const string GlobalIdLS = "C4476C7F-0110-4F15-B302-972BBB027AB2";

    /// <summary>
    /// Timestamp of the last swing that started a read; a swing whose time isn't greater is
    /// ignored. It is reset to 0 when the device reports not ready.
    /// </summary>
    private static long _lastSwingTime;

    public static event Action<bool> OnStatusChanged;
    public static event Action OnSwingStarted;
    public static event Action<SkyProClubData> OnSkyProDataReady;

    /// <summary>
    /// True from swing detection until the read finishes, the swing turns out stale, the device
    /// goes not ready, or the service stops.
    /// </summary>
    public static bool IsReadInProgress { get; private set; } = false;
    public static bool IsReady { get; private set; }
    public static bool IsRunning { get; private set; }

    /*Start service*/
    public static void StartService()
    {
        try
        {
            // If Init throws, the catch only logs, and neither the subscriptions nor IsRunning are
            // set.
            BLEInterface.Init();
            BLEInterface.OnReadyStatus += OnReadyStatusChanged;
            BLEInterface.OnSwingDetected += OnSwingDetected;
            IsRunning = true;
            AppLog.Log("SkyPro Service Started");
        }
        catch (Exception e)
        {
            AppLog.LogError("SkyPro service was not inited!");
        }
    }
    /*Stop service*/
    public static void StopService()
    {
        try
        {
            // Deinit runs before unsubscribing. All three flags are cleared, and a false status
            // goes to any subscribers even if the device was already not ready.
            BLEInterface.Deinit();
            BLEInterface.OnReadyStatus -= OnReadyStatusChanged;
            BLEInterface.OnSwingDetected -= OnSwingDetected;

            IsRunning = false;
            IsReady = false;
            IsReadInProgress = false;
            if (OnStatusChanged != null)
                UnityMainThreadDispatcher.Instance().Enqueue(() => OnStatusChanged(false));

            AppLog.Log("SkyPro Service Stopped");
        }
        catch (Exception e)
        {
            AppLog.LogError("SkyPro service was not stopped!");
        }
    }

    private static void OnSwingDetected(long time)
    {
        AppLog.Log("SkyPro Swing detected. Time: " + time);

        // The flag is set and OnSwingStarted is sent before the timestamp check, so a stale swing
        // still raises the event and then clears the flag below.
        IsReadInProgress = true;
        /*Send event - swing started*/
        if (OnSwingStarted != null)
            UnityMainThreadDispatcher.Instance().Enqueue(OnSwingStarted);

        // Only a strictly newer time starts a read: with a last time of 500, a swing at 500 or 400
        // is dropped.
        if (time > _lastSwingTime)
        {
            _lastSwingTime = time;

            AppLog.Log("SkyPro Read Values:");
            BLEInterface.ReadValues(BleValuesReadHandler);
        }
        else
        {
            IsReadInProgress = false;
        }
    }

    private static void OnReadyStatusChanged(bool res, string error)
    {
        AppLog.Log("SkyPro Ready status: " + res + ", error = " + error);

        // The event fires only on a real change, so repeated true reports reach subscribers once.
        bool isStatusChanged = (res != IsReady);
        IsReady = res;

        /*Send event status changed*/
        if (isStatusChanged && OnStatusChanged != null)
            UnityMainThreadDispatcher.Instance().Enqueue(() => OnStatusChanged(res));

        if (!res)
        {
            // After this reset, any later swing with a positive time passes the newer-time check.
            _lastSwingTime = 0;
            IsReadInProgress = false;
        }
    }

    /// <summary>
    /// Builds two log lines, one raw and one readable, and fills a SkyProClubData from the values
    /// it recognises. Fields with no matching value keep whatever a new SkyProClubData holds.
    /// </summary>
    private static void BleValuesReadHandler(List<BLEValue> values)
    {
        StringBuilder values_str = new StringBuilder("SKYPRO VALUES: [");
        StringBuilder raw_values_str = new StringBuilder("RAW SKYPRO VALUES: [");
        SkyProClubData skyProData = new SkyProClubData();
           
        for (int i = 0; i < values.Count; i++)
        {
            raw_values_str.AppendFormat("{0} : {1}", values[i].guid, values[i].val);

            
            // Upper-casing lets lower-case guids match the constants. A guid with no case adds
            // nothing to the readable log, but it still gets a separator.
            switch (values[i].guid.ToUpper())
            {
                case ClubheadSpeed:
                    // ClubSpeed is the received value multiplied by 2.2369; the log line shows the
                    // value as received.
                    skyProData.ClubSpeed = values[i].val * 2.2369f;
                    values_str.Append(@"ClubheadSpeed = " + values[i].val.ToString("F2"));
                    break;
                case HandSpeed:
                    values_str.Append(@"HandSpeed = " + values[i].val.ToString("F2"));
                    break;
                case SwingTempo:
                    values_str.Append(@"SwingTempo = " + values[i].val.ToString("F2"));
                    break;
                case TimeToImpact:
                    values_str.Append(@"TimeToImpact = " + values[i].val.ToString("F2"));
                    break;
                case ShaftLeanAddress:
                    values_str.Append(@"ShaftLeanAddress = " + values[i].val.ToString("F2"));
                    break;
                case ShaftLeanImpact:
                    values_str.Append(@"ShaftLeanImpact = " + values[i].val.ToString("F2"));
                    break;
                case ShaftAngleAddress:
                    values_str.Append(@"ShaftAngleAddress = " + values[i].val.ToString("F2"));
                    break;
                case ShaftAngleImpact:
                    values_str.Append(@"ShaftAngleImpact = " + values[i].val.ToString("F2"));
                    break;
                case BackwingLength:
                    values_str.Append(@"BackwingLength = " + values[i].val.ToString("F2"));
                    break;
                case FaceAngleTop:
                    values_str.Append(@"FaceAngleTop = " + values[i].val.ToString("F2"));
                    break;
                case ShaftDirectionTop:
                    values_str.Append(@"ShaftDirectionTop = " + values[i].val.ToString("F2"));
                    break;
                case FaceAngleHalfBack:
                    values_str.Append(@"FaceAngleHalfBack = " + values[i].val.ToString("F2"));
                    break;
                case FaceAngleHalfDown:
                    values_str.Append(@"FaceAngleHalfDown = " + values[i].val.ToString("F2"));
                    break;
                case InsidePlaneAngleHalfBack:
                    values_str.Append(@"InsidePlaneAngleHalfBack = " + values[i].val.ToString("F2"));
                    break;
                case InsidePlaneAngleHalfDown:
                    values_str.Append(@"InsidePlaneAngleHalfDown = " + values[i].val.ToString("F2"));
                    break;
                case FaceAngleImpact:
                    values_str.Append(@"FaceAngleImpact = " + values[i].val.ToString("F2"));
                    break;
                case AttackAngleImpact:
                    // Rad2Deg turns radians into degrees, so 0.1 becomes about 5.73, while the log
                    // keeps the received radians.
                    skyProData.AngleOfAttack = values[i].val * Mathf.Rad2Deg;
                    values_str.Append(@"AngleOfAttack = " + values[i].val.ToString("F2"));
                    break;
                case PathDirectionImpact:
                    values_str.Append(@"PathDirectionImpact = " + values[i].val.ToString("F2"));
                    break;
                case DynamicLoftImpact:
                    skyProData.DynamicLoft = values[i].val * Mathf.Rad2Deg;
                    values_str.Append(@"DynamicLoftImpact = " + values[i].val.ToString("F2"));
                    break;
            }

            // Separators go between entries only, not after the last one.
            if (i != values.Count - 1)
            {
                values_str.Append(@", ");
                raw_values_str.Append(@", ");
            }
        }

        values_str.Append(@"]");
        raw_values_str.Append(@"]");
        AppLog.Log(raw_values_str.ToString());
        AppLog.Log(values_str.ToString());

        // Cleared before the result event is queued, so its handlers already see no read in
        // progress.
        IsReadInProgress = false;

        if (OnSkyProDataReady != null)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() => OnSkyProDataReady(skyProData));
        }
    }
}
