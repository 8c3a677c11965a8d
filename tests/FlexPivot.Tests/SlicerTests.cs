using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexPivot;
using C1.Win.FlexPivot.Slicer;
using C1.Win.TreeView;
using Xunit;

namespace FlexPivot.Tests
{
    public class SlicerTests
    {
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) return t;
                var inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        [Fact]
        public void TheSlicersCheckListIsAmongItsControlsBeforeItIsDrawn()
        {
            // The hosted list joined the slicer only when its element was drawn; a program could not reach it before.
            Controls.OnUiThread(() =>
            {
                using (var slicer = Controls.Create(() => new C1FlexPivotSlicer()))
                    Assert.NotNull(Find<C1CheckList>(slicer));
            });
        }

        [Fact]
        public void ShowSelectAllTurnedOffIsKeptByTheDesigner()
        {
            // The designer writes a property only when it differs from its declared default; the slicer starts with true.
            Controls.OnUiThread(() =>
            {
                using (var slicer = Controls.Create(() => new C1FlexPivotSlicer()))
                {
                    var property = System.ComponentModel.TypeDescriptor.GetProperties(slicer)["ShowSelectAll"];
                    Assert.False(property.ShouldSerializeValue(slicer));
                    slicer.ShowSelectAll = false;
                    Assert.True(property.ShouldSerializeValue(slicer));
                }
            });
        }

        [Fact]
        public void RenamingTheFieldWithoutADataSourceLetsGoOfTheOldField()
        {
            Controls.OnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var panel = Controls.SalesPanel(form);
                    var slicer = Controls.Create(() => new C1FlexPivotSlicer());
                    form.Controls.Add(slicer);
                    Controls.BuildView(panel);
                    slicer.Field = panel.PivotEngine.Fields["Product"];
                    Application.DoEvents();
                    var list = Find<C1CheckList>(slicer);
                    Assert.Equal(3, list.Items.Count);

                    // No data source resolves the new name, so the slicer is left with no field and no values.
                    slicer.FieldName = "Region";
                    Application.DoEvents();
                    Assert.Null(slicer.Field);
                    Assert.Empty(list.Items);
                }
            });
        }

        [Fact]
        public void ChoosingOneProductInTheSlicerFiltersTheView()
        {
            Controls.OnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var panel = Controls.SalesPanel(form);
                    var slicer = Controls.Create(() => new C1FlexPivotSlicer());
                    form.Controls.Add(slicer);
                    Controls.BuildView(panel);
                    slicer.DataSource = panel;
                    slicer.FieldName = "Product";
                    Application.DoEvents();

                    var list = Find<C1CheckList>(slicer);
                    Assert.Equal(new[] { "Apples", "Pears", "Plums" }, list.Items.Select(i => i.DisplayText));
                    Controls.Pump(panel, () =>
                    {
                        list.SuspendSelection();
                        list.UnselectAll();
                        list.Items.Single(i => i.DisplayText == "Pears").Selected = true;
                        list.ResumeSelection();
                    });

                    var engine = panel.PivotEngine;
                    Assert.Equal(new object[] { "Pears" }, engine.Fields["Product"].Filter.ShowValues);
                    var total = engine.PivotTable.Rows.Cast<System.Data.DataRow>().Single(r => engine.GetPivotKey(r).Values.Length == 0);
                    var grand = engine.PivotTable.Columns.Cast<System.Data.DataColumn>().Single(c => engine.GetPivotKey(c).Values.Length == 0);
                    Assert.Equal(Sales.Sum(null, "Pears"), (double)total[grand], 6);
                }
            });
        }
    }
}
