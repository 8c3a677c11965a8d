// The lengths of the print document engine (src/TalreNex), which no part holds, written from their callers: a Unit
// (the length of a coordinate or size of a render object, a line width) holds a LengthBase: an absolute length
// (LengthAbs: a value and its unit), the automatic length (LengthAuto), a reference to a dimension of the parent or of
// the object itself (LengthRef: "parent.width", "self.height") or an expression over them (LengthExp: + - * / %,
// brackets, min/max), parsed from strings such as "1in", "auto", "50%", "100%parent" or "parent.width - 2mm".
// The binary writer (src/TalreNex/NativeSerialization/C1BinaryWriter.cs) stores them by their parts.
// Resolve turns a length into points for the layout (see Layout.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using C1.TalreNex.NativeSerialization;

namespace C1.TalreNex
{
	/// <summary>The dimension a LengthRef refers to.</summary>
	internal enum DimensionEnum
	{
		Left,
		Top,
		Right,
		Bottom,
		Width,
		Height,
	}

	/// <summary>What the lengths of one object are resolved against (all values in points).</summary>
	internal sealed class LengthResolver
	{
		public double ParentWidth;
		public double ParentHeight;
		public double SelfWidth;
		public double SelfHeight;
		/// <summary>The value 100% stands for (the parent's width for horizontal lengths, its height for vertical ones).</summary>
		public double PercentBase;
		/// <summary>The font size (points) em and ex lengths are measured by.</summary>
		public double FontSize = 10;
		/// <summary>The unit of plain numbers (UnitTypeEnum.Default): the document's default unit.</summary>
		public UnitTypeEnum DefaultUnit = UnitTypeEnum.Inch;
		/// <summary>The resolution of pixel lengths.</summary>
		public double Dpi = 96;

		/// <summary>The value of <paramref name="dimension"/> of the parent (self: of the object).</summary>
		public double GetDimension(bool self, DimensionEnum dimension)
		{
			switch (dimension)
			{
				case DimensionEnum.Width:
				case DimensionEnum.Right:
					return self ? SelfWidth : ParentWidth;
				case DimensionEnum.Height:
				case DimensionEnum.Bottom:
					return self ? SelfHeight : ParentHeight;
				default:
					return 0;
			}
		}
	}

	internal abstract class LengthBase
	{
		/// <summary>The length in points, resolved against <paramref name="resolver"/>.</summary>
		internal abstract double Resolve(LengthResolver resolver);

		/// <summary>Parses a length: "auto", an absolute length ("1in", "2.5mm", "3"), a reference ("parent.width",
		/// "self.height") or an expression over them.</summary>
		public static LengthBase Parse(string s)
		{
			if (s == null || s.Trim().Length == 0)
				throw new FormatException(Strings.LengthBase.Errors.EmptyString);
			s = s.Trim();
			if (string.Equals(s, "auto", StringComparison.OrdinalIgnoreCase))
				return LengthAuto.Value;
			LengthAbs abs;
			if (LengthAbs.TryParse(s, out abs))
				return abs;
			LengthRef lref;
			if (LengthRef.TryParse(s, out lref))
				return lref;
			try
			{
				return LengthExp.Parse(s);
			}
			catch (FormatException ex)
			{
				throw new FormatException(string.Format(Strings.LengthBase.Errors.ParseLengthExpInvalidString, s, ex.Message));
			}
		}

		/// <summary>Parses an absolute length ("1in", "2.5mm", a plain number in the default unit).</summary>
		public static LengthAbs ParseLengthAbs(string s)
		{
			LengthAbs abs;
			if (!LengthAbs.TryParse(s, out abs))
				throw new FormatException(string.Format(Strings.LengthBase.Errors.ParseLengthAbsInvalidString, s));
			return abs;
		}

