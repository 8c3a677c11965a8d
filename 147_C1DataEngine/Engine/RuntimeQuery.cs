using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Definition of a query: its base tables (tables or other queries), result columns, range
    /// conditions and join conditions. Column names are "Table.Column".
    /// </summary>
    public class RuntimeQuery
    {
        public string name;
        public string[] tables;
        public RuntimeColumn[] columns;
        public RuntimeRangeCondition[] range;
        public RuntimeJoinCondition[] joins;
    }

    /// <summary>
    /// A result column: a column, an aggregate of one (Sum, Avg, Count, First, Last, Max, Min), a date
    /// part of one (Year ... Millisecond, DayOfYear, DayOfWeek) or arithmetic on two (Add, Sub, Mul, Div).
    /// Without an alias, it is named after its column, prefixed by its operation.
    /// </summary>
    public class RuntimeColumn
    {
        public string[] names;
        public string operation;
        public string alias;

        public RuntimeColumn()
        {
        }

        public RuntimeColumn(string name, string operation, string alias) : this(new[] { name }, operation, alias)
        {
        }

        public RuntimeColumn(string[] names, string operation, string alias)
        {
            this.names = names;
            this.operation = operation;
            this.alias = alias;
        }

        internal string ResultName => alias ?? operation + names[0].Substring(names[0].LastIndexOf('.') + 1);
    }

    /// <summary>
    /// Condition on one column: its operations (Eq, Ne, Gt, Gte, Lt, Lte, Cnt, Bw, Ew) must all hold,
    /// an "Or" operation starting another group of operations that may hold instead.
    /// </summary>
    public class RuntimeRangeCondition
    {
        public string name;
        public RuntimeRangeExpression[] expr;
    }

    public class RuntimeRangeExpression
    {
        public string operation;
        public object operand;

        public RuntimeRangeExpression()
        {
        }

        public RuntimeRangeExpression(string operation, object operand)
        {
            this.operation = operation;
            this.operand = operand;
        }
    }

    /// <summary>
    /// Joins the rows of two base tables whose columns "from" and "to" hold equal values.
    /// </summary>
    public class RuntimeJoinCondition
    {
        public string from;
        public string to;
    }

    /// <summary>
    /// A column of a table or query, to build conditions on.
    /// </summary>
    public class Column
    {
        internal Column(string source, string name)
        {
            Source = source;
            Name = name;
        }

        /// <summary>Table or query that holds the column.</summary>
        public string Source { get; }

        public string Name { get; }

        public ColumnCondition Eq(object value) => new ColumnCondition(this).Eq(value);
        public ColumnCondition Ne(object value) => new ColumnCondition(this).Ne(value);
        public ColumnCondition Gt(object value) => new ColumnCondition(this).Gt(value);
        public ColumnCondition Gte(object value) => new ColumnCondition(this).Gte(value);
        public ColumnCondition Lt(object value) => new ColumnCondition(this).Lt(value);
        public ColumnCondition Lte(object value) => new ColumnCondition(this).Lte(value);
        public ColumnCondition Cnt(object value) => new ColumnCondition(this).Cnt(value);
        public ColumnCondition Bw(object value) => new ColumnCondition(this).Bw(value);
        public ColumnCondition Ew(object value) => new ColumnCondition(this).Ew(value);
    }

    /// <summary>
    /// Operations on one column, chained as in <see cref="RuntimeRangeCondition"/>: Gt(2).Lt(5) holds
    /// between 2 and 5, Eq(1).Or().Eq(2) for 1 or 2.
    /// </summary>
    public class ColumnCondition
    {
        internal readonly Column Column;
        internal readonly RuntimeRangeExpression[] Expressions;

        internal ColumnCondition(Column column, params RuntimeRangeExpression[] expressions)
        {
            Column = column;
            Expressions = expressions;
        }

        ColumnCondition With(string operation, object value) => new ColumnCondition(Column, Expressions.Concat(new[] { new RuntimeRangeExpression(operation, value) }).ToArray());

        public ColumnCondition Eq(object value) => With("Eq", value);
        public ColumnCondition Ne(object value) => With("Ne", value);
        public ColumnCondition Gt(object value) => With("Gt", value);
        public ColumnCondition Gte(object value) => With("Gte", value);
        public ColumnCondition Lt(object value) => With("Lt", value);
        public ColumnCondition Lte(object value) => With("Lte", value);
        public ColumnCondition Cnt(object value) => With("Cnt", value);
        public ColumnCondition Bw(object value) => With("Bw", value);
        public ColumnCondition Ew(object value) => With("Ew", value);
        public ColumnCondition Or() => Expressions.LastOrDefault()?.operation == "Or" ? this : With("Or", null);

        internal RuntimeRangeCondition ToRange() => new RuntimeRangeCondition { name = Column.Source + "." + Column.Name, expr = Expressions };
    }

    /// <summary>
    /// Column conditions that must all hold.
    /// </summary>
    public class Condition
    {
        internal readonly List<ColumnCondition> Conditions;

        public Condition(ColumnCondition condition)
        {
            Conditions = new List<ColumnCondition> { condition };
        }

        public static Condition operator +(Condition condition, ColumnCondition columnCondition)
        {
            var result = new Condition(columnCondition);
            result.Conditions.InsertRange(0, condition.Conditions);
            return result;
        }
    }
}
