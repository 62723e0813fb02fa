/// <summary>
/// Has only an empty public constructor and no other members or state.
/// </summary>
public class RegexUtilities
{
	public RegexUtilities()
	{
	}
}
