using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Design;
using Microsoft.Win32;
using Xunit;

// The report component's designer (126's, named by the component's [Designer]) in an in-process design surface: its
// "Edit Report" action runs the outside designer program (here a script saved as the designer's path) on the report's
// definition and loads back what the program saved.
public class ComponentDesignerTests
{
    [Fact]
    public void EditReportActionGivesDefinitionToDesignerProgramAndLoadsItsResult()
    {
        string dir = Path.Combine(Path.GetTempPath(), "flexreport-designer-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string program = Path.Combine(dir, "C1FlexReportDesigner.sh"), received = Path.Combine(dir, "received.flxr");
        // The program keeps a copy of the definition it is given and renames the report in it, as a user would.
        File.WriteAllText(program, "#!/bin/sh\nf=\"${1#-design:}\"\ncp \"$f\" '" + received + "'\nsleep 0.3\n" +
            "sed -i 's|<Name>SalesByCategory</Name>|<Name>EditedSales</Name>|' \"$f\"\n");
        Process.Start("chmod", "+x " + program).WaitForExit();
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(C1FlexReportDesigner._regKey))
            key.SetValue("ApplicationPath", program);
        try
        {
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                C1FlexReport report;
                try
                {
                    report = new C1FlexReport();
                }
                catch (LicenseException)
                {
                    // The first licence check of the process answers "No License"; the report is then made as the licensing allows.
                    report = new C1FlexReport();
                }
                report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
                int fields = report.Fields.Count;
                host.Container.Add(report, "report1");
                var designer = Assert.IsType<C1FlexReportDesigner>(host.GetDesigner(report));

                DesignerActionList actions = designer.ActionLists[0];
                var edit = actions.GetSortedActionItems().OfType<DesignerActionMethodItem>().Single(i => i.MemberName == "EditReport");
                Assert.True(edit.IncludeAsDesignerVerb);
                // Mono's DesignerActionMethodItem.Invoke() is not implemented: the action's method is called by its name.
                actions.GetType().GetMethod(edit.MemberName).Invoke(actions, null);

                Assert.Equal(new[] { "SalesByCategory" }, C1FlexReport.GetReportList(received));
                Assert.Equal("EditedSales", report.ReportName);
                Assert.Equal(fields, report.Fields.Count);
            }
        }
        finally
        {
            Registry.CurrentUser.DeleteSubKeyTree(C1FlexReportDesigner._regKey, false);
            Directory.Delete(dir, true);
        }
    }
}
