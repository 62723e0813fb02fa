/// <summary>
/// The swing lengths of the wedge matrix, stored as ints with each shot.
/// </summary>
public enum SwingTypes
{
    OneQuarter = 0,
    Half,
    ThreeQuarters,
    Full = 3
}
