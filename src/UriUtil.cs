using UnityEngine;

public class UriUtil
{
	public UriUtil()
	{
	
	}

	/// <summary>
	/// 获取Uri中参数值, uri = "path?parm1=value1&parm2=value2".
	/// </summary>
	/// <returns>The value by parameter.</returns>
	/// <param name="uri">Uri.</param>
	/// <param name="param">Parameter.</param>
	public static string getValueByParam(string uri, string param)
	{
		// Returns an empty string when param is absent. Without a '?', IndexOf gives -1, so the
		// whole uri is read as the query. Example: "a?x=1&y=2" with "y" gives "2".
		string _value = string.Empty;
		if (uri.Contains(param)) {
			string _query = uri.Substring (uri.IndexOf ('?') + 1);
			string[] _arr = _query.Split ('&');
			foreach (string s in _arr) {
				if (s.Split ('=')[0] == param) {
					_value = s.Substring (s.IndexOf ('=') + 1);
					break;
				}
			}
		}

		return _value;
	}

	/// <summary>
	/// 改变Uri中的参数的值, uri = "path?parm1=value1&parm2=value2".
	/// </summary>
	/// <returns>The value by parameter.</returns>
	/// <param name="uri">Uri.</param>
	/// <param name="param">Parameter.</param>
	/// <param name="newValue">New value.</param>
	public static string replaceValueByParam(string uri, string param, string newValue)
	{
		// Every pair whose key is param is rewritten, and the rest are copied unchanged. Example:
		// "p?x=1&y=2", "y", "5" gives "p?x=1&y=5".
		string _newUri = string.Empty;
		if (uri.Contains(param)) {
			_newUri = uri.Substring(0, uri.IndexOf ('?') + 1);
			string _query = uri.Substring (uri.IndexOf ('?') + 1);
			string[] _arr = _query.Split ('&');
			int _index = 0;
			foreach (string s in _arr) {
				// Writes '&' before each pair except the first, so the pair count and order are
				// kept.
				if (_index > 0) {
					_newUri += "&";
				} 
				_index++;

				if (s.Split ('=')[0] == param) {
					_newUri += s.Substring (0, s.IndexOf ('=') + 1) + newValue;
				} else {
					_newUri += s;
				}
			}
		} else {
			// The uri is returned unchanged when param is absent.
			_newUri = uri;
		}

		return _newUri;
	}
}
