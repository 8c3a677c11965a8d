using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Win.CoditionalFormatting;
using C1.Win.RulesManager;
using C1.Win.RulesManager.Model;
using Xunit;

namespace RulesManager.Tests
{
    // A formattable view over rows of named values, as a grid would be.
    class TableView : IFormattableView
    {
        public readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        public event EventHandler<ItemFormattingEventArgs> ItemFormatting;
        public event ListChangedEventHandler DataChanged;
        public IEnumerable<string> GetFieldNames() => Rows.Count == 0 ? new string[0] : Rows[0].Keys.ToArray();
        public int GetItemCount() => Rows.Count;
        public object GetValue(int item, string field) => Rows[item].TryGetValue(field, out var v) ? v : null;
        public void UpdateView() { }

        public IItemStyle Format(int item, string field)
        {
            var e = new ItemFormattingEventArgs(item, field);
            ItemFormatting?.Invoke(this, e);
            return e.Style;
        }
    }

    public class RulesModelTests
    {
        static TableView Products()
        {
            var view = new TableView();
            foreach (var (name, price) in new[] { ("Tea", 3.5), ("Coffee", 12.0), ("Cocoa", 7.0) })
                view.Rows.Add(new Dictionary<string, object> { { "Name", name }, { "Price", price } });
            return view;
        }

        static Rule NewRule(string expression, Color back, params string[] fields)
        {
            var rule = new Rule { Name = expression, Expression = expression, Style = new ItemStyle { BackColor = back } };
            rule.AppliesTo.Add(new FieldRange(fields));
            return rule;
        }

        [Fact]
        public void AConditionChosenBeforeItsOperandIsTypedReadsBackAsChosen()
        {
            // Without an operand the comparisons, ranges and starts/ends-with read back as a formula
            // (">=" as GreaterThan with "="), so the condition drop-down's choice did not stay.
            var parser = new ExpressionParser();
            foreach (ExpressionType type in Enum.GetValues(typeof(ExpressionType)))
            {
                if (type == ExpressionType.None || type == ExpressionType.Formula)
                    continue;
                parser.ParseExpression(parser.CreateExpression(type, "", ""), out var read, out var value1, out var value2);
                Assert.Equal(type, read);
            }
        }

        [Fact]
        public void RulesGiveEachItemItsStyle()
        {
            var view = Products();
            var model = new RulesModel();
            model.Rules.Add(NewRule("=[CurrentValue] > 5", Color.Red, "Price"));
            model.Rules.Add(NewRule("=Left([Name], 1) = \"C\" And [Price] < 10", Color.Green, "Name"));
            model.AttachObject(view);

            Assert.Null(view.Format(0, "Price"));
            Assert.Equal(Color.Red, view.Format(1, "Price").BackColor);
            Assert.Equal(Color.Red, view.Format(2, "Price").BackColor);
            Assert.Null(view.Format(1, "Name"));
            Assert.Equal(Color.Green, view.Format(2, "Name").BackColor);
        }

        [Fact]
        public void EditedAndRemovedRulesChangeTheStyles()
        {
            var view = Products();
            var model = new RulesModel();
            var rule = NewRule("=[CurrentValue] > 5", Color.Red, "Price");
            model.Rules.Add(rule);
            model.AttachObject(view);

            rule.Expression = "=[CurrentValue] < 5";
            Assert.Equal(Color.Red, view.Format(0, "Price").BackColor);
            Assert.Null(view.Format(1, "Price"));

            model.Rules.Remove(rule);
            Assert.Null(view.Format(0, "Price"));
        }

        [Fact]
        public void StopIfTrueKeepsLaterRulesOut()
        {
            var view = Products();
            var model = new RulesModel();
            var first = NewRule("=[CurrentValue] > 5", Color.Red, "Price");
            first.Style.FontStyle = FontStyle.Bold;
            var second = NewRule("=true", Color.Blue, "Price");
            second.Style.FontStyle = FontStyle.Italic;
            model.Rules.Add(first);
            model.Rules.Add(second);
            model.AttachObject(view);

            // Both match: the first rule's colour wins and the font styles combine.
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, view.Format(1, "Price").FontStyle);
            Assert.Equal(Color.Red, view.Format(1, "Price").BackColor);
            first.StopIfTrue = true;
            Assert.Equal(FontStyle.Bold, view.Format(1, "Price").FontStyle);
        }

        [Fact]
        public void InvalidExpressionsMatchNothing()
        {
            var view = Products();
            var model = new RulesModel();
            model.Rules.Add(NewRule("=[CurrentValue] >", Color.Red, "Price"));
            model.Rules.Add(NewRule("=[NoSuchField] > 1", Color.Red, "Price"));
            model.AttachObject(view);

            Assert.Null(view.Format(1, "Price"));
        }

        [Fact]
        public void GradientRulesScaleBetweenTheLowestAndHighestValue()
        {
            var view = Products();
            var model = new RulesModel();
            var style = new ItemStyle { Gradient = new GradientSettings() };
            style.Gradient.BackgroundPoints = new[]
            {
                new GradientPoint(GradientPointType.MinValue) { Color = Color.White },
                new GradientPoint(GradientPointType.MaxValue) { Color = Color.Red },
            };
            var rule = new Rule { Expression = "=true", Style = style };
            rule.AppliesTo.Add(new FieldRange("[Price]"));
            model.Rules.Add(rule);
            model.AttachObject(view);

            Assert.Equal(Color.White.ToArgb(), view.Format(0, "Price").BackColor.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), view.Format(1, "Price").BackColor.ToArgb());
            // 7 lies 3.5/8.5 of the way from 3.5 to 12: white blended that far towards red.
            Assert.Equal(149, view.Format(2, "Price").BackColor.G);
        }

        [Fact]
        public void AGradientRuleAddsItsGradientToAnEarlierRulesStyle()
        {
            // The earlier matching rule has no gradient: the merge gave it an empty one, and the later rule's colours were lost.
            var view = Products();
            var model = new RulesModel();
            var first = NewRule("=true", Color.Empty, "Price");
            first.Style.FontStyle = FontStyle.Bold;
            var style = new ItemStyle { Gradient = new GradientSettings() };
            style.Gradient.BackgroundPoints = new[]
            {
                new GradientPoint(GradientPointType.MinValue) { Color = Color.White },
                new GradientPoint(GradientPointType.MaxValue) { Color = Color.Red },
            };
            var second = new Rule { Expression = "=true", Style = style };
            second.AppliesTo.Add(new FieldRange("[Price]"));
            model.Rules.Add(first);
            model.Rules.Add(second);
            model.AttachObject(view);

            Assert.Equal(FontStyle.Bold, view.Format(1, "Price").FontStyle);
            Assert.Equal(Color.Red.ToArgb(), view.Format(1, "Price").BackColor.ToArgb());
            Assert.Equal(Color.White.ToArgb(), view.Format(0, "Price").BackColor.ToArgb());
        }
    }
}
