using BELVIVAN.Document.Serialization;
using System.Web;
using BELVIVAN.Document.Util;
using System.ComponentModel;
using System.Windows;

#nullable disable warnings
namespace BELVIVAN.Document
{
	/// <summary>
	/// Represents script function result with format.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderValue : RenderTextBase
	{
		#region RenderValue implementation

		private object _value;
		private string _format;
		private string _text;

		/// <summary>
		/// Rebuilds the cached text from the current format, the style culture and the value, so
		/// Text follows whenever Value or Format is assigned.
		/// </summary>
		private void UpdateText()
		{
			_text = Utils.FormatValueC1Report(_format, this.Style.Culture, _value);
		}

		/// <summary>
		/// Sets value, formatted text and format values.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="text">Formatted value.</param>
		/// <param name="format">The format string.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(object value, string text, string format)
		{
			// All three fields are stored as given and UpdateText is not called, so the caller is
			// responsible for keeping the text consistent with the value and format.
			_value = value;
			_text = text;
			_format = format;
		}


		/// <summary>
		/// Creates RenderValue.
		/// </summary>
		public override object CreateSame()
		{
			return new RenderValue();
		}

		/// <summary>
		/// Assigns value.
		/// </summary>
		/// <param name="source">RenderValue to assign value.</param>
		public override void AssignFrom(object source)
		{
			// Base state is copied first; a source that is not a RenderValue still passes its base
			// state and then leaves value, format and text unchanged.
			base.AssignFrom(source);
			RenderValue src = source as RenderValue;
			if (src == null) return;

			_format = src._format;
			_value = src._value;
			_text = src._text;
		}

		/// <summary>
		/// Gets or sets value.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Gets or sets format.
		/// </summary>
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Gets formatted value
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
			internal set
			{
				_text = value;
			}
		}
		#endregion RenderValue implementation
	}
}
