/*
 * Holds PDF objects that load themselves on demand from the parser's document stream. A PdfObject
 * stores its ID, generation and file offset. The first read of Content seeks to that offset,
 * parses the object body and decrypts its strings, keeps any raw stream bytes, and then returns
 * the stream to its old position. Typed getters read entries from the object's dictionary and
 * follow indirect PdfObject references through Content. GetStreamData decrypts the stream bytes
 * and then runs them through each /Filter. PdfObjectCollection groups a document's objects
 * together with an ID value that Clear sets back to zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C1.Pdf.Reader;

namespace C1.Pdf;
using Util = C1.Pdf.Reader.Util;

internal class PdfValueNotFoundException : PdfParserException
{
	public PdfValueNotFoundException(string key)
		: base($"[{key}] values does not exist.")
	{

	}
}

/// <summary>
/// Collection of PDF objects owned by a document.
/// </summary>
internal class PdfObjectCollection : System.Collections.ObjectModel.Collection<PdfObject>
{
	internal C1PdfDocumentBase _doc;
	internal int _lastID;

	/// <summary>
	/// Initializes a new collection for the specified document.
	/// </summary>
	internal PdfObjectCollection(C1PdfDocumentBase doc)
	{
		this._doc = doc;
	}

    /// <summary>
    /// Delete all object lists.
    /// </summary>
    public void Clear()
	{
		// This method hides Collection<T>.Clear rather than overriding it, so a call made through
		// a Collection<PdfObject> reference clears the items but leaves _lastID unchanged.
		base.Clear();
		this._lastID = 0;
	}
}
internal class PdfObject
{
	internal int _objID;
	internal long _offset;

	PdfParser _parser;
	object _content;
	internal byte[] _streamData;
	internal bool ContentNotEncrypted;
	public PdfObject PageParentForXObject;

	internal PdfObject(int id, long offset)
	{
		_offset = offset;
		_objID = id;
	}

	public PdfObject()
	{
	}

	public PdfObject(PdfParser parser, int id, int generation)
	{
		// Load reads its bytes through this parser, so an object built without a parser never
		// loads anything.
		_parser = parser;
		// There are instances where 2 objects have IDs and items in the XREF table
		// are pointing to the second object instead of where it says it will be. Make sure
		// these are kept updated.
		ID = id;
		Generation = generation;
		// While Offset is negative, Load returns at once and Content stays null, so the real
		// offset must be set before the object is first read.
		Offset = -1;
	}

	public int ID { get; set; }

	public int Generation { get; set; }

	public int Offset { get; set; }

	internal bool Decrypted { get; set; }

	public object Content
	{
		get
		{
			// Loading happens only once: after _content is set, each later Load call returns
			// straight away.
			Load();

			return _content;
		}
		set { _content = value; }
	}

	/// <summary>
	/// This is null when the content is not a dictionary, for example an array or a number, and
	/// every getter then finds no value.
	/// </summary>
	public Dictionary<string, object> Dictionary => Content as Dictionary<string, object>;

	private void ThrowValueNotFound(String value)
	{
		PdfParser.Throw($"[{value}] value does not exist.");
	}

	private object GetValue(string key, bool resolveReference)
	{
		Dictionary<string, object> dict = Dictionary;
		if (dict == null)
		{
			return null;
		}

		if (!dict.TryGetValue(key, out var value))
		{
			return null;
		}

		if (!resolveReference)
		{
			return value;
		}

		// Only one level is resolved: the target's Content is returned as it is, even if it is
		// itself another reference.
		if (value is not PdfObject pv)
		{
			return value;
		}

		return pv.Content;
	}

	public byte[] GetData(string key)
	{
		// Return the stream of the object fetched 
		// with the same "key" without resolving references.
		PdfObject pv = (PdfObject)GetValue(key, false);

		if (pv == null)
		{
			return null;
		}

		return pv.GetStreamData();
	}

	public bool TryGetDouble(string key, out double value)
	{
		object v = GetValue(key, true);
		if (v == null)
		{
			value = 0;
			return false;
		}
		// A true result means only that the key exists; the value is parsed as it is found.
		value = Util.ParseDouble(v);
		return true;
	}

	public double? TryGetDouble(string key)
	{
		if (TryGetDouble(key, out double ret))
		{
			return ret;
		}

		return null;
	}

	public double GetDouble(string key)
	{
		if (TryGetDouble(key, out double ret))
		{
			return ret;
		}

		throw new PdfValueNotFoundException(key);
	}

	public bool TryGetRect(string key, out C1.Win.Interop.Rect value)
	{
		List<object> list = (List<object>)GetValue(key, true);

		if (list == null)
		{
			value = Util.ZeroRect;
			return false;
		}

		if (!Util.TryParseDouble(list[0], out var left) ||
			!Util.TryParseDouble(list[1], out var bottom) ||
			!Util.TryParseDouble(list[2], out var right) ||
			!Util.TryParseDouble(list[3], out var top))
		{
			value = Util.ZeroRect;
			return false;
		}

		// The corners are normalized so the width and height are never negative. For example, [10
		// 50 5 20] gives X=5, Width=5, Y=20 and Height=30.
		value = default(C1.Win.Interop.Rect);
		if (left < right)
		{
			value.X = left;
			value.Width = right - left;
		}
		else
		{
			value.X = right;
			value.Width = left - right;
		}

		if (bottom < top)
		{
			value.Y = bottom;
			value.Height = top - bottom;
		}
		else
		{
			value.Y = top;
			value.Height = bottom - top;
		}

		return true;
	}

	public C1.Win.Interop.Rect? TryGetRect(string key)
	{
		if (TryGetRect(key, out var ret))
		{
			return ret;
		}

		return null;
	}

	public bool TryGetInt(string key, out int value)
	{
		object v = GetValue(key, true);
		if (v == null)
		{
			value = 0;
			return false;
		}
		value = Util.ParseInt(v);
		return true;
	}

	public int? TryGetInt(string key)
	{
		if (TryGetInt(key, out int ret))
		{
			return ret;
		}

		return null;
	}

	public int GetInt(string key)
	{
		if (TryGetInt(key, out int ret))
		{
			return ret;
		}

		throw new PdfValueNotFoundException(key);
	}


	public object GetValue(string key)
	{
		object ret = null;

		Dictionary<string, object> dict = Dictionary;
		if (dict != null)
		{
			dict.TryGetValue(key, out ret);
		}

		return ret;
	}

	public PdfObject GetPdfObject(string key)
	{
		return GetValue(key) as PdfObject;
	}

	public Dictionary<string, object> GetDictionary(string key)
	{
		return AsDict(GetValue(key));
	}

	public Dictionary<string, object> GetResource(string key)
	{
		PdfObject pdfObject = this;
		// Return the key of the Dictionary of the current page and the parents while moving.
		// If there is no more parent, refer to the PageParentForXObject value of the current page.
		while (true)
		{
			// Resources are inherited: the page itself is searched first, then each /Parent in
			// turn. When there is no /Parent, the search moves to PageParentForXObject, so a form
			// XObject can reach its page's resources.
			var resources = pdfObject.GetDictionary("/Resources");
			if (resources != null && resources.TryGetValue(key, out object retval))
			{
				return AsDict(retval);
			}

			var parent = pdfObject.GetPdfObject("/Parent");
			if (parent == null)
			{
				parent = pdfObject.PageParentForXObject;
			}

			if (parent == null)
			{
				break;
			}

			pdfObject = parent;
		}

		return null;
	}

	public List<object> GetList(string key)
	{
		return AsList(GetValue(key));
	}

	public static List<object> AsList(object obj)
	{
		return Dereference(obj) as List<object>;
	}

	public static object Dereference(object obj)
	{
		if (!(obj is PdfObject po))
		{
			return obj;
		}

		return po.Content;
	}

	public static Dictionary<string, object> AsDict(object obj)
	{
		return Dereference(obj) as Dictionary<string, object>;
	}

	public static C1.Win.Interop.Matrix AsMatrix(object obj)
	{
		List<object> arr = AsList(obj);
		// The array needs at least six entries, taken in the order a b c d e f.
		return new C1.Win.Interop.Matrix(
			Util.ParseDouble(arr[0].ToString()),
			Util.ParseDouble(arr[1].ToString()),
			Util.ParseDouble(arr[2].ToString()),
			Util.ParseDouble(arr[3].ToString()),
			Util.ParseDouble(arr[4].ToString()),
			Util.ParseDouble(arr[5].ToString()));
	}

	public string GetString(string key)
	{
		object val = Dereference(GetValue(key));
		// Byte-string values are turned into text before being unquoted; names and other string
		// values are unquoted directly.
		return PdfParser.UnquoteString(val is byte[] ? PdfParser.GetString((byte[])val) : val as string);
	}



	public byte[] GetStreamData()
	{
		Load();

		byte[] ret = _streamData;
		if (ret == null || ret.Length == 0)
		{
			return new byte[0];
		}
		// The document was already decrypted as a whole, and the raw bytes are returned without
		// decoding.
		if (Decrypted)
		{
			// Return data from a decrypted document
			return ret;
		}

		ret = _parser.Decrypt(ret, ID, Generation, ContentNotEncrypted);

		object objDecodeParams = GetValue("/DecodeParms") ?? GetValue("/DP");
		string filtername = GetString("/Filter");
		if (filtername != null)
		{
			// A single filter name is decoded with the /DecodeParms (or /DP) dictionary.
			ret = PdfDecoder.Decode(this, filtername, Dereference(objDecodeParams) as Dictionary<string, object>, ret, null);
		}
		else
		{
			object obj = GetValue("/Filter");
			List<object> filters = null;

			if (obj is PdfObject pdfObj)
			{
				if (pdfObj.Content is List<object> l)
				{
					filters = l;
				}
			}
			else
			{
				filters = obj as List<object>;
			}

			if (filters != null)
			{
				// With an array of filters, the filters run in the order listed, each one decoding
				// the output of the one before. When the decode parameters are an array, entry i
				// goes with filter i.
				List<object> dps = objDecodeParams as List<object>;
				if (dps == null)
				{
					for (int i = 0; i < filters.Count; i++)
					{
						ret = PdfDecoder.Decode(this, filters[i] as string, null, ret, null);
					}
				}
				else
				{
					for (int i = 0; i < filters.Count; i++)
					{
						ret = PdfDecoder.Decode(this, filters[i] as string, Dereference(dps[i]) as Dictionary<string, object>, ret, null);
					}
				}
			}
		}

		return ret;
	}

	public void ClearContent()
	{
		_streamData = null;
		_content = null;
	}

	public PdfParser Parser { get { return _parser; } }

	internal void Load(bool? contentNotEncrypted = null)
	{
		if (contentNotEncrypted.HasValue)
		{
			ContentNotEncrypted = contentNotEncrypted.Value;
		}

		if (Parser == null)
		{
			return;
		}

		// The reader wraps the parser's shared stream. Load(br, true) seeks within that stream and
		// restores the original position afterwards.
		BinaryReader br = new BinaryReader(Parser.DocumentStream);

		Load(br, true);
	}

	internal void Load(BinaryReader br, bool readHeader)
	{
		if (_content != null)
		{
			// Already loaded
			return;
		}

		if (Offset < 0)
		{
			return;
		}

		Stream s = br.BaseStream;
		long oldPos = s.Position;
		s.Seek(Offset, SeekOrigin.Begin);

		try
		{
			// This reads the "id generation obj" header. If the first token is not an integer, the
			// existing ID is kept and one more token is consumed.
			if (readHeader)
			{
				int id1 = -1;
				int id2 = -1;
				if (int.TryParse(Parser.GetToken(br), out id1))
				{
					id2 = id1;
				}
				int generation = int.Parse(Parser.GetToken(br));
				Parser.GetToken(br);
				if (id2 > -1)
				{
					ID = id2;
				}
				else
				{
					Parser.GetToken(br);
				}
				Generation = generation;
			}

			_content = Parser.GetObject(br);
			_content = Parser.DecryptStrings(this, _content);

			string token;
			token = Parser.GetToken(br);

			// A dictionary followed by "stream" has binary data. GetStream reads it using that
			// dictionary, and the next token is then read for the endobj check.
			if (token == "stream")
			{
				var dict = Dictionary;
				_streamData = Parser.GetStream(br, dict);
				token = Parser.GetToken(br);
			}

			if (readHeader && token != "endobj")
			{
				PdfParser.Throw("missing 'endobj' token");
			}
		}
		catch
		{
		}
		finally
		{
			// Restoring the position lets Load run in the middle of another parse of the same
			// stream.
			s.Seek(oldPos, SeekOrigin.Begin);
		}
	}
}
