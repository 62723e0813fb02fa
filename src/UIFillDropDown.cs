/*
 * Fills the attached Dropdown at startup with one option per line of the List text, first clearing
 * existing options when ClearOnPush is set.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class UIFillDropDown : MonoBehaviour
{
	[TextArea]
	public string List;

	Dropdown _dd;
	public bool ClearOnPush = true;

	Dropdown dd
	{
		get
		{
			if (_dd == null)
			{
				_dd = gameObject.GetComponent<Dropdown>();
			}

			return _dd;
		}
	}

	void Start()
	{
		if (ClearOnPush) dd.ClearOptions();

		List<string> options = new List<string>();
		using (StreamReader reader = new StreamReader(GenerateStreamFromString(List)))
		{
			string line;
			// An empty List gives no lines and so adds no options.
			while ((line = reader.ReadLine()) != null)
			{
				options.Add(line);
			}
		}

		dd.AddOptions(options);
	}

	/// <summary>
	/// Writes the string into a memory stream and rewinds it to position 0 so a reader starts at
	/// the beginning. The writer is not disposed, because disposing it would close the stream.
	/// </summary>
	public static Stream GenerateStreamFromString(string s)
	{
		MemoryStream stream = new MemoryStream();
		StreamWriter writer = new StreamWriter(stream);
		writer.Write(s);
		writer.Flush();
		stream.Position = 0;
		return stream;
	}
}