		/// <summary>Points per one <paramref name="units"/> (em/ex by the font, pixels by the resolution).</summary>
		internal static double PointsPerUnit(UnitTypeEnum units, LengthResolver resolver)
		{
			switch (units)
			{
				case UnitTypeEnum.Default: return PointsPerUnit(resolver == null ? UnitTypeEnum.Inch : resolver.DefaultUnit == UnitTypeEnum.Default ? UnitTypeEnum.Inch : resolver.DefaultUnit, resolver);
				case UnitTypeEnum.Document: return 72.0 / 300.0;
				case UnitTypeEnum.Inch: return 72.0;
				case UnitTypeEnum.Mm: return 72.0 / 25.4;
				case UnitTypeEnum.Cm: return 72.0 / 2.54;
				case UnitTypeEnum.Pica: return 12.0;
				case UnitTypeEnum.Pixel: return 72.0 / (resolver == null ? 96.0 : resolver.Dpi);
				case UnitTypeEnum.Point: return 1.0;
				case UnitTypeEnum.Twip: return 1.0 / 20.0;
				case UnitTypeEnum.InHs: return 0.72;
				case UnitTypeEnum.Display: return 0.75;
				case UnitTypeEnum.Em: return resolver == null ? 10.0 : resolver.FontSize;
				case UnitTypeEnum.Ex: return (resolver == null ? 10.0 : resolver.FontSize) / 2;
				default: throw new NotSupportedException(units.ToString());
			}
		}
	}

	/// <summary>The automatic length: the object's own content decides it.</summary>
	internal sealed class LengthAuto : LengthBase
	{
		public static readonly LengthAuto Value = new LengthAuto();

		private LengthAuto()
		{
		}

		/// <summary>An automatic length has no value of its own; the layout measures the content instead.</summary>
		internal override double Resolve(LengthResolver resolver)
		{
			return double.NaN;
		}

		public override string ToString()
		{
			return "auto";
		}
	}

	/// <summary>An absolute length: a value in a unit.</summary>
	internal sealed class LengthAbs : LengthBase
	{
		private static readonly string[] s_UnitNames = { "def", "doc", "in", "mm", "pc", "px", "pt", "tw", "inhs", "dsp", "cm", "em", "ex", "ls" };

		private readonly double _value;
		private readonly UnitTypeEnum _units;

		public LengthAbs(double value, UnitTypeEnum units)
		{
			_value = value;
			_units = units;
		}

		public double Value { get { return _value; } }

		public UnitTypeEnum Units { get { return _units; } }

		/// <summary>A zero length in the default unit counts as empty.</summary>
		public bool IsEmpty { get { return _value == 0; } }

		internal override double Resolve(LengthResolver resolver)
		{
			return _value * PointsPerUnit(_units, resolver);
		}

		/// <summary>Compares two absolute lengths by their size in points (-1, 0, 1).</summary>
		public int Compare(LengthAbs other, object document, LengthResolver resolver)
		{
			return Resolve(resolver).CompareTo(other.Resolve(resolver));
		}

		public override string ToString()
		{
			string value = _value.ToString("R", CultureInfo.InvariantCulture);
			return _units == UnitTypeEnum.Default ? value : value + s_UnitNames[(int)_units];
		}

		public override bool Equals(object obj)
		{
			LengthAbs other = obj as LengthAbs;
			return other != null && other._value == _value && other._units == _units;
		}

		public override int GetHashCode()
		{
			return _value.GetHashCode() ^ (int)_units;
		}

