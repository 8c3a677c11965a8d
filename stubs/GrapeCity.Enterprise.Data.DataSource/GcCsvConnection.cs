// Stand-in for the data-source library GrapeCity.Enterprise.Data (not in the tree, not served): a CSV file
// (first line: column names; quoted fields may hold commas, doubled quotes and line breaks) as table DefaultTable.
using System.Collections.Generic;
using System.Text;

namespace GrapeCity.Enterprise.Data.DataSource.Csv
{
    public class GcCsvConnection : GcFileConnection
    {
        public GcCsvConnection(string connectionString) : base(connectionString)
        {
        }

        protected override void Read(string text, out string[] names, out List<object[]> rows)
        {
            var lines = new List<List<string>>();
            var line = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        field.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    line.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n' || (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n'))
                {
                    if (c == '\r')
                        i++;
                    line.Add(field.ToString());
                    field.Clear();
                    lines.Add(line);
                    line = new List<string>();
                }
                else
                    field.Append(c);
            }
            if (field.Length > 0 || line.Count > 0)
            {
                line.Add(field.ToString());
                lines.Add(line);
            }
            names = lines[0].ToArray();
            rows = new List<object[]>();
            for (int i = 1; i < lines.Count; i++)
                rows.Add(lines[i].ConvertAll(f => f.Length == 0 ? null : (object)f).ToArray());
        }
    }
}
