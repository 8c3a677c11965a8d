/*
 * Writes RTF as single-byte ASCII to a stream. Every Write method builds an element and passes it
 * to WriteElement. WriteElement keeps open groups on the inherited stack, closes a group when that
 * same group is written again, and emits control text or escaped text. Groups must be ended in the
 * reverse order they were started, and text is escaped one character at a time, with non-ASCII
 * characters written as hex or Unicode control words. Dispose closes the stream only when the
 * writer was built as closable.
 */
using System;
using System.IO;
using System.Text;

namespace BELVIVAN.Word
{
    // RtfWriter is a class of object that represents a tool kit to write an RTF binary stream.
    internal class RtfWriter : RtfElementFormater
    {
        private BinaryWriter _bw;
        /// <summary>
        /// When false, Dispose leaves the stream open for the caller.
        /// </summary>
        private bool _closable;


        // Construct an empty RTF Writer object based on a stream.
        public RtfWriter(ElbeLioDocument document, Stream stream)
            : this(document, stream, true)
        {
        }

        // Construct an empty RTF Writer object.
        public RtfWriter(ElbeLioDocument document, Stream stream, bool closable)
            : base(document)
        {
            // ASCII encoding makes each char written through the BinaryWriter one byte. That is
            // why WriteElement rejects non-ASCII control text and WriteRtfText escapes anything
            // above 127.
            _bw = new BinaryWriter(stream, Encoding.ASCII);
            _closable = closable;
        }

        // Close the RTF Writer object.
        public override void Dispose()
        {
            // A second Dispose does nothing because _bw is already null.
            if (_bw != null)
            {
                if (_closable)
                    _bw.Close();
                _bw = null;
            }
        }

        // Write a group-element in current RTF file.
        public void WriteStartGroup()
        {
            // The group element is created with the current stream position.
            WriteElement(new RtfGroupElement(_bw.BaseStream.Position), true);
        }

        // Write a specific-group-element in current RTF file.
        public void WriteStartSpecificGroup()
        {
            WriteElement(new RtfSpecificGroupElement(_bw.BaseStream.Position), true);
        }

        // Write the end of a group-element in current RTF file.
        public void WriteEndGroup()
        {
            // Stack.ToArray lists the top first, so this finds the innermost group still open.
            // Writing it again makes WriteElement emit '}'. With no open group, nothing is
            // written.
            foreach (RtfElement element in _stack.ToArray())
            {
                if (element is RtfGroupElement && !((RtfGroupElement)element).Closed)
                {
                    WriteElement(element, true);
                    return;
                }
            }
        }

        // Write a new-line-element in current RTF file.
        public void WriteNewLine()
        {
            WriteElement(new RtfNewLineElement(), true);
        }

        // Write a semicolon element in current RTF file.
        public void WriteSemicolon()
        {
            WriteElement(new RtfSemicolonElement(), true);
        }

        // Write a name-element in current RTF file.
        public void WriteName(string name)
        {
            WriteElement(new RtfNameElement(name), true);
        }

        // Write a number-element in current RTF file.
        public void WriteNumber(string name, byte value)
        {
            WriteElement(new RtfNumberElement(name, value), true);
        }

        // Write a number-element in current RTF file.
        public void WriteNumber(string name, short value)
        {
            WriteElement(new RtfNumberElement(name, value), true);
        }

        // Write a number-element in current RTF file.
        public void WriteNumber(string name, int value)
        {
            WriteElement(new RtfNumberElement(name, value), true);
        }

        // Write a number-element in current RTF file.
        public void WriteNumber(string name, float value)
        {
            // Values are multiplied by 20 and rounded, which turns points into RTF twips: 12.5
            // gives 250. Math.Round rounds halves to even, so 0.125 gives 2.
            WriteElement(new RtfNumberElement(name, (int)Math.Round((double)(20f * value))), true);
        }

        // Write a number-element in current RTF file.
        public void WriteNumber(string name, double value)
        {
            WriteElement(new RtfNumberElement(name, (int)Math.Round(20.0 * value)), true);
        }

        // Write a space to text-element in current RTF file.
        public void WriteSpace()
        {
            // The empty text writes nothing itself. Its only effect is the separating space
            // WriteElement adds after a control word.
            WriteText("", true);
        }

        // Write a text-element in current RTF file.
        public void WriteText(string value, bool replace = true, bool symbols = false)
        {
            WriteElement(new RtfTextElement(value), replace, symbols);
        }

        // Write from stream to current stream.
        public void WriteRtfCode(byte[] buffer)
        {
            // The empty text first emits a separator if a control word came before. The buffer is
            // then copied raw, without escaping.
            WriteText("", true);
            _bw.Write(buffer, 0, buffer.Length);
        }

