/*
 * Holds the top, left, right, bottom and inside horizontal and vertical border settings (width,
 * color, style) and the four text spacings of an RTF element, and moves the borders to and from
 * RTF control words. Reading goes through ReadBorder, which calls Read to collect one border's
 * width, color and style and then stores them on the side picked by the last two letters of the
 * control word. Writing goes through WriteBorders, which calls WriteBorder for each side in a
 * fixed order; WriteBorder emits only sides with a positive width. BeforeWrite looks up all six
 * colors in the owning document before output, and Reset restores the defaults through Init.
 */
using System;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
	/// <summary>
	/// object with border
	/// </summary>
	internal abstract class RtfBorderObject : RtfObject
	{
		#region fields
		/// <summary>
		/// Border widths in points; zero means the side has no border, and -1 is stored when RTF
		/// says brdrnone.
		/// </summary>
		private float _topBorderWidth;
		private float _leftBorderWidth;
		private float _rightBorderWidth;
		private float _bottomBorderWidth;
		private float _insideHBorderWidth;
		private float _insideVBorderWidth;
		/// <summary>
		/// Spacing between text and the outer borders; no method in this class reads or writes it
		/// in RTF.
		/// </summary>
		private float _topSpace;
		private float _leftSpace;
		private float _rightSpace;
		private float _bottomSpace;
		/// <summary>
		/// Border colors; opaque black is the default and the value that Write leaves out of the
		/// output.
		/// </summary>
		private System.Windows.Media.Color _topBorderColor;
		private System.Windows.Media.Color _leftBorderColor;
		private System.Windows.Media.Color _rightBorderColor;
		private System.Windows.Media.Color _bottomBorderColor;
		private System.Windows.Media.Color _insideHBorderColor;
		private System.Windows.Media.Color _insideVBorderColor;
		/// <summary>
		/// Border styles; Undefined marks a side with no style set, since the enum has no None
		/// value.
		/// </summary>
		private RtfBorderStyle _topBorderStyle;
		private RtfBorderStyle _leftBorderStyle;
		private RtfBorderStyle _rightBorderStyle;
		private RtfBorderStyle _bottomBorderStyle;
		private RtfBorderStyle _insideHBorderStyle;
		private RtfBorderStyle _insideVBorderStyle;
		#endregion

		#region ctor
		internal RtfBorderObject(RtfObject owner)
			: base(owner)
		{
			Init();
		}
		internal RtfBorderObject()
		{
			Init();
		}
		/// <summary>
		/// Sets each of the six widths to zero, each color to opaque black and each style to
		/// Undefined; the four spacing fields are not set here.
		/// </summary>
		private void Init()
		{
			_topBorderWidth = 0;
			_leftBorderWidth = 0;
			_rightBorderWidth = 0;
			_bottomBorderWidth = 0;
			_insideHBorderWidth = 0;
			_insideVBorderWidth = 0;
			_topBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			_leftBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			_rightBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			_bottomBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			_insideHBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			_insideVBorderColor = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			_topBorderStyle = RtfBorderStyle.Undefined;
			_leftBorderStyle = RtfBorderStyle.Undefined;
			_rightBorderStyle = RtfBorderStyle.Undefined;
			_bottomBorderStyle = RtfBorderStyle.Undefined;
			_insideHBorderStyle = RtfBorderStyle.Undefined;
			_insideVBorderStyle = RtfBorderStyle.Undefined;
		}
		#endregion

		#region Object Model
		public float TopBorderWidth
		{
			get { return _topBorderWidth; }
			set { _topBorderWidth = value; }
		}
		public float LeftBorderWidth
		{
			get { return _leftBorderWidth; }
			set { _leftBorderWidth = value; }
		}
		public float RightBorderWidth
		{
			get { return _rightBorderWidth; }
			set { _rightBorderWidth = value; }
		}
		public float BottomBorderWidth
		{
			get { return _bottomBorderWidth; }
			set { _bottomBorderWidth = value; }
		}
		/// <summary>
		/// The horizontal and vertical grid properties map to the inside border fields, suffixes
		/// "rh" and "rv" in ReadBorder and WriteBorder.
		/// </summary>
		public float HorizontalGridWidth
		{
			get { return _insideHBorderWidth; }
			set { _insideHBorderWidth = value; }
		}
		public float VerticalGridWidth
		{
			get { return _insideVBorderWidth; }
			set { _insideVBorderWidth = value; }
		}
		/// <summary>
		/// the distance between the text and the outside top border
		/// </summary>
		public float TopSpace
		{
			get { return _topSpace; }
			set { _topSpace = value; }
		}
		/// <summary>
		/// the distance between the text and the outside left border
		/// </summary>
		public float LeftSpace
		{
			get { return _leftSpace; }
			set { _leftSpace = value; }
		}
		/// <summary>
		/// the distance between the text and the outside right border
		/// </summary>
		public float RightSpace
		{
			get { return _rightSpace; }
			set { _rightSpace = value; }
		}
		/// <summary>
		/// the distance between the text and the outside bottom border
		/// </summary>
		public float BottomSpace
		{
			get { return _bottomSpace; }
			set { _bottomSpace = value; }
		}
		public System.Windows.Media.Color TopBorderColor
		{
			get { return _topBorderColor; }
			set { _topBorderColor = value; }
		}
		public System.Windows.Media.Color LeftBorderColor
		{
			get { return _leftBorderColor; }
			set { _leftBorderColor = value; }
		}
		public System.Windows.Media.Color RightBorderColor
		{
			get { return _rightBorderColor; }
			set { _rightBorderColor = value; }
		}
		public System.Windows.Media.Color BottomBorderColor
		{
			get { return _bottomBorderColor; }
			set { _bottomBorderColor = value; }
		}
		public System.Windows.Media.Color HorizontalGridColor
		{
			get { return _insideHBorderColor; }
			set { _insideHBorderColor = value; }
		}
		public System.Windows.Media.Color VerticalGridColor
		{
			get { return _insideVBorderColor; }
			set { _insideVBorderColor = value; }
		}
		/// <summary>
		/// top border style
		/// </summary>
		public RtfBorderStyle TopBorderStyle
		{
			get { return _topBorderStyle; }
			set { _topBorderStyle = value; }
		}
		/// <summary>
		/// left border style
		/// </summary>
		public RtfBorderStyle LeftBorderStyle
		{
			get { return _leftBorderStyle; }
			set { _leftBorderStyle = value; }
		}
		/// <summary>
		/// right border style
		/// </summary>
		public RtfBorderStyle RightBorderStyle
		{
			get { return _rightBorderStyle; }
			set { _rightBorderStyle = value; }
		}
		/// <summary>
		/// bottom border style
		/// </summary>
		public RtfBorderStyle BottomBorderStyle
		{
			get { return _bottomBorderStyle; }
			set { _bottomBorderStyle = value; }
		}
		/// <summary>
		/// horizontal grid style
		/// </summary>
		public RtfBorderStyle HorizontalGridStyle
		{
			get { return _insideHBorderStyle; }
			set { _insideHBorderStyle = value; }
		}
		/// <summary>
		/// vertical grid style
		/// </summary>
		public RtfBorderStyle VerticalGridStyle
		{
			get { return _insideVBorderStyle; }
			set { _insideVBorderStyle = value; }
		}
		#endregion

		#region public functions
		/// <summary>
		/// Set a rect border
		/// </summary>
		/// <param name="style">border style</param>
		/// <param name="clr">border color</param>
		/// <param name="width">border width</param>
		public void SetRectBorder(RtfBorderStyle style, System.Windows.Media.Color clr, float width)
		{
			// Only the four outer sides are set; the inside grid borders and the spacings keep
			// their values.
			RightBorderColor = BottomBorderColor = clr;
			TopBorderColor = LeftBorderColor = clr;
			RightBorderStyle = BottomBorderStyle = style;
			TopBorderStyle = LeftBorderStyle = style;
			RightBorderWidth = BottomBorderWidth = width;
			TopBorderWidth = LeftBorderWidth = width;
		}
		#endregion

		#region 
		/// <summary>
		/// True only when some width is above zero, so a width of -1 from brdrnone counts as no
		/// border.
		/// </summary>
		internal bool ExistBorder
		{
			get
			{
				if (TopBorderWidth > 0 || LeftBorderWidth > 0 || RightBorderWidth > 0 || BottomBorderWidth > 0 ||
					HorizontalGridWidth > 0 || VerticalGridWidth > 0)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Checks only the four outer sides and only width and style; colors, spacing and the
		/// inside grid are ignored, so a side with width 0 and a style set is not default.
		/// </summary>
		internal bool DefaultBorder
		{
			get
			{
				// No border style is RtfBorderStyle.Undefined (the enum has no None).
				if (TopBorderWidth == 0 && TopBorderStyle == RtfBorderStyle.Undefined &&
					LeftBorderWidth == 0 && LeftBorderStyle == RtfBorderStyle.Undefined &&
					RightBorderWidth == 0 && RightBorderStyle == RtfBorderStyle.Undefined &&
					BottomBorderWidth == 0 && BottomBorderStyle == RtfBorderStyle.Undefined)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Reads the words that follow one border keyword and returns its width, color and style; a
		/// border with no further words gives width 0, opaque black and Single.
		/// </summary>
		internal void Read(RtfReader reader, out float width, out System.Windows.Media.Color clr, out RtfBorderStyle style)
		{
			width = 0;
			clr = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			style = RtfBorderStyle.Single;
			while (reader.Read(false, false))
			{
				// brdrnone overrides everything read before it: width -1, fully transparent color,
				// Undefined style, and reading ends at once.
				if (reader.Name == "brdrnone")
				{
					width = -1;
					clr = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);
					style = RtfBorderStyle.Undefined;
					return;
				}
				if (reader.Name == "brdrw")
				{
					ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NumberAttribure);
					// RTF gives the width in twips, twenty per point, so brdrw30 gives 30 / 20 =
					// 1.5.
					width = ((RtfNumberElement)reader.Element).Number / 20f;
				}
				else if (reader.Name == "brdrcf")
				{
					ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NumberAttribure);
					// RTF color indexes are one higher than the document's own indexes, so brdrcf3
					// looks up index 2; Write adds the 1 back.
					clr = Document.GetColorByIndex(((RtfNumberElement)reader.Element).Number - 1);
				}
				else
				{
					// A name word that GetBorderStyle maps to a style other than Undefined sets
					// the style and reading goes on with the next word.
					if (reader.ElementType == RtfElementType.NameAttribure)
					{
						ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NameAttribure);
						var sty = ElbeLioDocument.GetBorderStyle(reader.Name);
						if (sty != RtfBorderStyle.Undefined)
						{
							style = sty;
							continue;
						}
					}
					// Any other word ends the border; reader.Repeat() is called on it before
					// leaving the loop.
					reader.Repeat();
					break;
				}
			}
		}
		/// <summary>
		/// The name is the border keyword, such as "brdrt"; it must be at least two characters long
		/// for Substring.
		/// </summary>
		internal virtual void ReadBorder(RtfReader reader, string name)
		{
			System.Windows.Media.Color clr;
			float width;
			RtfBorderStyle style;
			Read(reader, out width, out clr, out style);
			// The last two letters pick the side: "brdrt" gives "rt" for top. A suffix not in the
			// list reads the values and then drops them.
			switch (name.Substring(name.Length - 2))
			{
				case "rt":
					_topBorderColor = clr;
					_topBorderWidth = width;
					_topBorderStyle = style;
					break;
				case "rl":
					_leftBorderColor = clr;
					_leftBorderWidth = width;
					_leftBorderStyle = style;
					break;
				case "rr":
					_rightBorderColor = clr;
					_rightBorderWidth = width;
					_rightBorderStyle = style;
					break;
				case "rb":
					_bottomBorderColor = clr;
					_bottomBorderWidth = width;
					_bottomBorderStyle = style;
					break;
				case "rh":
					_insideHBorderColor = clr;
					_insideHBorderWidth = width;
					_insideHBorderStyle = style;
					break;
				case "rv":
					_insideVBorderColor = clr;
					_insideVBorderWidth = width;
					_insideVBorderStyle = style;
					break;
			}
		}
		/// <summary>
		/// Emits the style word, then brdrw with the width, then brdrcf only when the color is not
		/// black; the color index is written one higher than GetColorIndex returns, matching the
		/// minus one in Read.
		/// </summary>
		internal void Write(RtfWriter writer, float width, System.Windows.Media.Color clr, RtfBorderStyle style)
		{
			writer.WriteName(ElbeLioDocument.GetBorderStyleText(style));
			writer.WriteNumber("brdrw", width);
			if(!RtfColor.IsBlack(clr))
				writer.WriteNumber("brdrcf", 1 + Document.GetColorIndex(clr));
		}
		/// <summary>
		/// Looks up the side named by the keyword's last two letters; an unknown suffix keeps width
		/// 0, so nothing is written unless the name starts with "ts".
		/// </summary>
		internal virtual void WriteBorder(RtfWriter writer, string name)
		{
			float width = 0;
			System.Windows.Media.Color clr = System.Windows.Media.Color.FromArgb(0xFF, 0, 0, 0);
			RtfBorderStyle style = RtfBorderStyle.Single;
			switch (name.Substring(name.Length - 2))
			{
				case "rt":
					clr = _topBorderColor;
					width = _topBorderWidth;
					style = _topBorderStyle;
					break;
				case "rl":
					clr = _leftBorderColor;
					width = _leftBorderWidth;
					style = _leftBorderStyle;
					break;
				case "rr":
					clr = _rightBorderColor;
					width = _rightBorderWidth;
					style = _rightBorderStyle;
					break;
				case "rb":
					clr = _bottomBorderColor;
					width = _bottomBorderWidth;
					style = _bottomBorderStyle;
					break;
				case "rh":
					clr = _insideHBorderColor;
					width = _insideHBorderWidth;
					style = _insideHBorderStyle;
					break;
				case "rv":
					clr = _insideVBorderColor;
					width = _insideVBorderWidth;
					style = _insideVBorderStyle;
					break;
			}
			// A side is written with its keyword and details only when its width is above zero,
			// which skips both unset sides and brdrnone sides (-1).
			if (width > 0)
			{
				writer.WriteName(name);
				Write(writer, width, clr, style);
			}
			else if(name.StartsWith("ts"))
				writer.WriteName(name);
		}
		/// <summary>
		/// Order of output: top, left, bottom, right, then inside horizontal and inside vertical.
		/// </summary>
		internal virtual void WriteBorders(RtfWriter writer)
		{
			WriteBorder(writer, "brdrt");
			WriteBorder(writer, "brdrl");
			WriteBorder(writer, "brdrb");
			WriteBorder(writer, "brdrr");
			WriteBorder(writer, "brdrh");
			WriteBorder(writer, "brdrv");
		}
		#endregion

		#region  internal functions
		/// <summary>
		/// RTF border input is handled through ReadBorder instead, so this override does nothing.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
		}
		/// <summary>
		/// Writing the object as RTF emits only its borders.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			WriteBorders(writer);
		}
		internal override void Read(XmlReader reader)
		{
		}
		internal override void Write(XmlWriter writer)
		{
		}
		/// <summary>
		/// Runs the base reset first, then restores the border defaults.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			Init();
		}
		/// <summary>
		/// Each of the six border colors, black defaults included, is passed to the document's
		/// GetColorIndex before the base step; the returned indexes are not kept.
		/// </summary>
		internal override void BeforeWrite(ElbeLioDocument document)
		{
            document.GetColorIndex(_topBorderColor);
            document.GetColorIndex(_leftBorderColor);
            document.GetColorIndex(_bottomBorderColor);
            document.GetColorIndex(_rightBorderColor);
			document.GetColorIndex(_insideHBorderColor);
			document.GetColorIndex(_insideVBorderColor);
			base.BeforeWrite(document);
		}
		#endregion
	}
}
