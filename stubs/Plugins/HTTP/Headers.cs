// Stand-in for UnityHTTP's header collection (HTTP.Headers): named header values for requests and
// responses, names compared without case.
using System;
using System.Collections.Generic;

namespace HTTP
{
	public class Headers
	{
		Dictionary<string, List<string>> m_values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

		public ICollection<string> Keys { get { return m_values.Keys; } }

		// ----------------------------------------------------------------
		public void Set(string name, string value)
		{
			m_values[name] = new List<string> { value };
		}

		internal void Add(string name, string value)
		{
			List<string> list;
			if (!m_values.TryGetValue(name, out list))
			{
				list = new List<string>();
				m_values[name] = list;
			}
			list.Add(value);
		}

		/// <summary>All values of the header joined with ", "; null when it is not there.</summary>
		public string Get(string name)
		{
			List<string> list;
			if (!m_values.TryGetValue(name, out list)) return null;
			return string.Join(", ", list);
		}

		internal IEnumerable<KeyValuePair<string, List<string>>> All { get { return m_values; } }
	}
}
