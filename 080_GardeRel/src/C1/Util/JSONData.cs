namespace C1.Util
{
	using System.IO;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;

	#region JSONData
	/// <summary>
	/// Wrapper over Dictionary to convert it into a JSON object representation
	/// and save it to JSON file.
	/// </summary>
	internal class JSONData : Dictionary<string, object>
	{
		/// <summary>
		/// Converts the object into JSON object representation.
		/// </summary>
		/// <returns>Returns a JSON object containing and sub-objects in a 
		/// string representation format.</returns>
		public override string ToString()
		{
			StringBuilder json = new StringBuilder();
			json.Append("{");
			int i = 0;
			foreach (var kv in this)
			{
				// The first pass only counts; every later pair gets a leading comma, so none
				// precedes the first field.
				if (i > 0) 
					json.Append(",");
				else
					i++;
				json.Append(ItemToString(kv));
			}
			json.Append("}");
			return json.ToString();
		}

		/// <summary>
		/// Writes the JSON formatted string representation to a file.
		/// </summary>
		/// <param name="path">File path.</param>
		public void WriteToFile(string path)
		{
			using (var fs = new FileStream(path, FileMode.Create))
			{
				byte[] bytes = new UTF8Encoding(true).GetBytes(this.ToString());
				fs.Write(bytes, 0, bytes.Length);
				bytes = new byte[1];
				fs.Write(bytes, 0, bytes.Length);
			}
		}

		/// <summary>
		/// Converts an item key/value in the dictionary to JSON field name/field value representation.
		/// </summary>
		/// <param name="item">Key/value pair</param>
		/// <returns>Returns key/value in JSON field name/field value representation.</returns>
		/// <example>
		/// {"name":"My Theme"}, where name is the field name and My Themes is the field value.
		/// The field value can be an array in which case the output representation is,
		/// {"array":["value1", "value2"]}.
		/// </example>
		private string ItemToString(KeyValuePair<string, object> item)
		{
			// A string is not an ICollection, so string values skip this branch and are written as
			// quoted scalars.
			ICollection collection = item.Value as ICollection;
			if (collection != null)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(string.Format("\"{0}\":[", item.Key));
				int j = 0;
				foreach (var value in collection)
				{
					if (j > 0)
						sb.Append(",");
					else
						j++;
					// Elements use the same rules as scalar values: strings and chars quoted,
					// bools lowered, others by ToString.
					if (value is string || value is char)
					{
						sb.Append("\"" + value.ToString() + "\"");
					}
					else if (value is bool)
					{
						// bool.ToString gives "True"/"False", so it is lowered to match the JSON
						// literals true and false.
						sb.Append(value.ToString().ToLower());
					}
					else
					{
						sb.Append(value.ToString());
					}
				}
				sb.Append("]");
				return sb.ToString();
			}
			// Values are written as they are, with no escaping of quotes or backslashes inside
			// them.
			if (item.Value is string || item.Value is char)
			{
				return string.Format("\"{0}\":\"{1}\"", item.Key, item.Value.ToString());
			}
			else if (item.Value is bool)
			{
				return string.Format("\"{0}\":{1}", item.Key, item.Value.ToString().ToLower());
			}
			// Numbers and other values use their ToString output, so they depend on the current
			// culture's formatting.
			return string.Format("\"{0}\":{1}", item.Key, item.Value.ToString());
		}
	}
	#endregion
}
