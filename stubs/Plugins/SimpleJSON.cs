/*
 * Stand-in for the SimpleJSON parser (namespace SimpleJSON), reading only: JSONNode.Parse, the
 * string and int indexers, Count, Value, AsInt, AsFloat, AsBool and the implicit conversion to
 * string. The parsing itself is handed on to Newtonsoft.Json (JToken). A missing key or index
 * gives null. Value is the text of a string or a number as written; true/false/null as in JSON.
 */
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JToken token;

		private JSONNode(JToken token)
		{
			this.token = token;
		}

		private static JSONNode Wrap(JToken token)
		{
			return token == null ? null : new JSONNode(token);
		}

		public static JSONNode Parse(string aJSON)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(aJSON));
			// Numbers keep the digits as written, strings are never turned into dates.
			reader.FloatParseHandling = FloatParseHandling.Decimal;
			reader.DateParseHandling = DateParseHandling.None;
			return Wrap(JToken.Load(reader));
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JObject obj = this.token as JObject;
				return obj == null ? null : Wrap(obj[aKey]);
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				JArray array = this.token as JArray;
				if (array != null)
					return aIndex >= 0 && aIndex < array.Count ? Wrap(array[aIndex]) : null;
				JObject obj = this.token as JObject;
				if (obj != null)
				{
					int i = 0;
					foreach (JProperty property in obj.Properties())
					{
						if (i++ == aIndex)
							return Wrap(property.Value);
					}
				}
				return null;
			}
		}

		public int Count
		{
			get
			{
				JContainer container = this.token as JContainer;
				return container == null ? 0 : container.Count;
			}
		}

		public string Value
		{
			get
			{
				JValue value = this.token as JValue;
				if (value == null)
					return string.Empty;
				switch (value.Type)
				{
					case JTokenType.Null:
						return "null";
					case JTokenType.Boolean:
						return (bool)value.Value ? "true" : "false";
					default:
						return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
				}
			}
		}

		public int AsInt
		{
			get
			{
				int result;
				return int.TryParse(this.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float result;
				return float.TryParse(this.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
			}
		}

		public bool AsBool
		{
			get
			{
				bool result;
				return bool.TryParse(this.Value, out result) ? result : !string.IsNullOrEmpty(this.Value);
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}
	}
}
