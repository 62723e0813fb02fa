/*
 * Checks email address syntax against one case-insensitive regular expression, built once when the
 * class is first used.
 */
using System.Text.RegularExpressions;

public static class Validator
{
	private static Regex ValidEmailRegex = CreateValidEmailRegex();

	private static Regex CreateValidEmailRegex()
	{
		var patternStrict = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|"
			+ @"([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)"
			+ @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";

		return new Regex(patternStrict, RegexOptions.IgnoreCase);
	}

	internal static bool EmailIsValid(string emailAddress)
	{
		// A null address throws rather than returning false.
		return ValidEmailRegex.IsMatch(emailAddress);
	}
}
