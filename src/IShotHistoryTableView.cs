/// <summary>
/// The shot history table as its rows report to it.
/// </summary>
public interface IShotHistoryTableView
{
    void OnShotSelected(bool isSelected, ShotHistoryRowView rowView);
    void OnShotDeleted(TFlightData flightData);
}
