using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using C1.Win.Document;
using C1.Win.FlexReport;
using Xunit;

namespace FlexReport.Tests
{
    // How the report reads its data: a list bound as the data source, and report parameters put into a record source.
    public class ReportDataTests
    {
        // A data link that only puts the parameters into a record source, as the ADO.NET links do before they query.
        class ParameterLink : DataLinkBase
        {
            public override bool Validate(DataLinkParams dlp) { return true; }

            public override object GetDataObject(DataLinkParams dlp) { return null; }

            public string ReplaceParameters(DataLinkParams dlp, string recordSource)
            {
                return DefaultReplaceParameters(dlp, recordSource);
            }
        }

        // A base handler over four rows that only keeps its position.
        class RowHandler : DataHandler
        {
            public int Row;
            public override bool BOF() { return Row == 0; }
            public override bool EOF() { return Row >= 4; }
            public override void MoveFirst() { Row = 0; }
            public override void MoveLast() { Row = 3; }
            public override void MovePrevious() { Row--; }
            public override void MoveNext() { Row++; }
            public override int GetBookmark() { return Row; }
            public override void SetBookmark(int bookmark) { Row = bookmark; }
            public override int Count { get { return 4; } }
        }

        static C1FlexReport NewReport()
        {
            try
            {
                return new C1FlexReport();
            }
            catch (LicenseException)
            {
                // The first licence check of the process answers "No License"; the report is then made as the licensing allows.
                return new C1FlexReport();
            }
        }

        [Fact]
        public void AListOfStringsGivesATableOfTheirLengths()
        {
            // A string's indexer (Chars) is no field: it cannot be read without an index.
            DataTable table = ListDataHandler.BuildDataTable(new List<string> { "Tea", "Coffee" });
            Assert.Equal(new[] { "Length" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { 3, 6 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Length"]));
        }

        [Fact]
        public void ABracketedParameterNameIsReplacedByItsValue()
        {
            var report = NewReport();
            report.Parameters.Add(new ReportParameter { Name = "MinQty", DataType = ParameterType.Integer, Value = 5 });
            var dlp = new DataLinkParams(DataProvider.OLEDB, "", null, IsolationLevel.ReadCommitted, 0, 0, RecordSourceType.Auto,
                "", ParameterPassingMode.Default, true, report);
            Assert.Equal("SELECT * FROM Orders WHERE Qty > 5",
                new ParameterLink().ReplaceParameters(dlp, "SELECT * FROM Orders WHERE Qty > [MinQty]"));
        }

        [Fact]
        public void MovingBackFromTheFirstRowOfAGroupGoesToTheLastRowOfTheGroupBefore()
        {
            // Two groups of two rows: 0, 1 and 2, 3.
            var groups = new GroupNodeList();
            groups.Add(new GroupNode(groups) { List = new BookmarkList { 0, 1 } });
            groups.Add(new GroupNode(groups) { List = new BookmarkList { 2, 3 } });
            var rows = new RowHandler();
            var handler = new GroupNodeListDataHandler(groups, rows);
            handler.MoveFirst();
            handler.MoveNext();
            handler.MoveNext();
            Assert.Equal(2, rows.Row);
            handler.MovePrevious();
            Assert.Equal(1, rows.Row);
        }

        [Fact]
        public void AParameterDefaultCutAtItsSemicolonIsReadWithoutAnError()
        {
            var report = NewReport();
            // The declaration ends at the first ';', inside the quoted default value.
            Assert.Null(Record.Exception(() =>
                new DataSource().ParseParameters("PARAMETERS [Name] Text 'a;b'; SELECT * FROM Orders", report.Parameters)));
        }
    }
}
