namespace Jalsato {
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// JSON text to and from Hashtable, ArrayList, string, double, bool and null, handing on to
/// Newtonsoft.Json. Text that is not JSON decodes to null.
/// </summary>
public class MiniJSON
{
	public static object JsonDecode(string json)
	{
		if (json == null) {
			return null;
		}
		try {
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json))) {
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				JToken token = JToken.ReadFrom(reader);
				// Anything after the value makes the whole text invalid.
				if (reader.Read()) {
					return null;
				}
				return ToObject(token);
			}
		} catch (JsonException) {
			return null;
		}
	}

	public static string JsonEncode(object json)
	{
		return JsonConvert.SerializeObject(json);
	}

	private static object ToObject(JToken token)
	{
		switch (token.Type) {
		case JTokenType.Object:
			Hashtable table = new Hashtable();
			foreach (JProperty property in ((JObject)token).Properties()) {
				table[property.Name] = ToObject(property.Value);
			}
			return table;
		case JTokenType.Array:
			ArrayList list = new ArrayList();
			foreach (JToken item in (JArray)token) {
				list.Add(ToObject(item));
			}
			return list;
		case JTokenType.Integer:
		case JTokenType.Float:
			return token.ToObject<double>();
		case JTokenType.Boolean:
			return token.ToObject<bool>();
		case JTokenType.Null:
			return null;
		default:
			return token.ToString();
		}
	}
}
}
