using System;
using UnityEngine;

public class BatchShotData
{
    public string ClubID;
    public float ClubLoft;
    public float Speed;
    public float LaunchAngle;
    public float LaunchDirection;
    public float BackSpin;
    public float SideSpin;
    public float TotalSpin;
    public float SpinAxis;

    public BatchShotData() {}

    /// <summary>
    /// Expects at least six fields: club, speed, launch angle, launch direction and then the spin
    /// pair. Returns null on any field that fails.
    /// </summary>
    public static BatchShotData CreateShot(string data, bool useTotalSpin)
    {
        BatchShotData batchShot = new BatchShotData();

        // Split on spaces
        string[] shotData = data.Split(new char[]{' '});
        // Repeated spaces leave empty fields, which then fail to parse and return null.
        if (shotData.Length < 6)
        {
            // Maybe comma seperated
            shotData = data.Split(new char[]{','});
            if (shotData.Length < 6)
                return null;
        }

        // Check ClubID
        string club = shotData[0].ToUpper();
        if (club == "DR")   // Can't figure out why we send DR but
            club = "D";     // G-Flight uses D for Dirver, change it

        if (Club.GetClubNameFromID(club) == null)
            return null;

        batchShot.ClubID = club;
        batchShot.ClubLoft = Club.GetClubLoftFromID(club);
        // A negative loft from the club table means the club has no usable loft.
        if (batchShot.ClubLoft < 0)
            return null;

        // Check Speed
        if (!float.TryParse(shotData[1], out batchShot.Speed))
            return null;

        // Check LaunchAngle
        if (!float.TryParse(shotData[2], out batchShot.LaunchAngle))
            return null;

        // Check LaunchDirection
        if (!float.TryParse(shotData[3], out batchShot.LaunchDirection))
            return null;

        if (useTotalSpin)
        {
            // Check TotalSpin
            if (!float.TryParse(shotData[4], out batchShot.TotalSpin))
                return null;

            // Check SpinAxis
            if (!float.TryParse(shotData[5], out batchShot.SpinAxis))
                return null;

            // Convert Total Spin to Back and Side Spin
            TotalSpinToBackSpin(batchShot.TotalSpin,
                                batchShot.SpinAxis,
                                out batchShot.BackSpin,
                                out batchShot.SideSpin);
        }
        else
        {
            // Check BackSpin
            if (!float.TryParse(shotData[4], out batchShot.BackSpin))
                return null;

            // Backspin entered as a negative number is stored as its size, so this path keeps it
            // positive, as the total spin path gives it.
            if (batchShot.BackSpin < 0)
                batchShot.BackSpin *= -1;

            // Check SideSpin
            if (!float.TryParse(shotData[5], out batchShot.SideSpin))
                return null;

            // Convert Back and Side Spin to Total Spin 
            BackSpinToTotalSpin(batchShot.BackSpin,
                                batchShot.SideSpin,
                                out batchShot.TotalSpin,
                                out batchShot.SpinAxis);
        }

        return batchShot;
    }

    /// <summary>
    /// For example, a total of 3000 at an axis of 10 degrees gives a backspin of about 2954 and a
    /// sidespin of about 521.
    /// </summary>
    public static void TotalSpinToBackSpin(float totalSpin, float spinAxis, out float backSpin, out float sideSpin)
    {
        backSpin = Mathf.Cos(spinAxis * Mathf.Deg2Rad) * totalSpin;
        sideSpin = Mathf.Sin(spinAxis * Mathf.Deg2Rad) * totalSpin;
    }

     public static void BackSpinToTotalSpin(float backSpin, float sideSpin, out float totalSpin, out float spinAxis)
    {
        // The inverse of TotalSpinToBackSpin: for example, a backspin of 3000 with a sidespin of
        // 500 gives an axis of about 9.5 and a total of about 3041.
        spinAxis  = Mathf.Atan2(sideSpin, backSpin) * Mathf.Rad2Deg;
        // The total is a magnitude, so it is never negative.
        totalSpin = Mathf.Sqrt(backSpin * backSpin + sideSpin * sideSpin);
    }
}
