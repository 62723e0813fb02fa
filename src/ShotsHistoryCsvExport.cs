using System;
using System.Collections.Generic;

/// <summary>
/// Writes the shot history table as a CSV file.
/// </summary>
public class ShotsHistoryCsvExport
{
    public void Export(string activityType, string date, string playerName, string notes, List<SessionDataSort> sessionDataSort)
    {
        throw new NotImplementedException("[history]");
    }
}
