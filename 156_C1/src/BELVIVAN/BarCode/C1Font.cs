using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace BELVIVAN.BarCode
{
	/// <summary>
	/// Immutable font description. Its values are copied into each TextBlock that DrawingDevice
	/// creates.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class C1Font
	{
		private FontStyle _fontStyle;
		/// <summary>
		/// Default family, kept when the constructor is given a null or empty name.
		/// </summary>
		private string _familyName = "Segoe UI";
		/// <summary>
		/// Size in WPF device-independent units. The constructors do not check it, so zero or a
		/// negative value passes through.
		/// </summary>
		private double _fontSize = 12;

		public C1Font(string familyName, double fontSize, FontStyle fontStyle)
		{
			// A null or empty name keeps "Segoe UI" instead of creating a FontFamily with no name.
			if(!string.IsNullOrEmpty(familyName))
			{
				_familyName = familyName;
			}
			_fontStyle = fontStyle;
			_fontSize = fontSize;
		}
		public C1Font()
		{
		}

		public C1Font(System.Windows.Media.FontFamily family, float fontSize, FontStyle fontStyle)
		{
			// A null family keeps the default name. Otherwise the family Source string is stored,
			// so it can be rebuilt later.
			if (family != null)
            {
				_familyName = family.Source;
            }
			_fontSize = fontSize;
			_fontStyle = fontStyle;
        }

		public string FamilyName
		{
			get
			{
				return _familyName;
			}
		}

		public double FontSize
		{
			get
			{
				return _fontSize;
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				return _fontStyle;
			}
		}
	}
}
