/*
 * Describes how page numbering changes at a point in a document: either it restarts at a given
 * number or it adds an offset to the current one. Native serialization stores a mode followed by a
 * value. Text conversion uses the form mode,value through ToString, Parse and the nested
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	[TypeConverter(typeof(PageNumberingChange.TypeConverter))]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
    internal class PageNumberingChange : IC1NativeSerializable
	{
		PageNumberingChangeModeEnum _mode;
		int _value;

		#region IC1NativeSerializable implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		internal PageNumberingChange()
		{
		}

		public PageNumberingChange(PageNumberingChangeModeEnum mode, int value)
		{
			_mode = mode;
			_value = value;
		}

		/// <summary>
		/// Writes by position with no property ids, so NS_Deserialize must read the mode and the
		/// value in this same order.
		/// </summary>
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteEnum((int)_mode);
			writer.WriteInt(_value);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			this._mode = (PageNumberingChangeModeEnum)reader.ReadEnum();
			this._value = reader.ReadInt();
			reader.ReadEnd();
		}
		#endregion

		#region public methods
		/// <summary>
		/// With value 2 and current page 5, Set gives 2 and Increment gives 7; any other mode keeps
		/// the current number.
		/// </summary>
		public int GetPageNo(int curPageNo)
		{
			switch (_mode)
			{
				case PageNumberingChangeModeEnum.Set:
					return _value;
				case PageNumberingChangeModeEnum.Increment:
					return curPageNo + _value;
			}
			return curPageNo;
		}

		public override string ToString()
		{
			return string.Format("{0},{1}",_mode, _value);
		}
		#endregion

		#region public static methods
		/// <summary>
		/// Accepts the ToString form, for example "Increment,2". The text must split into exactly
		/// two comma-separated parts, the first parsed by Enum.Parse and the second by int.Parse.
		/// Any failure throws when throwException is true and returns null when it is false.
		/// </summary>
		public static PageNumberingChange Parse(string s, bool throwException)
		{
			string[] strings = s.Split(',');
			if (strings.Length != 2)
			{
				if (throwException)
					throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", s,
						typeof(PageNumberingChange).Name));
				return null;
			}
			try
			{
				PageNumberingChangeModeEnum mode = (PageNumberingChangeModeEnum)Enum.Parse(typeof(PageNumberingChangeModeEnum), strings[0]);
				int value = int.Parse(strings[1]);
				return new PageNumberingChange(mode, value);
			}
			catch
			{
				if (throwException)
					throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", s,
						typeof(PageNumberingChange).Name));
				return null;
			}
		}
		#endregion

		#region public properties
		public PageNumberingChangeModeEnum Mode
		{
			get
			{
				return _mode;
			}
		}

		public int Value
		{
			get
			{
				return _value;
			}
		}
		#endregion

		#region IC1NativeSerializable Members

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion

		#region TypeConverter
		/// <summary>
		/// Lets the component model convert instances to and from mode,value text; bad text throws
		/// because Parse is called with throwException set.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return PageNumberingChange.Parse(str, true);
			}

			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return (o == null) ? string.Empty : o.ToString();
			}
		}
		#endregion
	}
}
