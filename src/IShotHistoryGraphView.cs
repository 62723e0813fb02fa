/// <summary>
/// The shot history graph as the table reports selections to it.
/// </summary>
public interface IShotHistoryGraphView
{
    void OnShotSelected(bool isSelected, ShotHistoryRowView rowView);
}