		/// <summary>Parses a number followed by an optional unit name ("1in", "2.5 mm", "3").</summary>
		public static bool TryParse(string s, out LengthAbs length)
		{
			length = null;
			s = s.Trim();
			int end = s.Length;
			while (end > 0 && char.IsLetter(s[end - 1]))
				end--;
			string unitName = s.Substring(end).ToLowerInvariant();
			double value;
			if (!double.TryParse(s.Substring(0, end).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return false;
			UnitTypeEnum units = UnitTypeEnum.Default;
			if (unitName.Length > 0)
			{
				int index = Array.IndexOf(s_UnitNames, unitName);
				if (index < 0)
				{
					if (unitName == "inch" || unitName == "inches")
						index = (int)UnitTypeEnum.Inch;
					else if (unitName == "point" || unitName == "points")
						index = (int)UnitTypeEnum.Point;
					else
						return false;
				}
				units = (UnitTypeEnum)index;
			}
			length = new LengthAbs(value, units);
			return true;
		}
	}

	/// <summary>A reference to a dimension of the parent or of the object itself ("parent.width", "self.height").</summary>
	internal sealed class LengthRef : LengthBase
	{
		/// <summary>One step of the reference path: the object referred to ("parent" or "self").</summary>
		internal struct Element : IC1NativeSerializable
		{
			private const int c_pidName = 1;
			private string _name;

			public Element(string name)
			{
				_name = name;
			}

			public string Name { get { return _name; } }

			void IC1NativeSerializable.Serialize(C1WriterBase writer)
			{
				writer.WriteStringProp(c_pidName, _name);
			}

			void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
			{
				while (reader.ReadProp())
				{
					if (reader.PropId == c_pidName)
						_name = reader.ReadString();
				}
			}
		}

		/// <summary>The references the engine's objects use as their defaults.</summary>
		internal static class Predefined
		{
			public static readonly Unit ParentWidth = new Unit(new LengthRef(DimensionEnum.Width, new Element("parent")));
			public static readonly Unit ParentHeight = new Unit(new LengthRef(DimensionEnum.Height, new Element("parent")));
			public static readonly Unit SelfWidth = new Unit(new LengthRef(DimensionEnum.Width, new Element("self")));
			public static readonly Unit SelfHeight = new Unit(new LengthRef(DimensionEnum.Height, new Element("self")));
		}

		private readonly DimensionEnum _dimension;
		private readonly Element[] _elements;

		public LengthRef(DimensionEnum dimension, params Element[] elements)
		{
			_dimension = dimension;
			_elements = elements;
		}

		public DimensionEnum Dimension { get { return _dimension; } }

		public Element[] Elements { get { return _elements; } }

		private bool IsSelf
		{
			get { return _elements.Length > 0 && string.Equals(_elements[_elements.Length - 1].Name, "self", StringComparison.OrdinalIgnoreCase); }
		}

		internal override double Resolve(LengthResolver resolver)
		{
			return resolver.GetDimension(IsSelf, _dimension);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Element e in _elements)
				sb.Append(e.Name).Append('.');
			return sb.Append(_dimension.ToString().ToLowerInvariant()).ToString();
		}

		/// <summary>Parses "parent.width", "self.height" (the object, then the dimension).</summary>
		public static bool TryParse(string s, out LengthRef length)
		{
			length = null;
			string[] parts = s.Trim().Split('.');
			if (parts.Length != 2)
				return false;
			string owner = parts[0].Trim().ToLowerInvariant();
			if (owner != "parent" && owner != "self")
				return false;
			DimensionEnum dimension;
			try
			{
				dimension = (DimensionEnum)Enum.Parse(typeof(DimensionEnum), parts[1].Trim(), true);
			}
			catch (ArgumentException)
			{
				return false;
			}
			length = new LengthRef(dimension, new Element(owner));
			return true;
		}
	}

	/// <summary>
	/// An expression over lengths and numbers. Elements holds it in postfix order: operands (Unit, LengthBase, double),
	/// the operators (Add, Sub, Mul, Div, Percent, UnMinus, UnPlus), Bracket after a bracketed part, and the functions
	/// (OpFunction over Min or Max with their operand count).
	/// </summary>
	internal sealed class LengthExp : LengthBase
	{
		/// <summary>An operator of the expression.</summary>
		internal sealed class Operator
		{
			private readonly string _text;

			internal Operator(string text)
			{
				_text = text;
			}

			public override string ToString()
			{
				return _text;
			}
		}

		/// <summary>A function call: its algorithm (Min or Max) and how many operands it takes.</summary>
		internal sealed class OpFunction
		{
			private readonly Operator _functionAlg;
			private readonly int _operandCount;

			public OpFunction(Operator functionAlg, int operandCount)
			{
				_functionAlg = functionAlg;
				_operandCount = operandCount;
			}

			public Operator FunctionAlg { get { return _functionAlg; } }

			public int OperandCount { get { return _operandCount; } }
		}

