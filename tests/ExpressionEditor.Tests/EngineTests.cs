using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;
using Xunit;

namespace ExpressionEditor.Tests
{
    // The engine as the WinForms editor drives it: through ExpressionEditorModel.
    public class EngineTests
    {
        public class Product
        {
            public string Name { get; set; }
            public double Price { get; set; }
            public int Qty { get; set; }
        }

        static List<Product> Products()
        {
            return new List<Product>
            {
                new Product { Name = "Pen", Price = 2.5, Qty = 4 },
                new Product { Name = "Book", Price = 10, Qty = 1 },
            };
        }

        static object Eval(string expression, object dataSource = null, object item = null)
        {
            var model = new ExpressionEditorModel();
            model.DataSource = dataSource;
            model.ItemContext = item;
            model.Expression = expression;
            return model.Evaluate();
        }

        [Fact]
        public void EvaluatesAgainstDataItem()
        {
            var list = Products();
            Assert.Equal(10.0, Eval("[Price] * [Qty]", list, list[0]));
            Assert.Equal("Book!", Eval("[Name] & \"!\"", list, list[1]));

            // the parsed expression is kept; a new item context is read on the next evaluation
            var model = new ExpressionEditorModel { DataSource = list, ItemContext = list[0], Expression = "[Price] * [Qty]" };
            Assert.Equal(10.0, model.Evaluate());
            model.ItemContext = list[1];
            Assert.Equal(10.0, model.Evaluate());
            list[1].Qty = 3;
            Assert.Equal(30.0, model.Evaluate());
        }

        // Numbers are doubles; a comparison converts the right value to the left value's type.
        [Fact]
        public void ValueTypes()
        {
            Assert.Equal(6.0, Eval("\"5\" + 1"));
            Assert.Equal("ab", Eval("\"a\" + \"b\""));
            Assert.Equal(true, Eval("5 = \"5\""));
            Assert.Equal(true, Eval("#2024-01-02# > #2024-01-01#"));
            Assert.Equal(1.0, Eval("7.5 Mod 2"));
        }

        [Fact]
        public void OperatorPrecedence()
        {
            Assert.Equal(7.0, Eval("1 + 2 * 3"));
            Assert.Equal(9.0, Eval("(1 + 2) * 3"));
            Assert.Equal(true, Eval("1 + 1 = 2 And Not (2 > 3)"));
            Assert.Equal(-3.0, Eval("-1 - 2"));
            Assert.Equal(1.0, Eval("7 Mod 2"));
        }

        [Fact]
        public void BadInputGivesErrors()
        {
            var model = new ExpressionEditorModel();
            model.Expression = "1 + (2 * 3";
            Assert.False(model.IsValid);
            var error = Assert.Single(model.GetErrors());
            Assert.False(string.IsNullOrEmpty(error.Message));
            var ex = Assert.Throws<Exception>(() => model.Evaluate());
            Assert.Equal(error.Message, ex.Message);

            model.Expression = "Len()";
            Assert.NotEmpty(model.GetErrors());

            // a good expression after a bad one evaluates without the old errors
            model.Expression = "2 * 3";
            Assert.Empty(model.GetErrors());
            Assert.Equal(6.0, model.Evaluate());
        }

        // A number whose exponent has no digits, at the end or before an operator, is a syntax
        // error of the expression.
        [Fact]
        public void ExponentWithoutDigitsIsAnError()
        {
            var model = new ExpressionEditorModel();
            model.Expression = "1 + 2e";
            Assert.False(model.IsValid);
            model.Expression = "2e*3";
            Assert.False(model.IsValid);
        }

        // A string whose last characters are a doubled (escaped) quote has no closing quote.
        [Fact]
        public void StringEndingInEscapedQuoteIsUnclosed()
        {
            var model = new ExpressionEditorModel();
            model.Expression = "\"ab\"\"";
            Assert.False(model.IsValid);
            model.Expression = "\"a\"\"b\"";
            Assert.Equal("a\"b", model.Evaluate());
        }

        [Fact]
        public void BuiltInFunctions()
        {
            Assert.Equal("yes", Eval("Iif(2 > 1, \"yes\", \"no\")"));
            Assert.Equal("ell", Eval("Mid(\"Hello\", 2, 3)"));
            Assert.Equal(5.0, Eval("Len(\"Hello\")"));
            Assert.Equal(3.0, Eval("Round(2.5 + 0.6, 0)"));
            Assert.Equal(new DateTime(2024, 3, 1), Eval("AddDays(#2024-02-28#, 2)"));
            Assert.Equal(42, Eval("CInt(\"42\")"));
        }

        // With a row as item context, an aggregate runs its argument over every row of the source.
        [Fact]
        public void AggregateRunsOverDataSourceRows()
        {
            var list = Products();
            Assert.Equal(20.0, Eval("Sum([Price] * [Qty])", list, list[1]));
            Assert.Equal(2.0, Eval("Count([Name])", list, list[0]));

            var table = new DataTable();
            table.Columns.Add("Amount", typeof(double));
            table.Rows.Add(3.0);
            table.Rows.Add(5.0);
            Assert.Equal(4.0, Eval("Average([Amount])", table, table.Rows[0]));
        }

        [Fact]
        public void CustomFunction()
        {
            var model = new ExpressionEditorModel();
            model.AddFunction(new ExpressionItem("Twice", "Twice()", "Doubles a number.", ItemType.MathFuncs),
                args => Convert.ToDouble(args[0]) * 2, 1, 1);
            model.Expression = "Twice(4) + 1";
            Assert.Equal(9.0, model.Evaluate());
        }

        [Fact]
        public void ItemsForCompletionListFieldsAndFunctions()
        {
            var model = new ExpressionEditorModel();
            model.DataSource = Products();
            var items = model.GetExpressionItems();
            Assert.Contains(items, i => i.ItemType == ItemType.Field && i.Name == "Price");
            var mid = items.Single(i => i.Name == "Mid" && i.Arguments.Count == 3);
            Assert.Equal(ItemType.TextFuncs, mid.ItemType);
            Assert.Contains(items, i => i.ItemType == ItemType.Operator && i.Syntax == "<>");
        }
    }
}
