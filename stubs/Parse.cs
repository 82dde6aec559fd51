// Stand-in for the Parse SDK: the config the Parse server last sent, empty unless a test sets it.
using System.Collections.Generic;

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

		public bool TryGetValue<T> (string key, out T result)
		{
			object value;
			bool found = values.TryGetValue (key, out value) && value is T;
			result = found ? (T)value : default(T);
			return found;
		}
	}
}
