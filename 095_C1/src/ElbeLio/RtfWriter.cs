using System;
using System.Linq;
using System.Text;
using System.IO;
using C1.ElbeLio.Objects;

namespace C1.ElbeLio
{
	internal class RtfWriter : RtfElementFormater
	{
		private BinaryWriter _bw;
		/// <summary>
		/// The two-argument constructor passes true, so by default Dispose closes the underlying
		/// stream.
		/// </summary>
		private bool _closable;

		public RtfWriter(ElbeLioDocument document, Stream stream)
			: this(document, stream, true)
		{
		}

		public RtfWriter(ElbeLioDocument document, Stream stream, bool closable)
			: base(document)
		{
			_bw = new BinaryWriter(stream, Encoding.ASCII);
			_closable = closable;
		}

		public override void Dispose()
		{
			if (_bw != null)
			{
				if (_closable) _bw.Close();
				_bw = null;
			}
		}

		public void WriteStartGroup()
		{
			WriteElement(new RtfGroupElement(_bw.BaseStream.Position));
		}

		public void WriteStartSpecificGroup()
		{
			WriteElement(new RtfSpecificGroupElement(_bw.BaseStream.Position));
		}

		public void WriteEndGroup()
		{
			// The array runs from the top of the stack down, so the innermost unclosed group is
			// found first; writing it again closes it.
			object[] elements = _stack.ToArray();
			for (int i = 0; i < elements.Length; i++)
			{
				RtfElement item = (RtfElement)elements[i];
				if (item is RtfGroupElement && !((RtfGroupElement)item).Closed)
				{
					WriteElement(item);
					break;
				}
			}
		}

		public void WriteNewLine()
		{
			WriteElement(new RtfNewLineElement());
		}

		public void WriteSemicolon()
		{
			WriteElement(new RtfSemicolonElement());
		}

		public void WriteName(string name)
		{
			WriteElement(new RtfNameElement(name));
		}

		public void WriteNumber(string name, byte value)
		{
			WriteElement(new RtfNumberElement(name, value));
		}

		public void WriteNumber(string name, short value)
		{
			WriteElement(new RtfNumberElement(name, value));
		}

		public void WriteNumber(string name, int value)
		{
			WriteElement(new RtfNumberElement(name, value));
		}

		public void WriteNumber(string name, float value)
		{
			// Fractional values are scaled by 20 and rounded, so 1.5 is written as 30 and 0.02 as
			// 0.
			WriteElement(new RtfNumberElement(name, (int)Math.Round(20f * value)));
		}

		public void WriteNumber(string name, double value)
		{
			WriteElement(new RtfNumberElement(name, (int)Math.Round(20d * value)));
		}

		public void WriteSpace()
		{
			// The empty text produces only the separating space, and only when the previous
			// element was neither a group nor text.
			WriteText("");
		}

		public void WriteText(string value, bool replace = true, bool symbols = false)
		{
			WriteElement(new RtfTextElement(value), replace, symbols);
		}

		public void WriteRtfCode(byte[] buffer)
		{
			WriteText("");
			// The buffer goes to the stream as is, with no escaping or character checks.
			_bw.Write(buffer, 0, buffer.Length);
		}

		public void WriteElement(RtfElement element, bool replace = true, bool symbols = false)
		{
			RtfElement last = null;

			if (_stack.Count > 0)
			{
				last = _stack.Peek();
				// An open group stays on the stack as the parent; any other element, or a closed
				// group, is replaced by the new one.
				if (!(last is RtfGroupElement) || ((RtfGroupElement)last).Closed)
					_stack.Pop();

				// Passing again the open group now on top, as WriteEndGroup does, writes '}' and
				// marks it closed. It stays on the stack until the next element pops it.
				if (_stack.Count > 0 && element is RtfGroupElement && element.Equals(_stack.Peek()))
				{
					((RtfGroupElement)element).Closed = true;
					_bw.Write('}');
					return;
				}
			}

			// A depth of -1 is filled in with the current stack height.
			if (element.Depth == -1)
				element.Depth = _stack.Count;
			else if (element.Depth == _stack.Count)
				throw new ArgumentException("Incorrect depth of the RTF Element.");

			_stack.Push(element);

			StringBuilder sb = new StringBuilder();

			switch (element.Type)
			{
				case RtfElementType.NewLine:
					sb.Append(Environment.NewLine);
					break;

				case RtfElementType.Semicolon:
					sb.Append(';');
					break;

				case RtfElementType.OrdinaryGroup:
					sb.Append('{');
					break;

				case RtfElementType.SpecificGroup:
					sb.Append("{\\*");
					break;

				case RtfElementType.NameAttribure:
					sb.Append('\\').Append(((RtfNameElement)element).Name);
					break;

				case RtfElementType.NumberAttribure:
					sb.Append('\\').Append(((RtfNameElement)element).Name);
					sb.Append(((RtfNumberElement)element).Number.ToString());
					break;

				case RtfElementType.TextAttribute:
					// Text is separated from a preceding control word by a space, but not from a
					// brace or other text.
					if (!(last is RtfGroupElement) &&
						!(last is RtfTextElement))
						_bw.Write(' ');

					WriteRtfText(((RtfTextElement)element).Text, replace, symbols);
					return;

				case RtfElementType.Unknown:
				default:
					throw new ArgumentException("Unknown RTF element.");
			}

			for (int i = 0; i < sb.Length; i++)
			{
				char c = sb[i];

				// Control words must be pure ASCII; any character above 0x7f throws instead of
				// being written.
				if (c > 0x7f)
					throw new ArgumentException(string.Format("Bad RTF element: {0}.", sb.ToString()));

				_bw.Write(c);
			}
		}

