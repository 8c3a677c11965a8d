// Evaluates expressions with the expression editor's engine model (the one the WinForms editor
// control drives) against a small list of orders; the editor's UI is not in the build yet.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.ExpressionEditor.Model;

class Order
{
    public string Customer { get; set; }
    public double Price { get; set; }
    public int Quantity { get; set; }
}

static class Program
{
    static void Main(string[] args)
    {
        var orders = new List<Order>
        {
            new Order { Customer = "Alice", Price = 12.5, Quantity = 4 },
            new Order { Customer = "Bob", Price = 3, Quantity = 10 },
        };
        var model = new ExpressionEditorModel { DataSource = orders, ItemContext = orders[0] };
        Console.WriteLine("Fields: " + string.Join(", ", model.GetExpressionItems().Where(i => i.ItemType == C1.ExpressionEditor.Engine.ItemType.Field).Select(i => i.Name)));

        var expressions = args.Length > 0 ? args : new[]
        {
            "[Price] * [Quantity]",
            "UCase([Customer]) & \" ordered \" & [Quantity]",
            "Sum([Price] * [Quantity])",
            "Iif([Price] > 10, \"expensive\", \"cheap\")",
            "1 + (2 * ",
        };
        foreach (var text in expressions)
        {
            model.Expression = text;
            object result;
            if (model.TryEvaluate(out result))
                Console.WriteLine("{0} = {1}", text, result);
            else
                Console.WriteLine("{0} : {1}", text, string.Join("; ", model.GetErrors().Select(e => e.FullMessage)));
        }
    }
}
