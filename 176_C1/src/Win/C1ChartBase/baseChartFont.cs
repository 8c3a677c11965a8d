/*
 * Holds a font as separately editable parts (family, size, bold, italic, underline, strikeout) and
 * builds a System.Drawing.Font from them on demand. Every part setter clears the cached Font, and
 * the Font getter rebuilds it only when the cache is empty, so a run of setter calls costs one
 * construction at the next read. Assigning Font instead copies all parts out of the given font and
 * keeps that instance as the cache.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	[TypeConverter( typeof(c1ChartTypeConverter ) )]
	public class baseChartFont
	{
		// private definitions
		private Font m_font;

		private FontFamily m_fontFamily;
		private bool m_bold;
		private bool m_italic;
		private bool m_underline;
		private bool m_strikeout;
		private float m_size;
		private GraphicsUnit m_sizeUnit;

		/// <summary>
		/// Copies every part from font and keeps font itself as the cache, so the next Font read
		/// returns that same instance without rebuilding. Font must not be null, since its members
		/// are read directly.
		/// </summary>
		private void _initFont(Font font)
		{
			m_bold = font.Bold;
			m_italic = font.Italic;
			m_underline = font.Underline;
			m_strikeout = font.Strikeout;
			m_size = font.Size;
			m_sizeUnit = font.Unit;
			m_fontFamily = font.FontFamily;
			m_font = font;
		}
		//---

		private void _initFont()
		{
			this._initFont(Control.DefaultFont);
		}
		//---

		public baseChartFont()
		{
			// A new instance starts from the parts of Control.DefaultFont.
			this._initFont();
		}
		//---

		public baseChartFont( Font font )
		{
			this._initFont(font);
		}
		//---

		private void _makeFont()
		{
			// Combines the flags into a FontStyle: for example, Bold and Italic set gives Bold |
			// Italic, while all four false leaves 0, which is Regular.
			FontStyle f = 0;
			if ( m_bold )
			{
				f |= FontStyle.Bold;
			}
			if ( m_italic )
			{
				f |= FontStyle.Italic;
			}
			if ( m_underline )
			{
				f |= FontStyle.Underline;
			}
			if ( m_strikeout )
			{
				f |= FontStyle.Strikeout;
			}

			m_font = new Font( m_fontFamily,  m_size,  f );
		}
		//---

		public Font Font
		{
			get
			{
				// The cache is empty after any part setter runs, so the font is rebuilt here from
				// the current parts.
				if ( m_font == null )
				{
					this._makeFont();
				}
				return m_font;
			}
			set
			{
				this._initFont( value );
			}
		}
		//---

		public string Name
		{
			get
			{
				return this.m_fontFamily.Name;
			}
			set
			{
				// A new FontFamily is built only when the name actually differs, but the cache is
				// cleared either way.
				if ( this.m_fontFamily.Name != value )
				{
					this.m_fontFamily = new FontFamily( value );
				}
				m_font = null;
			}
		}
		//---

		public bool Bold
		{
			get
			{
				return m_bold;
			}
			set
			{
				m_bold = value;
				m_font= null;
			}
		}
		//---

		public bool Italic
		{
			get
			{
				return m_italic;
			}
			set
			{
				m_italic = value;
				m_font= null;
			}
		}
		//---

		public bool Underline
		{
			get
			{
				return m_underline;
			}
			set
			{
				m_underline = value;
				m_font = null;
			}
		}
		//---

		public bool Strikeout
		{
			get
			{
				return m_strikeout;
			}
			set
			{
				m_strikeout = value;
				m_font= null;
			}
		}
		//---

		public float Size
		{
			get
			{
				return m_size;
			}
			set
			{
				m_size = value;
				m_font = null;
			}
		}
	}
	//--------------------------------------------------------------
}