		private void WriteRtfText(string value, bool replace, bool symbols = false)
		{
			char[] chars = value.ToCharArray();

			for (int i = 0; i < chars.Length; i++)
			{
				char symbol = chars[i];

				switch (symbol)
				{
					case '\\':
					// The escaped character itself is written later by the final else branch.
					case '{':
					case '}':
						_bw.Write('\\');
						break;
				}

				// With replace false, tab and newline fall to the control-character branch
				// instead, e.g. '\t' becomes \'09.
				if (replace && symbol == '\t')
				{
					_bw.Write('\\');
					_bw.Write("tab".ToCharArray());
					_bw.Write(' ');
				}
				else if (replace && symbol == '\n')
				{
					_bw.Write('\\');
					// A newline becomes a line break control word.
					_bw.Write("line".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol < 0x20)
				{
					_bw.Write('\\');
					_bw.Write('\'');
					_bw.Write(((int)symbol).ToString("x2").ToCharArray());
				}
				else if (symbol == 0x97)
				{
					// EmDash
					_bw.Write('\\');
					_bw.Write("emdash".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol == 0x96)
				{
					// EnDash
					_bw.Write('\\');
					_bw.Write("endash".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol == 0x95)
				{
					// Bullet
					_bw.Write('\\');
					_bw.Write("bullet".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol == 0x91)
				{
					_bw.Write('\\');
					_bw.Write("lquote".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol == 0x92)
				{
					_bw.Write('\\');
					_bw.Write("rquote".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol == 0x93)
				{
					_bw.Write('\\');
					_bw.Write("ldblquote".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbol == 0x94)
				{
					_bw.Write('\\');
					_bw.Write("rdblquote".ToCharArray());
					_bw.Write(' ');
				}
				else if (symbols || symbol > 0x7f)
				{
					// This branch also takes ASCII characters when symbols is set. With charset 0
					// or 1 the code point is written directly, e.g. 0xE9 becomes \'e9. Other
					// charsets encode the character with that charset's encoding and write each
					// resulting byte.
					if ( symbol <= 0xff )
					{
						int charset = GetCharSet();

						if (charset <= 1)
						{
							_bw.Write('\\');
							_bw.Write('\'');
							_bw.Write(((int)symbol).ToString("x2").ToCharArray());
						}
						else
						{
							byte[] bytes = GetEncoding(charset).GetBytes( new[] { symbol } );

							for (int k = 0; k < bytes.Length; k++)
							{
								_bw.Write('\\');
								_bw.Write('\'');
								_bw.Write(((int)bytes[k]).ToString("x2").ToCharArray());
							}
						}
					}
					else if ( symbols && symbol > 0xF000 && symbol < 0xF0F0 )
					{
						_bw.Write( '\\' );
						_bw.Write( '\'' );
						_bw.Write( ( (int) symbol & 0xFF ).ToString( "x2" ).ToCharArray() );
					}
					else
					{
						_bw.Write('\\');
						_bw.Write('u');
						_bw.Write(((Int16)symbol).ToString().ToCharArray());
						_bw.Write(' ');
						_bw.Write('?');
					}
				}
				else
					_bw.Write( symbol );
			}
		}
	}
}
