// Stand-in for the Parse SDK: the config the Parse server last sent, empty unless a test sets it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Parse
{
	public class ParseConfig
	{
		public static ParseConfig CurrentConfig = new ParseConfig (new Dictionary<string, object> ());

		readonly Dictionary<string, object> values;

		public ParseConfig (IDictionary<string, object> values)
		{
			this.values = new Dictionary<string, object> (values);
		}

		// A value of another type counts when it converts, e.g. a long for an int.
		public bool TryGetValue<T> (string key, out T result)
		{
			object value;
			result = default(T);
			if (!values.TryGetValue (key, out value))
				return false;
			if (value is T) {
				result = (T)value;
				return true;
			}
			try {
				result = (T)Convert.ChangeType (value, typeof(T), CultureInfo.InvariantCulture);
				return true;
			} catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) {
				return false;
			}
		}
	}
}
