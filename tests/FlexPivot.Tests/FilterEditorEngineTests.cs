using System;
using System.Data;
using System.Linq;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    /// <summary>
    /// The engine members that 203's WPF field and filter editors call (the same engine source, built here under the
    /// WinForms names): the editors edit a clone of a field's filter and copy it back on OK, and list the field's
    /// values with check marks.
    /// </summary>
    public class FilterEditorEngineTests
    {
        static C1PivotEngine SalesView()
        {
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = Sales.Table().DefaultView;
                engine.RowFields.Add("Region");
                engine.ValueFields.Add("Amount");
                engine.Fields["Date"].Format = "yyyy-MM";
                engine.EndUpdate();
            });
            return engine;
        }

        static string[] Regions(C1PivotEngine engine)
        {
            return engine.PivotTable.Rows.Cast<DataRow>()
                .Select(r => engine.GetPivotKey(r))
                .Where(k => k != null && k.Values.Length == 1)
                .Select(k => (string)k.Values[0]).ToArray();
        }

        [Fact]
        public void EditsToAClonedFilterReachTheViewOnlyWhenCopiedBack()
        {
            var engine = SalesView();
            var filter = engine.Fields["Region"].Filter;
            Sales.UpdateAndWait(engine, () => filter.ShowValues = new object[] { "North", "West" });

            var clone = filter.Clone();
            Assert.Equal(new[] { "North", "West" }, clone.ShowValues.Cast<string>().OrderBy(v => v));
            clone.Condition1.Operator = ConditionOperator.NotEquals;
            clone.Condition1.Parameter = "West";
            Assert.False(filter.IsCustomFilterActive);
            Assert.Equal(new[] { "North", "West" }, Regions(engine));

            Sales.UpdateAndWait(engine, () => filter.Copy(clone));
            Assert.Equal(ConditionOperator.NotEquals, filter.Condition1.Operator);
            Assert.Equal(new[] { "North" }, Regions(engine));
        }

        [Fact]
        public void ConditionWithAnIntegerParameterComparesDoubleValuesAsNumbers()
        {
            var engine = SalesView();
            var filter = engine.Fields["Amount"].Filter;
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                filter.Condition1.Operator = ConditionOperator.GreaterThan;
                filter.Condition1.Parameter = 150;
                engine.EndUpdate();
            });
            // Only South's 200 is above 150.
            Assert.Equal(new[] { "South" }, Regions(engine));
        }

        [Fact]
        public void ListBoxValuesAreTheFieldsDistinctFormattedValuesCheckedByShowValues()
        {
            var engine = SalesView();
            var filter = engine.Fields["Date"].Filter;
            Sales.UpdateAndWait(engine, () => filter.ShowValues = new object[] { new DateTime(2024, 2, 7) });

            var items = filter.GetListBoxValues();
            Assert.Equal(new[] { "2024-01", "2024-02", "2024-03" }, items.Keys);
            Assert.Equal(new[] { false, true, false }, items.Values);
        }
    }
}