		public static readonly Operator Add = new Operator("+");
		public static readonly Operator Sub = new Operator("-");
		public static readonly Operator Mul = new Operator("*");
		public static readonly Operator Div = new Operator("/");
		public static readonly Operator Percent = new Operator("%");
		public static readonly Operator UnMinus = new Operator("-");
		public static readonly Operator UnPlus = new Operator("+");
		public static readonly Operator Bracket = new Operator("()");
		public static readonly Operator EmptyArg = new Operator("");
		public static readonly Operator Min = new Operator("min");
		public static readonly Operator Max = new Operator("max");

		/// <summary>The expressions the engine's objects use as their defaults.</summary>
		internal static class Predefined
		{
			/// <summary>Centred horizontally in the parent: (parent.width - self.width) / 2.</summary>
			public static readonly Unit HorzCenter = new Unit(Parse("(parent.width - self.width) / 2"));
			/// <summary>Centred vertically in the parent: (parent.height - self.height) / 2.</summary>
			public static readonly Unit VertCenter = new Unit(Parse("(parent.height - self.height) / 2"));
		}

		private readonly object[] _elements;

		public LengthExp(object[] elements)
		{
			_elements = elements;
		}

		public object[] Elements { get { return _elements; } }

		internal override double Resolve(LengthResolver resolver)
		{
			Stack<double> stack = new Stack<double>();
			foreach (object e in _elements)
			{
				if (e == Bracket || e == UnPlus)
					continue;
				if (e == EmptyArg)
					stack.Push(0);
				else if (e == UnMinus)
					stack.Push(-stack.Pop());
				else if (e == Percent)
					stack.Push(stack.Pop() * resolver.PercentBase / 100);
				else if (e == Add || e == Sub || e == Mul || e == Div)
				{
					double b = stack.Pop(), a = stack.Pop();
					stack.Push(e == Add ? a + b : e == Sub ? a - b : e == Mul ? a * b : a / b);
				}
				else if (e is OpFunction)
				{
					OpFunction f = (OpFunction)e;
					double result = f.FunctionAlg == Min ? double.PositiveInfinity : double.NegativeInfinity;
					for (int i = 0; i < f.OperandCount; i++)
					{
						double v = stack.Pop();
						result = f.FunctionAlg == Min ? Math.Min(result, v) : Math.Max(result, v);
					}
					stack.Push(result);
				}
				else if (e is Unit)
					stack.Push(((Unit)e).AsUnit.Resolve(resolver));
				else if (e is LengthBase)
					stack.Push(((LengthBase)e).Resolve(resolver));
				else
					stack.Push(Convert.ToDouble(e, CultureInfo.InvariantCulture));
			}
			if (stack.Count != 1)
				throw new FormatException(Strings.LengthExpCompiler.Errors.InvalidExpression);
			return stack.Pop();
		}

		public override string ToString()
		{
			Stack<string> stack = new Stack<string>();
			foreach (object e in _elements)
			{
				if (e == Bracket)
					stack.Push("(" + stack.Pop() + ")");
				else if (e == EmptyArg)
					stack.Push(string.Empty);
				else if (e == UnMinus || e == UnPlus)
					stack.Push(e.ToString() + stack.Pop());
				else if (e == Percent)
					stack.Push(stack.Pop() + "%");
				else if (e == Add || e == Sub || e == Mul || e == Div)
				{
					string b = stack.Pop(), a = stack.Pop();
					stack.Push(a + " " + e + " " + b);
				}
				else if (e is OpFunction)
				{
					OpFunction f = (OpFunction)e;
					string[] args = new string[f.OperandCount];
					for (int i = f.OperandCount - 1; i >= 0; i--)
						args[i] = stack.Pop();
					stack.Push(f.FunctionAlg + "(" + string.Join(", ", args) + ")");
				}
				else if (e is IFormattable)
					stack.Push(((IFormattable)e).ToString(null, CultureInfo.InvariantCulture));
				else
					stack.Push(e.ToString());
			}
			return stack.Count == 1 ? stack.Pop() : string.Empty;
		}

