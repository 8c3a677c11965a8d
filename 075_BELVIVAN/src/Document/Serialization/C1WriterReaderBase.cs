/*
 * Base for the XML writer and reader. It keeps the serializer passed in at construction and
 * defines the attribute names and value tags that writing and reading share.
 */
using System;
using System.Windows;

namespace BELVIVAN.Document.Serialization
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class C1WriterReaderBase : IDisposable
	{
		C1Serializer _serializer;

		public C1WriterReaderBase(C1Serializer serializer)
		{
			_serializer = serializer;
		}

		/// <summary>
		/// Empty by default, so disposing the base releases nothing.
		/// </summary>
		public virtual void Dispose()
		{
		}

		public C1Serializer Serializer
		{
			get { return _serializer; }
		}

		/// <summary>
		/// Writer and reader must use identical strings. Changing one stops saved documents from
		/// reading back.
		/// </summary>
		internal const string c_RefAttrName = "ref";
		internal const string c_NullAttrName = "null";

		internal const string c_TypeAttrName = "type";

		internal const string c_SysAttrName = "sys";
		internal const string c_sysString = "string";
		internal const string c_sysInteger = "int";
		internal const string c_sysEnum = "enum";
		internal const string c_sysDouble = "double";
		internal const string c_sysFloat = "float";
		internal const string c_sysColor = "color";
		internal const string c_sysImage = "image";
		internal const string c_sysDateTime = "datetime";
		internal const string c_sysBoolean = "bool";
		internal const string c_sysBytes = "bytes";
		internal const string c_sysPoint = "point";

		/// <summary>
		/// Boolean text is lower case, unlike bool.ToString(), which yields "True".
		/// </summary>
		internal const string c_True = "true";
		internal const string c_False = "false";
	}
}
