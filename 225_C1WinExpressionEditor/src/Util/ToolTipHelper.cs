using C1.ExpressionEditor.Engine;
using C1.Win.ExpressionEditor.UI;

namespace C1.Win.ExpressionEditor.Util
{
	internal static class ToolTipHelper
	{
		/// <summary>
		/// Gets the tool tip for error.
		/// </summary>
		/// <param name="error">The error.</param>
		/// <returns>Tool tip for error</returns>
		internal static string GetErrorToolTip(ErrorInfo error)
		{
			return error.Message;
		}

		/// <summary>
		/// Gets the tool tip for tolken item
		/// </summary>
		/// <param name="item">The expression item.</param>
		/// <param name="styles">The textbox syntax styles</param>
		/// <returns>Tool tip for item description</returns>
		internal static string GetDescriptionToolTip(ExpressionItem item, SyntaxStyles styles)
		{
			// create definition with underlined name
			string definition = item.Definition;
			// Definition must contain Name, since otherwise IndexOf returns -1 and Substring
			// throws. Only the first occurrence is coloured.
			int substrIndex = definition.IndexOf(item.Name);
			string def1 = definition.Substring(0, substrIndex);
			string def2 = definition.Substring(substrIndex + item.Name.Length);

			// Output uses <font> markup to colour the name and <br> to start the description line.
			return def1 + "<font color=\"" + GetColorName(item, styles) + "\">" + item.Name + "</font>" + def2 + "<br>" + item.Description;
		}

		/// <summary>
		/// Gets the tool tip for function item with his arguments
		/// </summary>
		/// <param name="item">The expression item.</param>
		/// <param name="styles">The textbox syntax styles</param>
		/// <param name="argNum">The number of currently entered argument</param>
		/// <returns>Tool tip for function with arguments description</returns>
		internal static string GetFuncDescriptionToolTip(ExpressionItem item, SyntaxStyles styles, int argNum)
		{
			string definition = string.Empty;
			var funcArgs = item.Arguments;
			int count = funcArgs.Count;
			for (int i = 0; i < count; i++)
			{
				// argNum is zero-based and the matching argument is set in bold. An out-of-range
				// argNum bolds nothing and adds no description line.
				definition += (argNum == i) ? "<b>" + funcArgs[i].Name + "</b>" : funcArgs[i].Name;
				if (i != count - 1)
				{
					definition += ", ";
				}
			}
			if (item.IsMultiArguments)
			{
				// Repeats the last argument name with an N suffix, so arguments x, y give "x,
				// y...yN". This needs at least one argument.
				definition += "..." + funcArgs[count - 1].Name + "N";
			}
			string result = "<font color=\"" + GetColorName(item, styles) + "\">" + item.Name + "</font>(" + definition + ")";
			if ((funcArgs.Count > argNum) && (argNum >= 0))
			{
				result += "<br>" + funcArgs[argNum].Description;
			}
			return result;
		}

		private static string GetColorName(ExpressionItem item, SyntaxStyles styles)
		{
			// Black is used when the matching style has no colour or the item type matches none of
			// these cases.
			var color = System.Drawing.Color.FromArgb(0x00, 0x00, 0x00);
			switch (item.ItemType)
			{
				case ItemType.Field:
					if (!styles.Field.ForeColor.IsEmpty)
						color = styles.Field.ForeColor;
					break;
				case ItemType.Constant:
					if (!styles.Constant.ForeColor.IsEmpty)
						color = styles.Constant.ForeColor;
					break;
				case ItemType.Operator:
					if (!styles.Operator.ForeColor.IsEmpty)
						color = styles.Operator.ForeColor;
					break;
				case ItemType.AggregateFuncs:
				case ItemType.TextFuncs:
				case ItemType.DateTimeFuncs:
				case ItemType.LogicalFuncs:
				case ItemType.MathFuncs:
				case ItemType.ConvertFuncs:
					if (!styles.Function.ForeColor.IsEmpty)
						color = styles.Function.ForeColor;
					break;
				default:
					break;
			}

			// Named colours are written by name, and others as '#' plus the ARGB hex from
			// Color.Name. The default black therefore gives "#ff000000".
			return (color.IsNamedColor ? "" : "#") + color.Name;
		}
	}
}
