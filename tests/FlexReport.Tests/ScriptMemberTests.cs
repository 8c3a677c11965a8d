using System.ComponentModel;
using System.Drawing;
using C1.Win.FlexReport;
using Xunit;

namespace FlexReport.Tests
{
    // Members of .NET objects reached from a report script: a method called with the script's numbers, a property
    // read off a string, and a colour assigned as a number with an alpha byte.
    public class ScriptMemberTests
    {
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
        public void MembersOfAStringAreCalledAndRead()
        {
            var report = NewReport();
            report.ReportName = "Sales";
            // Substring has overloads of one and two parameters; the script's 1 is a double, which matches neither exactly.
            Assert.Equal("ales", report.Evaluate("Report.ReportName.Substring(1)"));
            Assert.Equal(5, report.Evaluate("Report.ReportName.Length"));
        }

        [Fact]
        public void NumberWithAnAlphaByteSetsThatColour()
        {
            var report = NewReport();
            // &H80FF0000, an OLE colour (blue in the third byte) with alpha 0x80: above the range of an int.
            report.Execute("Report.Sections.Detail.BackColor = 2164195328");
            Assert.Equal(Color.FromArgb(0x80, 0, 0, 0xFF).ToArgb(), report.Sections.Detail.BackColor.ToArgb());
        }

        [Fact]
        public void ForLoopGoesOnFromTheCounterTheBodySets()
        {
            var report = NewReport();
            // The body sets the counter to the limit at 3 to end the loop: 3 passes, not 10.
            report.Execute("n = 0\r\nFor i = 1 To 10\r\nn = n + 1\r\nIf i = 3 Then i = 10\r\nNext\r\nReport.ReportName = n");
            Assert.Equal("3", report.ReportName);
        }
    }
}
