// The XLS exporter of the print documents (in no part; 217's XlsExportProvider creates it), written from the callers
// of what it shares with 062's XlsMetaBook: reading a cell text in the current culture into its invariant form for
// number and date detection, and the spreadsheet currency format of a culture. Its exporter half (public, on the
// library's ComplexExporter) is in ../Providers.cs.
using System;
using System.Globalization;
using System.Text;

namespace C1.FenleVel.Export
{
	partial class XlsExporter
	{
		/// <summary>
		/// The text of a value of <paramref name="type"/> written in the current culture, in the invariant culture: for a
		/// number the group separators go and the decimal separator becomes "." (a currency symbol or "%" stays); for a date
		/// "M/d/yyyy", with " H:m:s" after it when it has a time of day. A text that is no such value comes back trimmed.
		/// </summary>
		internal static string ToText(string text, Type type)
		{
			if (text == null)
				return string.Empty;
			text = text.Trim();
			if (type == typeof(DateTime))
			{
				DateTime date;
				if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date))
					return text;
				string format = date.TimeOfDay == TimeSpan.Zero ? "M/d/yyyy" : "M/d/yyyy H:m:s";
				return date.ToString(format, CultureInfo.InvariantCulture);
			}
			if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
			{
				NumberFormatInfo current = NumberFormatInfo.CurrentInfo;
				string group = current.NumberGroupSeparator;
				if (group.Length > 0 && group != current.NumberDecimalSeparator)
					text = text.Replace(group, string.Empty);
				// A no-break space is the group separator that a space stands for.
				if (group == "\u00a0")
					text = text.Replace(" ", string.Empty);
				if (current.NumberDecimalSeparator != NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
					text = text.Replace(current.NumberDecimalSeparator, NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
			}
			return text;
		}

		/// <summary>
		/// The spreadsheet format of currency amounts in the culture <paramref name="info"/> describes: its symbol (quoted)
		/// before or after the grouped amount with its digits, as its positive pattern has it; negative amounts in
		/// parentheses or after a minus, as its negative pattern has it.
		/// </summary>
		internal static string GetCurrencyFormat(NumberFormatInfo info)
		{
			string amount = "#,##0";
			if (info.CurrencyDecimalDigits > 0)
				amount += "." + new string('0', info.CurrencyDecimalDigits);
			string symbol = "\"" + info.CurrencySymbol.Replace("\"", "\"\"") + "\"";
			string positive;
			switch (info.CurrencyPositivePattern)
			{
				case 1: positive = amount + symbol; break;
				case 2: positive = symbol + " " + amount; break;
				case 3: positive = amount + " " + symbol; break;
				default: positive = symbol + amount; break;
			}
			// Patterns 0, 4, 14 and 15 put negative amounts in parentheses; the others have a minus.
			int negativePattern = info.CurrencyNegativePattern;
			bool parentheses = negativePattern == 0 || negativePattern == 4 || negativePattern == 14 || negativePattern == 15;
			StringBuilder sb = new StringBuilder(positive);
			sb.Append(';');
			sb.Append(parentheses ? "(" + positive + ")" : "-" + positive);
			return sb.ToString();
		}
	}
}
