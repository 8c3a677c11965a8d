/*
 * Holds descriptive metadata for a generated document (text fields, two timestamps, a keyword
 * array and a string-to-string user dictionary) and moves it through two serialization paths. The
 * native path writes each field under a fixed numeric id and skips empty or default values. It
 * then reads the ids back in whatever order they arrive until the reader has no more. The XML path
 * uses the ShouldSerialize methods to leave out empty members and a private wrapper property to
 * carry the dictionary. AssignFrom does the copying for both Clone overloads and duplicates the
 * keyword array and the dictionary contents instead of sharing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Contains information about the generated document.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class DocumentInfo : ICloneable, IC1NativeSerializable
	{
		#region fields

		/// <summary>
		/// Text fields start as empty strings, so the ShouldSerialize checks and the native writer
		/// treat a fresh instance as having nothing to store.
		/// </summary>
		private string _title = string.Empty;
		private string _author = string.Empty;
		private string _operator = string.Empty;
		private string _manager = string.Empty;
		private string _company = string.Empty;
		private string _subject = string.Empty;
		private string _comment = string.Empty;
		/// <summary>
		/// DateTime.MinValue marks an unset time; both serializers compare against it to skip the
		/// field.
		/// </summary>
		private DateTime _creationTime = DateTime.MinValue;
		private DateTime _revisionTime = DateTime.MinValue;
		/// <summary>
		/// Format pattern for the default creator text. ShouldSerializeCreator rebuilds the same
		/// string to detect an unchanged creator, so the pattern and the version argument must
		/// match in both places.
		/// </summary>
		private const string c_DefaultCreator = "PrintDocument Engine version {0}";
		private string _creator = string.Format(c_DefaultCreator, "6.0.20223.584");
		private string _producer = string.Empty;
		/// <summary>
		/// An empty array keeps GetKeywordsAsText and ShouldSerializeKeywords returning their empty
		/// results for a new instance.
		/// </summary>
		private string[] _keywords = new string[0];
		/// <summary>
		/// The XML setter refills this dictionary in place, while native reading replaces it with
		/// the dictionary the reader returns.
		/// </summary>
		private Dictionary<string, string> _userData = new Dictionary<string, string>();

		#endregion

		#region ctor

		public DocumentInfo()
		{ }

		#endregion

		#region NativeSerialization

		#region Field IDs

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		/// <summary>
		/// Ids written next to each value by NS_Serialize and matched by NS_DeserializeProp.
		/// Because they are stored in the output, renumbering one makes earlier written data load
		/// into the wrong field or be ignored.
		/// </summary>
		private const int c_pidTitle = 1;
		private const int c_pidAuthor = 2;
		private const int c_pidOperator = 3;
		private const int c_pidManager = 4;
		private const int c_pidCompany = 5;
		private const int c_pidSubject = 6;
		private const int c_pidComment = 7;
		private const int c_pidCreationTime = 8;
		private const int c_pidRevisionTime = 9;
		private const int c_pidCreator = 10;
		private const int c_pidProducer = 11;
		private const int c_pidKeywords = 12;
		private const int c_pidUserData = 13;

		#endregion

		/// <summary>
		/// Writes only values that differ from their defaults: the writer helpers omit empty
		/// strings and MinValue times, and the creator is written only when it is not the built-in
		/// default text. Reading this output leaves omitted fields at whatever the receiving
		/// instance already holds.
		/// </summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidTitle, _title);
			writer.WriteStringPropIfNotEmpty(c_pidAuthor, _author);
			writer.WriteStringPropIfNotEmpty(c_pidOperator, _operator);
			writer.WriteStringPropIfNotEmpty(c_pidManager, _manager);
			writer.WriteStringPropIfNotEmpty(c_pidCompany, _company);
			writer.WriteStringPropIfNotEmpty(c_pidSubject, _subject);
			writer.WriteStringPropIfNotEmpty(c_pidComment, _comment);
			writer.WriteDateTimeProp(c_pidCreationTime, _creationTime, DateTime.MinValue);
			writer.WriteDateTimeProp(c_pidRevisionTime, _revisionTime, DateTime.MinValue);
			if (ShouldSerializeCreator())
				writer.WriteStringPropIfNotEmpty(c_pidCreator, _creator);
			writer.WriteStringPropIfNotEmpty(c_pidProducer, _producer);
			writer.WriteStringArrayProp(c_pidKeywords, _keywords);
			writer.WriteStringDictionaryProp(c_pidUserData, _userData);
		}

		/// <summary>
		/// Reads properties one at a time until ReadProp reports none remain and passes each to
		/// NS_DeserializeProp, so their order in the stream does not matter.
		/// </summary>
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		/// <summary>
		/// Assigns the current value by its id; an id with no case is ignored here, and the method
		/// is virtual so a derived class can handle further ids.
		/// </summary>
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidTitle:
					_title = reader.ReadString();
					break;
				case c_pidAuthor:
					_author = reader.ReadString();
					break;
				case c_pidOperator:
					_operator = reader.ReadString();
					break;
				case c_pidManager:
					_manager = reader.ReadString();
					break;
				case c_pidCompany:
					_company = reader.ReadString();
					break;
				case c_pidSubject:
					_subject = reader.ReadString();
					break;
				case c_pidComment:
					_comment = reader.ReadString();
					break;
				case c_pidCreationTime:
					_creationTime = reader.ReadDateTime();
					break;
				case c_pidRevisionTime:
					_revisionTime = reader.ReadDateTime();
					break;
				case c_pidCreator:
					_creator = reader.ReadString();
					break;
				case c_pidProducer:
					_producer = reader.ReadString();
					break;
				case c_pidKeywords:
					_keywords = reader.ReadStringArray();
					break;
				case c_pidUserData:
					_userData = reader.ReadStringDictionary();
					break;
			}
		}

		#endregion

		#region Serialization to XML
		/// <summary>
		/// True when at least one member would be written to XML; the ORs short-circuit, so
		/// evaluation stops at the first member that has content.
		/// </summary>
		protected internal bool ShouldSerialize()
		{
			return ShouldSerializeTitle() || ShouldSerializeAuthor() ||
				ShouldSerializeOperator() || ShouldSerializeSubject() ||
				ShouldSerializeCreator() || ShouldSerializeProducer() ||
				ShouldSerializeCompany() || ShouldSerializeCreationTime() ||
				ShouldSerializeRevisionTime() || ShouldSerializeManager() ||
				ShouldSerializeComment() || ShouldSerializeKeywords() ||
                ShouldSerializeUserData();
		}

		/// <summary>
		/// Follows the ShouldSerialize{Property} naming pattern that XmlSerializer and the
		/// component model look for; null and empty titles are both skipped.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeTitle()
		{
			return _title != null && _title.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeAuthor()
		{
			return _author != null && _author.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeOperator()
		{
			return _operator != null && _operator.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeSubject()
		{
			return _subject != null && _subject.Length > 0;
		}

		/// <summary>
		/// Unlike the other text checks, this one does not test length. An empty creator differs
		/// from the default text and so counts here, but NS_Serialize still drops it through
		/// WriteStringPropIfNotEmpty.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeCreator()
		{
			return _creator != null && _creator != string.Format(c_DefaultCreator, "6.0.20223.584");
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeProducer()
		{
			return _producer != null && _producer.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeCompany()
		{
			return _company != null && _company.Length > 0;
		}

		/// <summary>
		/// Times equal to DateTime.MinValue count as unset.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeCreationTime()
		{
			return _creationTime != DateTime.MinValue;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeRevisionTime()
		{
			return _revisionTime != DateTime.MinValue;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeManager()
		{
			return _manager != null && _manager.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeComment()
		{
			return _comment != null && _comment.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeKeywords()
		{
			return _keywords != null && _keywords.Length != 0;
		}

        /// <summary>
        /// The dictionary is emitted through SerializeUserData only when it holds at least one
        /// pair.
        /// </summary>
        [Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeUserData()
		{
			return _userData.Count > 0;
		}

		/// <summary>
		/// Carries the dictionary in XML under the element name UserData. The getter builds a new
		/// wrapper on each read. The setter clears the existing dictionary before copying the
		/// incoming pairs, so a null value leaves it empty.
		/// </summary>
		[XmlElement("UserData")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private StringDictionarySerilizer SerializeUserData
		{
			get
			{
				return new StringDictionarySerilizer(_userData);
			}
			set
			{
				_userData.Clear();
				if (value != null)
					value.CopyTo(_userData);
			}
		}
		#endregion

		#region IClonable and related methods
		/// <summary>
		///	Assignes from another object.
		/// </summary>
		/// <param name="source">Object to assign from.</param>
		public void AssignFrom(DocumentInfo source)
		{
			// Strings and times are taken from the source's properties by plain assignment.
			_title = source.Title;
			_author = source.Author;
			_operator = source.Operator;
			_creationTime = source.CreationTime;
			_revisionTime = source.RevisionTime;
			_subject = source.Subject;
			_creator = source.Creator;
			_producer = source.Producer;
			_company = source.Company;
			_manager = source.Manager;
			_comment = source.Comment;
			// The keyword array is cloned, so later element edits in one instance do not show in
			// the other.
			if (source.Keywords != null)
				_keywords = (string[])source.Keywords.Clone();
			if (source.UserData == null)
				_userData = null;
			else
			{
				// Pairs go into this instance's own dictionary. Add cannot meet a duplicate key
				// because the dictionary was just cleared and the source keys are already unique.
				_userData.Clear();
				foreach (KeyValuePair<string, string> kvp in source._userData)
					_userData.Add(kvp.Key, kvp.Value);
			}
		}

		/// <summary>
		///	Clones this instance.
		/// </summary>
		/// <returns>Copy of this instance.</returns>
		public DocumentInfo Clone()
		{
			// A fresh instance starts with defaults and then takes every field from this one
			// through AssignFrom.
			DocumentInfo res = new DocumentInfo();
			res.AssignFrom(this);
			return res;
		}
		#endregion


		#region Helpers
		/// <summary>
		///		Helper method, returns (concatenated) document's keywords.
		/// </summary>
		/// <returns>Keywords string.</returns>
		public string GetKeywordsAsText()
		{
			// Each item is appended with a trailing space and the last space is then removed, so
			// {"a","b"} gives "a b" and an empty array gives an empty string.
			if (_keywords != null)
			{
				StringBuilder sb = new StringBuilder();
				foreach (string item in _keywords)
				{
					sb.Append(item + " ");
				}
				if (sb.Length > 0)
					sb.Remove(sb.Length - 1, 1);
				return sb.ToString();
			}
			else
				return string.Empty;
		}

		/// <summary>
		///		Helper method, sets (splits) document's keywords.
		/// </summary>
		/// <param name="value">Keywords string.</param>
		public void SetKeywordsAsText(string value)
		{
			// Null or empty input leaves an empty array. Otherwise the text is split on every
			// space and each piece trimmed, so "a  b" yields three entries "a", "" and "b",
			// because adjacent spaces produce an empty piece.
			if (value == null || value.Length <= 0)
				_keywords = new string[0];
			else
			{
				_keywords = value.Split(' ');
				for(int i=0; i < _keywords.Length; i++)
					_keywords[i] = _keywords[i].Trim();
			}
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the document title.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		/// <summary>
		/// Gets or sets the document author.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Author
		{
			get { return _author; }
			set { _author = value; }
		}

		/// <summary>
		/// Gets or sets the last revision author.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		/// <summary>
		/// Gets or sets the document creation time.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public DateTime CreationTime
		{
			get { return _creationTime; }
			set { _creationTime = value; }
		}

		/// <summary>
		/// Gets or sets the last revision time.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public DateTime RevisionTime
		{
			get { return _revisionTime; }
			set { _revisionTime = value; }
		}

		/// <summary>
		/// Gets or sets the document subject.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		/// <summary>
		/// Gets or sets the document producer.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Producer
		{
			get { return _producer; }
			set { _producer = value; }
		}

		/// <summary>
		/// Gets or sets the document creator.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Creator
		{
			get { return _creator; }
			set { _creator = value; }
		}

		/// <summary>
		/// Gets or sets the document company name.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Company
		{
			get { return _company; }
			set { _company = value; }
		}

		/// <summary>
		/// Gets or sets the document keywords.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string[] Keywords
		{
			get { return _keywords; }
			set { _keywords = value; }
		}

		/// <summary>
		/// Gets or sets the document manager.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Manager
		{
			get { return _manager; }
			set { _manager = value; }
		}

		/// <summary>
		/// Gets or sets the document comment.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Comment
		{
			get { return _comment; }
			set { _comment = value; }
		}

        /// <summary>
        /// Gets the document user data (user-defined key/value pairs).
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> UserData { get { return _userData; } }
        #endregion

		#region ICloneable Members

		/// <summary>
		/// Explicit interface form that returns the typed copy made by Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region IC1NativeSerializable Members

		/// <summary>
		/// Routes the native serialization interface to the virtual NS_ methods, so derived classes
		/// can extend both directions.
		/// </summary>
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion
	}
}
