/*
 * Looks up text by key in "key=value" lines, loaded once from the Localization resource; an
 * unknown key comes back unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dordevel
{
	public static class Localizator
	{
		private static Dictionary<string, string> values;

		public static string localized(string key)
		{
			if (values == null)
			{
				// The value is the trimmed text after the first '=' up to any next one; a repeated
				// key or a line without '=' throws.
				values = Resources.Load<TextAsset>("Localization").text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1].Trim());
			}
			return values.TryGetValue(key, out string value) ? value : key;
		}
	}
}