		/// <summary>Parses an expression (recursive descent over + - * / %, unary signs, brackets, min/max).</summary>
		public static LengthExp Parse(string s)
		{
			Parser parser = new Parser(s);
			parser.ParseSum();
			parser.SkipSpaces();
			if (parser.Position < s.Length)
				throw new FormatException(string.Format(Strings.LengthExpCompiler.Errors.UnknownOperation, s[parser.Position], parser.Position));
			return new LengthExp(parser.Output.ToArray());
		}

		private sealed class Parser
		{
			private readonly string _s;
			private int _pos;
			public readonly List<object> Output = new List<object>();

			public Parser(string s)
			{
				_s = s;
			}

			public int Position { get { return _pos; } }

			public void SkipSpaces()
			{
				while (_pos < _s.Length && char.IsWhiteSpace(_s[_pos]))
					_pos++;
			}

			private char Peek()
			{
				SkipSpaces();
				return _pos < _s.Length ? _s[_pos] : '\0';
			}

			public void ParseSum()
			{
				ParseProduct();
				for (char c = Peek(); c == '+' || c == '-'; c = Peek())
				{
					_pos++;
					ParseProduct();
					Output.Add(c == '+' ? Add : Sub);
				}
			}

			private void ParseProduct()
			{
				ParseUnary();
				for (char c = Peek(); c == '*' || c == '/'; c = Peek())
				{
					_pos++;
					ParseUnary();
					Output.Add(c == '*' ? Mul : Div);
				}
			}

			private void ParseUnary()
			{
				char c = Peek();
				if (c == '-' || c == '+')
				{
					_pos++;
					ParseUnary();
					Output.Add(c == '-' ? UnMinus : UnPlus);
					return;
				}
				ParsePrimary();
				if (Peek() == '%')
				{
					_pos++;
					Output.Add(Percent);
					SkipParentAfterPercent();
				}
			}

			/// <summary>Passes the "parent" of a percentage of the parent's size ("100%parent"): the layout resolves
			/// every percentage against the parent's width or height along the length, so it means the same as "100%".</summary>
			private void SkipParentAfterPercent()
			{
				const string parent = "parent";
				if (Peek() != '\0' && string.Compare(_s, _pos, parent, 0, parent.Length, StringComparison.OrdinalIgnoreCase) == 0
					&& (_pos + parent.Length == _s.Length || !(char.IsLetterOrDigit(_s[_pos + parent.Length]) || _s[_pos + parent.Length] == '.' || _s[_pos + parent.Length] == '_')))
					_pos += parent.Length;
			}

			private void ParsePrimary()
			{
				char c = Peek();
				if (c == '(')
				{
					_pos++;
					ParseSum();
					if (Peek() != ')')
						throw new FormatException(Strings.LengthExpCompiler.Errors.InvalidBrackets);
					_pos++;
					Output.Add(Bracket);
					return;
				}
				int start = _pos;
				while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '.' || _s[_pos] == '_'))
					_pos++;
				string token = _s.Substring(start, _pos - start);
				if (token.Length == 0)
					throw new FormatException(Strings.LengthExpCompiler.Errors.InvalidExpression);
				string lower = token.ToLowerInvariant();
				if ((lower == "min" || lower == "max") && Peek() == '(')
				{
					_pos++;
					int count = 0;
					if (Peek() != ')')
					{
						do
						{
							ParseSum();
							count++;
						}
						while (Peek() == ',' && _pos++ >= 0);
					}
					if (Peek() != ')')
						throw new FormatException(Strings.LengthExpCompiler.Errors.InvalidBrackets);
					_pos++;
					Output.Add(new OpFunction(lower == "min" ? Min : Max, count));
					return;
				}
				double number;
				if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					// A bare number inside an expression is a plain factor (2 in "parent.width / 2").
					Output.Add(number);
					return;
				}
				LengthAbs abs;
				if (LengthAbs.TryParse(token, out abs))
				{
					Output.Add(abs);
					return;
				}
				LengthRef lref;
				if (LengthRef.TryParse(token, out lref))
				{
					Output.Add(lref);
					return;
				}
				if (lower == "auto")
				{
					Output.Add(LengthAuto.Value);
					return;
				}
				throw new FormatException(string.Format(Strings.LengthExpCompiler.Errors.UnknownFunction, token, start));
			}
		}
	}
}
