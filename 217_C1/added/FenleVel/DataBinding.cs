// The data binding classes 217's NativeSerializer (src/FenleVel/NativeSerialization/NativeSerializer.cs) registers and
// no part held. This engine binds no data (the document's data schema, the C1DataSchema of DocumentOptions.cs, holds no data
// source), so they hold what their names tell and bind nothing; none of them is written into a document here.
using System.Collections.Generic;

namespace C1.FenleVel.DataBinding
{
	/// <summary>An expression's text (a script; no script is run in this engine).</summary>
	public class Expression
	{
		public Expression()
		{
		}

		public Expression(string text)
		{
			Text = text;
		}

		/// <summary>The expression's text.</summary>
		public string Text { get; set; }
	}

	/// <summary>A sort expression: the value to sort by and its direction.</summary>
	public class SortExpression : Expression
	{
		/// <summary>Whether the order is descending.</summary>
		public bool Descending { get; set; }
	}

	/// <summary>The sort expressions of a binding, in order.</summary>
	public class Sorting
	{
		private readonly List<SortExpression> _expressions = new List<SortExpression>();

		public List<SortExpression> Expressions { get { return _expressions; } }
	}

	/// <summary>The expression a binding groups its records by.</summary>
	public class Grouping
	{
		public Expression Expression { get; set; }
	}

	/// <summary>The binding of a render object to the records of a data set.</summary>
	public class C1DataBinding
	{
		/// <summary>The data set the records come from (none: not bound).</summary>
		public DataSet DataSource { get; set; }

		public Grouping Grouping { get; set; }

		public Sorting Sorting { get; set; }
	}

	/// <summary>A parameter of a query.</summary>
	public class QueryParameter
	{
		public string Name { get; set; }

		public object Value { get; set; }
	}

	/// <summary>A query's text and parameters.</summary>
	public class Query
	{
		private readonly List<QueryParameter> _parameters = new List<QueryParameter>();

		public string Text { get; set; }

		public List<QueryParameter> Parameters { get { return _parameters; } }
	}

	/// <summary>A data source's connection.</summary>
	public class DataSource
	{
		public string Name { get; set; }

		public string ConnectionString { get; set; }
	}

	/// <summary>A field of a data set.</summary>
	public class DataSetField
	{
		public string Name { get; set; }
	}

	/// <summary>A data set: a query over a data source and its fields.</summary>
	public class DataSet
	{
		private readonly List<DataSetField> _fields = new List<DataSetField>();

		public string Name { get; set; }

		public DataSource DataSource { get; set; }

		public Query Query { get; set; }

		public List<DataSetField> Fields { get { return _fields; } }
	}

	/// <summary>A field of a record.</summary>
	public class Field
	{
		public string Name { get; set; }

		public object Value { get; set; }
	}

	/// <summary>An aggregate of an expression over the records of a data set.</summary>
	public class Aggregate
	{
		public string Name { get; set; }

		public Expression Expression { get; set; }

		public DataSet DataSet { get; set; }
	}

	partial class C1DataSchema
	{
		/// <summary>A schema of no document (the native serializer creates the schema before reading it).</summary>
		public C1DataSchema()
			: this(null)
		{
		}
	}
}
