/*
 * Tokenizes PDF object syntax from a byte stream into .NET values. Names become strings starting
 * with '/', literal and hex strings become byte arrays, arrays become List<object>, dictionaries
 * become Dictionary<string, object>, numbers become int or double, and other bare words become
 * strings. The reader keeps one byte of lookahead in _lastChar, and each Read helper leaves
 * _lastChar on the first byte after its token. That is how Read, ReadArray and ReadDictionary
 * chain calls without re-reading. End of stream is -1: Read returns null there, while unterminated
 * strings, arrays and dictionaries throw AdobeReaderException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace C1.Pdf.Reader
{
  internal class AdobeStreamReader
  {

    /// <summary>
    /// Source stream
    /// </summary>
    private Stream _stream;

    /// <summary>
    /// Last char from last Read operation
    /// </summary>
    private int _lastChar;

    /// <summary>
    /// Primes the lookahead with the first byte, so constructing the reader already consumes one
    /// byte of the stream.
    /// </summary>
    public AdobeStreamReader(Stream stream)
    {
      _stream = stream;
      _lastChar = _stream.ReadByte();
    }

    /// <summary>
    /// ASCII '0'-'9', 'a'-'f' and 'A'-'F'.
    /// </summary>
    private bool IsHex(int c)
    {
      return (c >= 48 && c <= 57) || (c >= 97 && c <= 102) || (c >= 65 && c <= 70);
    }

    /// <summary>
    /// Bytes that end a name or a bare word; whitespace is tested separately as any byte up to 32.
    /// </summary>
    private bool IsDelimiter(int c)
    {
      return c == '(' || c == ')' || c == '<' || c == '>' || c == '[' || c == ']' || c == '{' || c == '}' || c == '/' || c == '%';
    }

    /// <summary>
    /// Combines two hex digits into one byte value, e.g. '4' (52) and 'F' (70) give 4 &lt;&lt; 4 |
    /// 15 = 79. Both inputs are assumed to pass IsHex.
    /// </summary>
    private int GetHex(int hex1, int hex2)
    {
      int hexh = (hex1 <= 57 ? hex1 - 48 : hex1 <= 70 ? hex1 - 65 + 10 : hex1 - 97 + 10);
      int hexl = (hex2 <= 57 ? hex2 - 48 : hex2 <= 70 ? hex2 - 65 + 10 : hex2 - 97 + 10);
      return (hexh << 4) | hexl;
    }

    /// <summary>
    /// Always reads at least one byte, then stops on the first byte above 32 or at end of stream.
    /// </summary>
    private void SkipWhiteSpaceChars()
    {
      do
      {
        _lastChar = _stream.ReadByte();
      } while (_lastChar >= 0 && _lastChar <= 32);
    }

    /// <summary>
    /// Leaves _lastChar on the CR or LF, which SkipComment then skips along with any whitespace
    /// that follows.
    /// </summary>
    private void SkipToEol()
    {
      do
      {
        _lastChar = _stream.ReadByte();
      } while (_lastChar > 0 && _lastChar != 13 && _lastChar != 10);
      
    }

    private void SkipComment()
    {
      SkipToEol();
      if (_lastChar >= 0)
        SkipWhiteSpaceChars();
    }

    /// <summary>
    /// Called with _lastChar on '/', which starts the result. A #xx escape becomes one character,
    /// e.g. /A#20B gives "/A B". A '#' that is not followed by two hex digits is kept literally,
    /// together with the bytes read after it.
    /// </summary>
    private string ReadName()
    {
      StringBuilder name = new StringBuilder("/");
      while (_lastChar > 32)
      {
        _lastChar = _stream.ReadByte();
        if (_lastChar <= 32 || IsDelimiter(_lastChar)) // Exit
          break;

        if (_lastChar == 35) // '#'
        {
          int char1 = _lastChar = _stream.ReadByte();
          if (!IsHex(char1))
          {
            name.Append('#');
            if (char1 < 0)
              break;

            name.Append((char)char1);
            continue;
          }
          int char2 = _lastChar = _stream.ReadByte();
          if (!IsHex(char2))
          {
            name.Append('#');
            name.Append((char)char1);
            if (char2 < 0)
              break;

            name.Append((char)char2);
            continue;
          }

          name.Append((char)GetHex(char1, char2));
          continue;
        }
        name.Append((char)_lastChar);
      }
      return name.ToString();
    }

    /// <summary>
    /// Reads the body of a literal string after '('. Balanced, unescaped parentheses are kept as
    /// data, and only the ')' that brings braceLevel to zero ends the string, e.g. (a(b)c) yields
    /// a(b)c. An unknown escape drops the backslash and keeps the byte that follows it.
    /// </summary>
    private byte[] ReadString()
    {
      int braceLevel = 1;
      List<byte> bytes = new List<byte>();
      // readNext is cleared when an escape has already read the next byte into _lastChar, so the
      // loop processes that byte instead of skipping it.
      bool readNext = true;
      while (true)
      {
        if (readNext)
          _lastChar = _stream.ReadByte();
        readNext = true;
        if (_lastChar < 0)
          throw new AdobeReaderException("Expected end of literal string.");

        if (_lastChar == 40) // '('
        {
          bytes.Add((byte)'(');
          ++braceLevel;
          continue;
        }

        if (_lastChar == 41) // ')'
        {
          --braceLevel;
          if (braceLevel <= 0)
            break;

          bytes.Add((byte)')');
          continue;
        }

        if (_lastChar == 92) // '\'
        {
          _lastChar = _stream.ReadByte();
          if (_lastChar == 'n')
            bytes.Add((byte)'\n');
          else if (_lastChar == 'r')
            bytes.Add((byte)'\r');
          else if (_lastChar == 't')
            bytes.Add((byte)'\t');
          else if (_lastChar == 'b')
            bytes.Add((byte)'\b');
          else if (_lastChar == 'f')
            bytes.Add((byte)'\f');
          else if (_lastChar == '\\')
            bytes.Add((byte)'\\');
          else if (_lastChar == '(')
            bytes.Add((byte)'(');
          else if (_lastChar == ')')
            bytes.Add((byte)')');
          else if (_lastChar == '\n')
            ;
          else if (_lastChar == '\r')
          {
            // A backslash followed by CR or CRLF is a line continuation; after a lone CR, the byte
            // that follows is processed normally.
            _lastChar = _stream.ReadByte();
            if (_lastChar != '\n')
              readNext = false;
          }
          else if (_lastChar >= '0' && _lastChar <= '7')
          {
            // Reads up to three octal digits, e.g. \101 gives 1*64 + 0*8 + 1 = 65. A shorter run
            // stops at the first non-octal byte, which is then handled as ordinary input.
            int x = _lastChar - '0';
            for (int i = 0; i < 2; ++i)
            {
              _lastChar = _stream.ReadByte();
              if (_lastChar >= '0' && _lastChar <= '7')
              {
                x = (x << 3) + (_lastChar - '0');
                continue;
              }
              readNext = false;
              break;
            }
            bytes.Add((byte)x);
          }
          else
            readNext = false;
          continue;
        }
        bytes.Add((byte)_lastChar);
      }
      // Moves past the closing ')'.
      _lastChar = _stream.ReadByte();
      return bytes.ToArray();
    }

    /// <summary>
    /// Entered with _lastChar already on the first byte after '&lt;'. Whitespace is ignored and
    /// digits pair up; an odd final digit is padded with '0', e.g. &lt;ABC&gt; gives 0xAB, 0xC0.
    /// </summary>
    private byte[] ReadHexString()
    {
      List<byte> bytes = new List<byte>();
      int first = -1;

      while (true)
      {
        if (_lastChar < 0)
          throw new AdobeReaderException("Expected end of HEX string.");

        if (_lastChar > 32)
        {
          if (_lastChar == '>')
          {
            if (first >= 0)
              bytes.Add((byte)GetHex(first, '0'));
            break;
          }
          else if (!IsHex(_lastChar))
            throw new AdobeReaderException("HEX string contains invalid characters.");

          if (first == -1)
            first = _lastChar;
          else
          {
            bytes.Add((byte)GetHex(first, _lastChar));
            first = -1;
          }
        }
        _lastChar = _stream.ReadByte();
      }
      _lastChar = _stream.ReadByte();
      return bytes.ToArray();
    }

    /// <summary>
    /// Reads elements with Read until ']' (93); nested arrays and dictionaries are handled by the
    /// recursion through Read.
    /// </summary>
    private List<object> ReadArray()
    {
      _lastChar = _stream.ReadByte();
      if (_lastChar < 0)
        throw new AdobeReaderException("Expected end of array.");
      
      List<object> array = new List<object>();
      if (_lastChar <= 32)
        SkipWhiteSpaceChars();
      while (_lastChar != 93)
      {
        object obj = Read();
        if (_lastChar < 0)
          throw new AdobeReaderException("Expected end of array.");

        array.Add(obj);
        if (_lastChar <= 32)
          SkipWhiteSpaceChars();
      }

      _lastChar = _stream.ReadByte();
      return array;
    }

    /// <summary>
    /// Entered with _lastChar on the second '&lt;'. Keys and values are read alternately, and each
    /// key must come back as a string. A duplicate key makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    private Dictionary<string, object> ReadDictionary()
    {
      _lastChar = _stream.ReadByte();
      if (_lastChar < 0)
        throw new AdobeReaderException("Expected end of dictionary.");

      Dictionary<string, object> dict = new Dictionary<string, object>();
      if (_lastChar <= 32)
        SkipWhiteSpaceChars();
      while (_lastChar != '>')
      {
        string key = Read() as string;
        if (_lastChar < 0)
          throw new AdobeReaderException("Expected end of dictionary.");
        if (key == null)
          throw new AdobeReaderException("Key of dictionary should be specified as 'name' PDF object.");

        object value = Read();
        if (_lastChar < 0)
          throw new AdobeReaderException("Expected end of dictionary.");

        dict.Add(key, value);
        if (_lastChar <= 32)
          SkipWhiteSpaceChars();
      }
      // The first '>' ended the loop; the byte after it must be the second '>'.
      _lastChar = _stream.ReadByte();
      if (_lastChar != '>')
        throw new AdobeReaderException("Expected second '>' as end of dictionary.");
      _lastChar = _stream.ReadByte();
      return dict;
    }

    /// <summary>
    /// Collects a leading sign, dot or digit, then any further digits and dots; a '.' anywhere
    /// makes the result a double, e.g. -12 gives int -12 and 3.5 gives double 3.5. The invariant
    /// culture keeps '.' as the decimal separator. A lone sign has no digits, so int.Parse throws
    /// FormatException.
    /// </summary>
    private object ReadNumber()
    {
      StringBuilder number = new StringBuilder(new string((char)_lastChar, 1));
      bool isInt = _lastChar != '.';
      while (true)
      {
        _lastChar = _stream.ReadByte();
        if (_lastChar == '.')
        {
          isInt = false;
          number.Append('.');
          continue;
        }
        else if (_lastChar < '0' || _lastChar > '9')
          break;
        
        number.Append((char)_lastChar);
      }
      if (isInt)
        return int.Parse(number.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
      return double.Parse(number.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Bare words such as true, false, null or an R in an indirect reference are returned as plain
    /// strings with no leading '/'.
    /// </summary>
    private string ReadIdent()
    {
      StringBuilder ident = new StringBuilder(new string((char)_lastChar, 1));
      while (true)
      {
        _lastChar = _stream.ReadByte();
        if (_lastChar <= 32 || IsDelimiter(_lastChar))
          break;

        ident.Append((char)_lastChar);
        continue;
      }
      return ident.ToString();
    }

    /// <summary>
    /// Skips whitespace and % comments, then dispatches on the token's first byte. Returns null
    /// only at end of stream.
    /// </summary>
    public object Read()
    {
      while (_lastChar >= 0)
      {
        if (_lastChar <= 32)
        {
          SkipWhiteSpaceChars();
          continue;
        }

        if (_lastChar == '%')
        {
          SkipComment();
          continue;
        }

        if (_lastChar == '/') // Name
          return ReadName();

        if (_lastChar == '(') // String
          return ReadString();

        if (_lastChar == '[') // Array
          return ReadArray();

        // A single '<' starts a hex string and '<<' starts a dictionary, so one extra byte is read
        // before choosing.
        if (_lastChar == '<') // '<' or Dictionary
        {
          _lastChar = _stream.ReadByte();
          if (_lastChar < 0)
            throw new AdobeReaderException("Expected HEX string or dictionary.");

          if (_lastChar == '<') // Dictionary '<<'
            return ReadDictionary();
          return ReadHexString();
        }

        if (_lastChar == '.' || _lastChar == '-' || _lastChar == '+' || (_lastChar >= '0' && _lastChar <= '9')) // Number
          return ReadNumber();

        return ReadIdent();
      }
      return null;
    }

  }
}
