 /*
  * Keeps a rolling log in a UI Text. Each entry can get a timestamp and red rich-text colour, ends
  * in a newline, and is stored in a list capped at _maxEntries so that the oldest entries drop
  * off. Below the cap the entry is appended to the text; at the cap the text is rebuilt from the
  * list.
  */
 using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollingLogTextBehaviour : MonoBehaviour
{
	[SerializeField]
	private Text _text;

	[SerializeField]
	private Scrollbar _scrollbar;

	List<string> _entries;

	[SerializeField]
	private int _maxEntries = 32;

	private void Awake()
	{
		_entries = new List<string>(_maxEntries);
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			AppendEntry("My new entry", true);
		}
	}

	/// <summary>
	/// With resetHistory the earlier entries are cleared before this one is added.
	/// </summary>
	public void AppendEntry(string newEntry, bool prependTimestamp = false, bool isError = false, bool resetHistory = false)
	{
		if (resetHistory)
		{
			_entries.Clear();
			_text.text = string.Empty;
		}

		string colorStart = isError ? "<color=red>" : string.Empty ;
		string colorEnd = isError ? "</color>" : string.Empty ;
		// An entry that already ends in "\n" gets no extra newline, so each entry takes exactly
		// one line.
		string newLine = newEntry.EndsWith("\n") ? string.Empty: "\n";


		if (prependTimestamp)
		{
			newEntry = string.Format("{0}[{1}] {2}{3}{4}", colorStart, GetTimeStamp(), newEntry, colorEnd, newLine);
		}
		else
		{
			newEntry = string.Format("{0}{1}{2}{3}", colorStart, newEntry, colorEnd, newLine);
		}

		// With a cap of 32, the 33rd entry removes the first and rebuilds the whole text from the
		// remaining 32.
		if(_entries.Count + 1 > _maxEntries)
		{
			_entries.RemoveAt(0);
			_entries.Add(newEntry);

			RebuildLog();
		}
		else
		{
			_text.text += newEntry;
			_entries.Add(newEntry);
		}
	}

	private void RebuildLog()
	{
		var logBuilder = new System.Text.StringBuilder();

		for (int i = 0; i < _entries.Count; i++)
		{
			logBuilder.Append(_entries[i]);
		}

		_text.text = logBuilder.ToString();
	}

	private string GetTimeStamp()
	{
		return System.DateTime.Now.ToString("HH:mm:ss");
	}

	public void Clear()
	{
		_text.text = string.Empty;
		_entries.Clear();
		_scrollbar.value = 0;
	}
}
