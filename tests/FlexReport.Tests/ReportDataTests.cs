using System.Collections.Generic;
using System.Data;
using System.Linq;
using C1.Win.FlexReport;
using Xunit;

namespace FlexReport.Tests
{
    // How the report reads its data: a list bound as the data source, and report parameters put into a record source.
    public class ReportDataTests
    {
        [Fact]
        public void AListOfStringsGivesATableOfTheirLengths()
        {
            // A string's indexer (Chars) is no field: it cannot be read without an index.
            DataTable table = ListDataHandler.BuildDataTable(new List<string> { "Tea", "Coffee" });
            Assert.Equal(new[] { "Length" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { 3, 6 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Length"]));
        }
    }
}
