using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.FenleVel;
using C1.FenleVel.Design;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>
    /// The page layout editor of the design assembly (036's C1.FenleVel.Design) on a document's page layout, as the
    /// property grid drops it down: the user's changes in the drop-down (and in its page settings dialog) reach the
    /// document's layout when OK is pressed.
    /// </summary>
    public class PageLayoutEditorTests
    {
        /// <summary>The property grid's drop-down service: shows the control on a form and lets the "user" act on it.</summary>
        private sealed class DropDownService : IWindowsFormsEditorService, IServiceProvider
        {
            private readonly Action<Control> _user;

            public DropDownService(Action<Control> user)
            {
                _user = user;
            }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public void DropDownControl(Control control)
            {
                using (Form host = new Form())
                {
                    host.ClientSize = control.Size;
                    host.Controls.Add(control);
                    host.Show();
                    _user(control);
                    host.Controls.Remove(control);
                }
            }

            public void CloseDropDown()
            {
            }

            public DialogResult ShowDialog(Form dialog)
            {
                return dialog.ShowDialog();
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void PaperAndMarginsChosenInTheEditorChangeTheDocumentsPageSettings()
        {
            C1PrintDocument document = new C1PrintDocument();
            PageLayout layout = document.PageLayout;

            object result = new PageLayoutEditor().EditValue(null, new DropDownService(control =>
            {
                Find<ComboBox>(control, "cbPaperSize").SelectedItem = PaperKind.A4;
                Find<CheckBox>(control, "chkLandscape").Checked = true;

                // "Customize..." opens the page settings dialog; the user sets a margin there and presses OK.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is C1PageSettingsEditorForm)
                        {
                            timer.Stop();
                            Find<TextBox>(form, "tbLeftMargin").Text = "2cm";
                            Find<Button>(form, "btnOk").PerformClick();
                            return;
                        }
                    }
                };
                timer.Start();
                Find<Button>(control, "btnCustomizePaperSize").PerformClick();
                timer.Dispose();

                Find<Button>(control, "btnOk").PerformClick();
            }), layout);

            Assert.Same(layout, result);
            C1PageSettings settings = document.PageLayout.PageSettings;
            Assert.Equal(PaperKind.A4, settings.PaperKind);
            Assert.True(settings.Landscape);
            Assert.Equal(new Unit("2cm"), settings.LeftMargin);
            Assert.Equal(new Unit(1, UnitTypeEnum.Inch), settings.TopMargin);
        }

        [Fact]
        public void ColumnCountSetInTheEditorGivesTheLayoutThatManyColumns()
        {
            C1PrintDocument document = new C1PrintDocument();
            PageLayout layout = document.PageLayout;
            Assert.False(layout.HasColumns);

            new PageLayoutEditor().EditValue(null, new DropDownService(control =>
            {
                Find<NumericUpDown>(control, "numColumnCount").Value = 3;
                Find<Button>(control, "btnOk").PerformClick();
            }), layout);

            Assert.Equal(3, layout.Columns.Count);
            Assert.True(((PageColumnDef)layout.Columns[2]).Width.IsAuto);
        }

        [Fact]
        public void DialogKeepsTheSettingsWhenAMarginIsNotALength()
        {
            C1PageSettings settings = new C1PrintDocument().PageLayout.PageSettings;
            using (C1PageSettingsEditorForm form = new C1PageSettingsEditorForm())
            {
                form.PageSettings = settings;
                form.Show();
                Find<ComboBox>(form, "cbPaperKind").SelectedItem = PaperKind.Legal;
                Find<TextBox>(form, "tbTopMargin").Text = "wide";
                Find<Button>(form, "btnOk").PerformClick();

                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal(PaperKind.Letter, settings.PaperKind);

                // Corrected, the same press takes the paper and the margin.
                Find<TextBox>(form, "tbTopMargin").Text = "1.5in";
                Find<Button>(form, "btnOk").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(PaperKind.Legal, settings.PaperKind);
                Assert.Equal(new Unit(1.5, UnitTypeEnum.Inch), settings.TopMargin);
            }
        }
    }
}
