// The expressions of calculated fields and group keys: literals, column names (plain or in brackets), Page and
// Pages, the operators & + - * / Mod, comparisons, And/Or/Not, and functions, with the aggregates Sum, Count, Avg,
// Min and Max taken over the records of the current scope (the group being headed or footed, or the whole report).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace C1.C1Report
{
	/// <summary>What an expression is evaluated against.</summary>
	internal class EvalContext
	{
		public DataTable Table;
		public DataRow Row;
		public IList<DataRow> Scope;
		public int Page;
		public int Pages;
		public C1Report Report;
	}

	/// <summary>A parsed expression.</summary>
	internal sealed class ReportExpression
	{
		delegate object Node(EvalContext ctx);

		readonly Node _root;
		readonly string _text;
		List<string> _tokens;
		int _pos;

		ReportExpression(string text)
		{
			_text = text;
			_tokens = Tokenize(text);
			_pos = 0;
			_root = ParseOr();
			if (_pos < _tokens.Count)
				throw new FormatException(string.Format("Unexpected '{0}' in expression '{1}'.", _tokens[_pos], text));
			_tokens = null;
		}

		static readonly Dictionary<string, ReportExpression> s_cache = new Dictionary<string, ReportExpression>();

		public static ReportExpression Parse(string text)
		{
			lock (s_cache)
			{
				ReportExpression e;
				if (!s_cache.TryGetValue(text, out e))
					s_cache[text] = e = new ReportExpression(text);
				return e;
			}
		}

		public object Evaluate(EvalContext ctx)
		{
			return _root(ctx);
		}

		#region tokens
		static List<string> Tokenize(string s)
		{
			List<string> list = new List<string>();
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				int start = i;
				if (c == '"')
				{
					StringBuilder sb = new StringBuilder("\"");
					i++;
					while (i < s.Length)
					{
						if (s[i] == '"')
						{
							if (i + 1 < s.Length && s[i + 1] == '"') { sb.Append('"'); i += 2; continue; }
							break;
						}
						sb.Append(s[i++]);
					}
					if (i >= s.Length) throw new FormatException("Unterminated string in expression '" + s + "'.");
					i++;
					list.Add(sb.ToString());
					continue;
				}
				if (c == '[')
				{
					int end = s.IndexOf(']', i);
					if (end < 0) throw new FormatException("Missing ']' in expression '" + s + "'.");
					list.Add(s.Substring(i, end - i + 1));
					i = end + 1;
					continue;
				}
				if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
				{
					while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
					list.Add(s.Substring(start, i - start));
					continue;
				}
				if (char.IsLetter(c) || c == '_')
				{
					while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '.')) i++;
					list.Add(s.Substring(start, i - start));
					continue;
				}
				if ((c == '<' || c == '>') && i + 1 < s.Length && (s[i + 1] == '=' || (c == '<' && s[i + 1] == '>')))
				{
					list.Add(s.Substring(i, 2));
					i += 2;
					continue;
				}
				if ("+-*/&(),=<>".IndexOf(c) >= 0)
				{
					list.Add(c.ToString());
					i++;
					continue;
				}
				throw new FormatException(string.Format("Unexpected '{0}' in expression '{1}'.", c, s));
			}
			return list;
		}

		string Peek { get { return _pos < _tokens.Count ? _tokens[_pos] : null; } }

		bool Accept(string token)
		{
			if (_pos < _tokens.Count && string.Equals(_tokens[_pos], token, StringComparison.OrdinalIgnoreCase))
			{
				_pos++;
				return true;
			}
			return false;
		}

		void Expect(string token)
		{
			if (!Accept(token))
				throw new FormatException(string.Format("'{0}' expected in expression '{1}'.", token, _text));
		}
		#endregion

		#region grammar
		Node ParseOr()
		{
			Node left = ParseAnd();
			while (Accept("Or"))
			{
				Node l = left, r = ParseAnd();
				left = ctx => ToBool(l(ctx)) || ToBool(r(ctx));
			}
			return left;
		}

		Node ParseAnd()
		{
			Node left = ParseNot();
			while (Accept("And"))
			{
				Node l = left, r = ParseNot();
				left = ctx => ToBool(l(ctx)) && ToBool(r(ctx));
			}
			return left;
		}

		Node ParseNot()
		{
			if (Accept("Not"))
			{
				Node n = ParseNot();
				return ctx => !ToBool(n(ctx));
			}
			return ParseCompare();
		}

		Node ParseCompare()
		{
			Node left = ParseConcat();
			string op = Peek;
			if (op == "=" || op == "<>" || op == "<" || op == ">" || op == "<=" || op == ">=")
			{
				_pos++;
				Node l = left, r = ParseConcat();
				return ctx =>
				{
					int c = CompareValues(l(ctx), r(ctx));
					switch (op)
					{
						case "=": return c == 0;
						case "<>": return c != 0;
						case "<": return c < 0;
						case ">": return c > 0;
						case "<=": return c <= 0;
						default: return c >= 0;
					}
				};
			}
			return left;
		}

		Node ParseConcat()
		{
			Node left = ParseAdd();
			while (Accept("&"))
			{
				Node l = left, r = ParseAdd();
				left = ctx => ToText(l(ctx)) + ToText(r(ctx));
			}
			return left;
		}

		Node ParseAdd()
		{
			Node left = ParseMul();
			while (Peek == "+" || Peek == "-")
			{
				bool plus = _tokens[_pos++] == "+";
				Node l = left, r = ParseMul();
				left = ctx =>
				{
					object a = l(ctx), b = r(ctx);
					if (plus && (IsText(a) || IsText(b)))
						return ToText(a) + ToText(b);
					if (IsNull(a) || IsNull(b)) return null;
					return plus ? ToNumber(a) + ToNumber(b) : ToNumber(a) - ToNumber(b);
				};
			}
			return left;
		}

		Node ParseMul()
		{
			Node left = ParseUnary();
			while (Peek == "*" || Peek == "/" || string.Equals(Peek, "Mod", StringComparison.OrdinalIgnoreCase))
			{
				string op = _tokens[_pos++];
				Node l = left, r = ParseUnary();
				left = ctx =>
				{
					object a = l(ctx), b = r(ctx);
					if (IsNull(a) || IsNull(b)) return null;
					double x = ToNumber(a), y = ToNumber(b);
					return op == "*" ? x * y : op == "/" ? x / y : x % y;
				};
			}
			return left;
		}

		Node ParseUnary()
		{
			if (Accept("-"))
			{
				Node n = ParseUnary();
				return ctx => { object v = n(ctx); return IsNull(v) ? null : (object)(-ToNumber(v)); };
			}
			if (Accept("+"))
				return ParseUnary();
			return ParsePrimary();
		}

		Node ParsePrimary()
		{
			string t = Peek;
			if (t == null)
				throw new FormatException("Incomplete expression '" + _text + "'.");
			_pos++;
			if (t == "(")
			{
				Node n = ParseOr();
				Expect(")");
				return n;
			}
			if (t[0] == '"')
			{
				string s = t.Substring(1);
				return ctx => s;
			}
			if (char.IsDigit(t[0]) || t[0] == '.')
			{
				double d = double.Parse(t, CultureInfo.InvariantCulture);
				return ctx => d;
			}
			if (t[0] == '[')
			{
				string name = t.Substring(1, t.Length - 2);
				return ctx => ColumnValue(ctx, name, true);
			}
			if (char.IsLetter(t[0]) || t[0] == '_')
			{
				if (Peek == "(")
				{
					_pos++;
					return ParseFunction(t);
				}
				return ParseName(t);
			}
			throw new FormatException(string.Format("Unexpected '{0}' in expression '{1}'.", t, _text));
		}

		Node ParseName(string name)
		{
			switch (name.ToLowerInvariant())
			{
				case "page": return ctx => (double)ctx.Page;
				case "pages": return ctx => (double)ctx.Pages;
				case "true": return ctx => true;
				case "false": return ctx => false;
				case "null": return ctx => null;
				case "now": return ctx => DateTime.Now;
				case "date": return ctx => DateTime.Today;
				case "reportname": return ctx => ctx.Report != null ? ctx.Report.ReportName : null;
			}
			return ctx => ColumnValue(ctx, name, false);
		}

		static object ColumnValue(EvalContext ctx, string name, bool bracketed)
		{
			if (ctx.Table != null)
			{
				int col = ctx.Table.Columns.IndexOf(name);
				if (col >= 0)
				{
					if (ctx.Row == null) return null;
					object v = ctx.Row[col];
					return v == DBNull.Value ? null : v;
				}
			}
			throw new ArgumentException(string.Format("'{0}' is not a column of the report's data.", name));
		}

		Node ParseFunction(string name)
		{
			string lower = name.ToLowerInvariant();
			List<Node> args = new List<Node>();
			bool countAll = false;
			if (lower == "count" && Peek == "*")
			{
				_pos++;
				countAll = true;
			}
			else if (Peek != ")")
			{
				do args.Add(ParseOr()); while (Accept(","));
			}
			Expect(")");
			switch (lower)
			{
				case "sum":
				case "avg":
				case "min":
				case "max":
				case "count":
					return Aggregate(lower, countAll ? null : Arg(args, 0, name));
				case "iif":
					{
						Node c = Arg(args, 0, name), a = Arg(args, 1, name), b = Arg(args, 2, name);
						return ctx => ToBool(c(ctx)) ? a(ctx) : b(ctx);
					}
				case "format":
					{
						Node v = Arg(args, 0, name);
						Node f = args.Count > 1 ? args[1] : null;
						return ctx => FormatValue(v(ctx), f != null ? ToText(f(ctx)) : null);
					}
				case "ucase": { Node v = Arg(args, 0, name); return ctx => ToText(v(ctx)).ToUpperInvariant(); }
				case "lcase": { Node v = Arg(args, 0, name); return ctx => ToText(v(ctx)).ToLowerInvariant(); }
				case "trim": { Node v = Arg(args, 0, name); return ctx => ToText(v(ctx)).Trim(); }
				case "len": { Node v = Arg(args, 0, name); return ctx => (double)ToText(v(ctx)).Length; }
				case "cstr": { Node v = Arg(args, 0, name); return ctx => ToText(v(ctx)); }
				case "cdbl": { Node v = Arg(args, 0, name); return ctx => ToNumber(v(ctx)); }
				case "left":
					{
						Node v = Arg(args, 0, name), n = Arg(args, 1, name);
						return ctx => { string s = ToText(v(ctx)); return s.Substring(0, Math.Min(s.Length, (int)ToNumber(n(ctx)))); };
					}
				case "right":
					{
						Node v = Arg(args, 0, name), n = Arg(args, 1, name);
						return ctx => { string s = ToText(v(ctx)); int k = Math.Min(s.Length, (int)ToNumber(n(ctx))); return s.Substring(s.Length - k); };
					}
				case "round":
					{
						Node v = Arg(args, 0, name);
						Node d = args.Count > 1 ? args[1] : null;
						return ctx => Math.Round(ToNumber(v(ctx)), d != null ? (int)ToNumber(d(ctx)) : 0, MidpointRounding.AwayFromZero);
					}
			}
			throw new FormatException(string.Format("Unknown function '{0}' in expression '{1}'.", name, _text));
		}

		Node Arg(List<Node> args, int index, string function)
		{
			if (index >= args.Count)
				throw new FormatException(string.Format("Too few arguments to '{0}' in expression '{1}'.", function, _text));
			return args[index];
		}

		// the aggregate of arg over the scope's records; nulls are skipped (Count(*) counts every record)
		static Node Aggregate(string kind, Node arg)
		{
			return ctx =>
			{
				IList<DataRow> rows = ctx.Scope ?? new DataRow[0];
				DataRow saved = ctx.Row;
				int count = 0;
				double sum = 0;
				object best = null;
				try
				{
					foreach (DataRow row in rows)
					{
						ctx.Row = row;
						if (arg == null) { count++; continue; }
						object v = arg(ctx);
						if (IsNull(v)) continue;
						count++;
						if (kind == "min" || kind == "max")
						{
							int c = best == null ? 0 : CompareValues(v, best);
							if (best == null || (kind == "min" ? c < 0 : c > 0)) best = v;
						}
						else if (kind != "count")
							sum += ToNumber(v);
					}
				}
				finally
				{
					ctx.Row = saved;
				}
				switch (kind)
				{
					case "count": return (double)count;
					case "sum": return sum;
					case "avg": return count == 0 ? null : (object)(sum / count);
					default: return best;
				}
			};
		}
		#endregion

		#region values
		static bool IsNull(object v) { return v == null || v == DBNull.Value; }

		static bool IsText(object v) { return v is string || v is char; }

		internal static double ToNumber(object v)
		{
			if (IsNull(v)) return 0;
			if (v is bool) return (bool)v ? -1 : 0;
			if (v is string)
			{
				double d;
				if (double.TryParse((string)v, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) return d;
				throw new FormatException(string.Format("'{0}' is not a number.", v));
			}
			return Convert.ToDouble(v, CultureInfo.InvariantCulture);
		}

		static bool ToBool(object v)
		{
			if (IsNull(v)) return false;
			if (v is bool) return (bool)v;
			if (v is string) { bool b; if (bool.TryParse((string)v, out b)) return b; }
			return ToNumber(v) != 0;
		}

		internal static string ToText(object v)
		{
			if (IsNull(v)) return string.Empty;
			if (v is bool) return (bool)v ? "True" : "False";
			return Convert.ToString(v, CultureInfo.CurrentCulture);
		}

		static bool IsNumber(object v)
		{
			return v is double || v is float || v is decimal || v is int || v is long || v is short || v is byte || v is uint || v is ulong || v is ushort || v is sbyte;
		}

		internal static int CompareValues(object a, object b)
		{
			if (IsNull(a)) return IsNull(b) ? 0 : -1;
			if (IsNull(b)) return 1;
			if (IsNumber(a) && IsNumber(b)) return ToNumber(a).CompareTo(ToNumber(b));
			if (a is DateTime && b is DateTime) return ((DateTime)a).CompareTo((DateTime)b);
			if (IsNumber(a) || IsNumber(b))
			{
				double x, y;
				if (double.TryParse(ToText(a), NumberStyles.Any, CultureInfo.CurrentCulture, out x) &&
					double.TryParse(ToText(b), NumberStyles.Any, CultureInfo.CurrentCulture, out y))
					return x.CompareTo(y);
			}
			return string.Compare(ToText(a), ToText(b), StringComparison.CurrentCultureIgnoreCase);
		}

		internal static string FormatValue(object v, string format)
		{
			if (IsNull(v)) return string.Empty;
			if (!string.IsNullOrEmpty(format))
			{
				IFormattable f = v as IFormattable;
				if (f != null)
					return f.ToString(format, CultureInfo.CurrentCulture);
			}
			if (v is double)
			{
				// whole numbers print without a fraction
				double d = (double)v;
				return d.ToString(CultureInfo.CurrentCulture);
			}
			return ToText(v);
		}
		#endregion
	}
}
