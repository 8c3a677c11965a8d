// Stand-in for the data-source library GrapeCity.Enterprise.Data (not in the tree, not served): a JSON file
// holding an array of objects as table DefaultTable (one column per property name; nested values as JSON text).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GrapeCity.Enterprise.Data.DataSource.Json
{
    public class GcJsonConnection : GcFileConnection
    {
        public GcJsonConnection(string connectionString) : base(connectionString)
        {
        }

        protected override void Read(string text, out string[] names, out List<object[]> rows)
        {
            using (var document = JsonDocument.Parse(text))
            {
                var items = document.RootElement.EnumerateArray().ToList();
                var columns = items.SelectMany(o => o.EnumerateObject().Select(p => p.Name)).Distinct().ToArray();
                names = columns;
                rows = items.Select(o => columns.Select(n => o.TryGetProperty(n, out var v) ? Value(v) : null).ToArray()).ToList();
            }
        }

        static object Value(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.String: return value.GetString();
                case JsonValueKind.Number: return value.TryGetInt64(out var l) ? l : (object)value.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Null: return null;
                default: return value.GetRawText();
            }
        }
    }
}
