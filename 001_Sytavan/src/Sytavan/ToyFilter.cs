/*
 * Three filters, each describing itself as a new string dictionary on every call, where the "name"
 * key selects the filter kind and any other keys carry its settings.
 */
using System;
using System.Collections.Generic;

namespace Sytavan
{
	public class AnythingToyFilter : IToyFilter
	{
		public AnythingToyFilter()
		{
		}

		#region IToyFilter implementation

		public IDictionary<string, string> GetDataDictionary()
		{
			return new Dictionary<string, string>{ { "name", "any" } };
		}
		#endregion
	}

	public class NamePrefixToyFilter : IToyFilter
	{
		private string[] _prefixes;

		public NamePrefixToyFilter(string[] namePrefixes)
		{
			_prefixes = namePrefixes;
		}

		#region IToyFilter implementation

		public IDictionary<string, string> GetDataDictionary()
		{
			// Prefixes are joined with commas, so {"ab", "cd"} gives "ab,cd".
			return new Dictionary<string, string>{ 
				{ "name", "prefix" },
				{ "prefixes", String.Join(",", _prefixes) }
			};
		}

		#endregion
	}

	public class ProximityToyFilter : IToyFilter
	{
		private sbyte _threshold;

		public ProximityToyFilter(sbyte threshold)
		{
			_threshold = threshold;
		}

		#region IToyFilter implementation

		public IDictionary<string, string> GetDataDictionary()
		{
			// The signed threshold is written in decimal, so -60 becomes "-60".
			return new Dictionary<string, string>{
				{ "name", "proximity" },
				{ "threshold", _threshold.ToString() }
			};
		}

		#endregion
	}
}
