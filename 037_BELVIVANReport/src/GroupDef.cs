#nullable disable

using BELVIVAN.Report.ScriptEngine;
using System.Collections.Generic;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Describes one grouping level: its key, sort and filter expressions, together with their
	/// compiled ExpressionInfo forms.
	/// </summary>
	internal class GroupDef
	{
		#region variable to compare with group independently of order

		public object Source;
		public string GroupName;
		public string Expression;
		public SortEnum Sorting;
		public string FilterExpression;
		public string SortExpression;
		/// <summary>
		/// The value compared against the filter result to drop a group.
		/// </summary>
		public object FilterOutValue;
		public ExpressionInfo ExpressionInfo;
		public ExpressionInfo FilterExpressionInfo;
		public ExpressionInfo SortExpressionInfo;
		#endregion
	}

	/// <summary>
	/// Define list of <see cref="GroupDef"/>
	/// </summary>
	internal class GroupDefList : List<GroupDef>
	{
		/// <summary>
		/// True if this list contains one or more group definitions that contain a group filter expression.
		/// </summary>
		public bool HasFilterExpressions;
		/// <summary>
		/// True if this list contains one or more group definitions that contain a group sort expression.
		/// </summary>
		public bool HasSortExpressions;
	}
}