        // Write element in stream.
        public void WriteElement(RtfElement element, bool replace = true, bool symbols = false)
        {
            // Holds the previous element so text can decide whether a separator space is needed.
            RtfElement source = null;
            if (_stack.Count > 0)
            {
                source = _stack.Peek();
                // Only open groups stay on the stack, under at most one most recent non-group
                // element. That element, or a closed group, is popped before the next element is
                // pushed.
                if (!(source is RtfGroupElement) || ((RtfGroupElement)source).Closed)
                    _stack.Pop();
                if (_stack.Count > 0)
                {
                    // An element that compares equal to the innermost open group closes it: it is
                    // marked closed and only '}' is written.
                    if (element is RtfGroupElement && element.Equals(_stack.Peek()))
                    {
                        ((RtfGroupElement)element).Closed = true;
                        _bw.Write((byte)'}');
                        return;
                    }
                }
            }
            // An element with depth -1 gets the current stack size. One arriving with a preset
            // depth equal to the stack size throws.
            if (element.Depth == -1)
                element.Depth = _stack.Count;
            else if (element.Depth == _stack.Count)
                throw new ArgumentException("Incorrect depth of the RTF Element.");
            _stack.Push(element);
            StringBuilder builder = new StringBuilder();
            switch (element.Type)
            {
                case RtfElementType.NewLine:
                    builder.Append(Environment.NewLine);
                    break;
                case RtfElementType.Semicolon:
                    builder.Append(';');
                    break;
                case RtfElementType.OrdinaryGroup:
                    builder.Append('{');
                    break;
                case RtfElementType.SpecificGroup:
                    builder.Append("{\\*");
                    break;
                case RtfElementType.NameAttribure:
                    builder.Append('\\').Append(((RtfNameElement)element).Name);
                    break;
                case RtfElementType.NumberAttribure:
                    builder.Append('\\').Append(((RtfNameElement)element).Name);
                    builder.Append(((RtfNumberElement)element).Number.ToString());
                    break;
                case RtfElementType.TextAttribute:
                    // A space separates text from a preceding control word, semicolon or newline,
                    // but not from an opening brace or earlier text. Writing \b and then "Hi"
                    // gives "\b Hi".
                    if (!(source is RtfGroupElement) && !(source is RtfTextElement))
                        _bw.Write((byte)' ');
                    // Text goes straight to WriteRtfText and skips the ASCII check below.
                    WriteRtfText(((RtfTextElement)element).Text, replace, symbols);
                    return;
                default:
                    throw new ArgumentException("Unknown RTF element.");
            }
            for (int i = 0; i < builder.Length; i++)
            {
                char c = builder[i];
                // Control words and braces must be plain ASCII, so any character above 127 here
                // throws.
                if (c > 127)
                    throw new ArgumentException(string.Format("Bad RTF element: {0}.", builder.ToString()));
                _bw.Write(c);
            }
        }

        // Write a text of some size in RTF form to stream.
        private void WriteRtfText(string value, bool replace, bool symbols = false)
        {
            foreach (char c in value.ToCharArray())
            {
                // A backslash or brace gets an escaping backslash and is then written itself by
                // the final else branch.
                if (c == '\\' || c == '{' || c == '}')
                    _bw.Write('\\');
                // With replace on, a tab becomes \tab and a line feed becomes \line. With replace
                // off, both fall through to the hex form, \'09 and \'0a.
                if (replace && c == '\t')
                {
                    _bw.Write('\\');
                    _bw.Write("tab".ToCharArray());
                    _bw.Write(' ');
                }
                else if (replace && c == '\x0a')
                {
                    _bw.Write('\\');
                    _bw.Write("line".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c < ' ')
                {
                    _bw.Write('\\');
                    _bw.Write('\'');
                    _bw.Write(((int)c).ToString("x2").ToCharArray());
                }
                else if (c == 0x97)
                {
                    _bw.Write('\\');
                    _bw.Write("emdash".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c == 0x96)
                {
                    _bw.Write('\\');
                    _bw.Write("endash".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c == 0x95)
                {
                    _bw.Write('\\');
                    _bw.Write("bullet".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c == 0x91)
                {
                    _bw.Write('\\');
                    _bw.Write("lquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c == 0x92)
                {
                    _bw.Write('\\');
                    _bw.Write("rquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c == 0x93)
                {
                    _bw.Write('\\');
                    _bw.Write("ldblquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (c == 0x94)
                {
                    _bw.Write('\\');
                    _bw.Write("rdblquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (symbols || c > 127)
                {
                    if (c <= 255)
                    {
                        // If GetCharSet returns more than 1, the character is encoded in that
                        // character set and each resulting byte is written as \'hh. Otherwise its
                        // low byte is written directly, so é (0xE9) becomes \'e9.
                        int charSet = GetCharSet();
                        if (charSet > 1)
                        {
                            byte[] bytes = GetEncoding(charSet).GetBytes(new char[] { c });
                            for (int i = 0; i < bytes.Length; i++)
                            {
                                _bw.Write('\\');
                                _bw.Write('\'');
                                _bw.Write(bytes[i].ToString("x2").ToCharArray());
                            }
                        }
                        else
                        {
                            _bw.Write('\\');
                            _bw.Write('\'');
                            _bw.Write(((byte)c).ToString("x2").ToCharArray());
                        }
                    }
                    else if (symbols && c > 0xF000 && (c - 0xF000) < 0xF0)
                    {
                        _bw.Write('\\');
                        _bw.Write('\'');
                        _bw.Write(((byte)(c - 0xF000)).ToString("x2").ToCharArray());
                    }
                    else
                    {
                        _bw.Write('\\');
                        _bw.Write('u');
                        _bw.Write(((short)c).ToString().ToCharArray());
                        _bw.Write(' ');
                        _bw.Write('?');
                    }
                }
                else _bw.Write(c);
            }
        }
    }
}
