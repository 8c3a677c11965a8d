/*
 * A clickable button that shows one centred glyph, text string or image, and reports a fixed
 * Increment through BrowseButtonClick when pressed. Layout sizes it from the height of "MM" in its
 * style. Assigning Text or Image while the button holds the other kind of content replaces the
 * single child element. ShapedBrowseButton makes the button square and, by default, paints it as
 * an antialiased ellipse with an optional border in the hot colour. BrowseButtonClickEventArgs
 * carries the button's Increment to handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using C1.Framework;
using C1.Schedule;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI{
	/// <summary>
	/// Holds exactly one child: either _text or _image. The Text and Image setters null out the
	/// other field when they swap the content.
	/// </summary>
	class BrowseButton : ButtonElement {
		TextElement _text;
		internal ImageElement _image;
		internal event EventHandler<BrowseButtonClickEventArgs> BrowseButtonClick;

		internal BrowseButton(Style style, int increment){
			Style = style;
			RightToLeft = false;
			this.Increment = increment;
			// Increments 0, -1 and 1 each map to their own glyph character; any other increment
			// keeps '?'.
			char arrow = '?';
			switch(increment){
				case 0:
					arrow = 'w';
					break;
				case -1:
					arrow = '3';
					break;
				case 1:
					arrow = '4';
					break;
			}
			_text = new TextElement(arrow.ToString());
			_text.Style = new Style();
			_text.Style.HorizontalAlignment = _text.Style.VerticalAlignment = Alignment.Center;
			Children.Add(_text);
		}

		internal BrowseButton(Style style, char symbol, int increment){
			Style = style;
			RightToLeft = false;
			this.Increment = increment;
			// The invariant culture fixes how the symbol character becomes a string, whatever the
			// current culture.
			_text = new TextElement(symbol.ToString(CultureInfo.InvariantCulture));
			_text.Style = new Style();
			_text.Style.HorizontalAlignment = _text.Style.VerticalAlignment = Alignment.Center;
			Children.Add(_text);
		}

		internal BrowseButton(Style style, Image image, int increment){
			Style = style;
			RightToLeft = false;
			this.Increment = increment;
			_image = new ImageElement(image);
			_image.Style = new Style();
			_image.Style.ImageAlignment = ImageAlignment.Center;
			_image.Style.ImageScaling = ImageScaling.Proportional;
			Children.Add(_image);
		}

		protected override void OnClick(){
			if(BrowseButtonClick != null){
				// Handlers get the button's Increment, so one handler can serve several buttons.
				// With no subscribers a click does nothing.
				BrowseButtonClick(this, new BrowseButtonClickEventArgs(Increment));
			}
		}

		public override void Layout(Graphics g){
			TextElement te = new TextElement(Style);
			System.Drawing.Size size = te.Measure(g, "MM");
			// The height always follows the style's font rather than the content. For example, a
			// measured text height of 15 with padding height 4, border height 2 and zero margins
			// gives 21.
			int height = size.Height + Style.Padding.Height + Style.Border.Height + Style.Margins.Height;
			if(Height != height){
				Height = height;
			}
			if(_image != null && _image.Image != null){
				if(_image.Height != (Height - Style.Padding.Height)){
					_image.Height = Height - Style.Padding.Height;
					// Keeps the image's aspect ratio using integer arithmetic. A 32x16 image in a
					// 21-pixel button with padding height 4 becomes 17 high and 17*32/16 = 34
					// wide, and the button is then 34 plus the padding width.
					_image.Width = (int)(_image.Height * _image.Image.Width/_image.Image.Height);
					Width = _image.Width + Style.Padding.Width;
				}
			}
			base.Layout(g);
		}

		public int Increment{
			get;
			set;
		}
		public string Text{
			get{
				return (_text == null ? null : _text.Text);
			}
			set{
				if(_text != null){
					_text.Text = value;
					return;
				}
				// With an image present, a null or empty string is ignored and the image stays.
				if(!String.IsNullOrEmpty(value)){
					Children.Clear();
					_image = null;
					_text = new TextElement(value);
					_text.Style = new Style();
					_text.Style.HorizontalAlignment = _text.Style.VerticalAlignment = Alignment.Center;
					Children.Add(_text);
				}
			}
		}
		
		public Image Image{
			get{
				return (_image == null ? null : _image.Image);
			}
			set{
				if(_image != null){
					_image.Image = value;
					return;
				}
				// With text present, a null image is ignored and the text stays.
				if(value != null){
					Children.Clear();
					_text = null;
					_image = new ImageElement(value);
					_image.Style = new Style();
					_image.Style.ImageAlignment = ImageAlignment.Center;
					_image.Style.ImageScaling = ImageScaling.Proportional;
					Children.Add(_image);
				}
			}
		}
	}
	
	class ShapedBrowseButton : BrowseButton{
		internal ShapedBrowseButton(Style style, int increment) : base(style, increment){
			// Every constructor sets Round, so these buttons paint as ellipses until Round is
			// cleared.
			Round = true;
		}

		internal ShapedBrowseButton(Style style, char symbol, int increment) : base(style, symbol, increment){
			Round = true;
		}

		internal ShapedBrowseButton(Style style, Image image, int increment) : base(style, image, increment){
			Round = true;
		}

		public override void Layout(Graphics g){
			// The button is measured from its own text when it has any, so a taller symbol font
			// gives a larger square.
			string text = String.IsNullOrEmpty(Text) ? "MM" : Text;
			TextElement te = new TextElement(Style);
			System.Drawing.Size size = te.Measure(g, text);
			int dimension = size.Height + Style.Padding.Height + Style.Border.Height + Style.Margins.Height;
			if(Height != dimension){
				// Width is set equal to Height, so the button is square and its ellipse is a
				// circle.
				Height = Width = dimension;
			}
			if(_image != null && _image.Image != null){
				// Here the image is only shrunk to fit inside the padded square, never enlarged.
				if(_image.Height > (Height - Style.Padding.Height)){
					_image.Height = Height - Style.Padding.Height;
				}
				if(_image.Width > Width - Style.Padding.Width){
					_image.Height = -1;
					_image.Width = Width - Style.Padding.Width;
				}
			}
			// This replaces the base layout: children are laid out and aligned only while the
			// element is marked dirty, and the flag is then cleared.
			if(IsDirty){
				LayoutChildren(g);
				AlignChildren(g);
				SetDirty(false);
			}
		}

		public override void RenderContent(Graphics g, Rectangle r){
			System.Drawing.Drawing2D.SmoothingMode saveSmoothing = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			r = RenderStyle.MarginsRtl.Deflate(r);
			if(r.Width > 0 && r.Height > 0){
				// The background is painted inside the margins only when that area is non-empty
				// and the brush provider returns a brush.
				Brush backBrush = RenderStyle.BackBrushProvider.GetBrush(r);
				if(backBrush != null){
					if(Round){
						g.FillEllipse(backBrush, r);
					}
					else if(!Style.Corners.IsEmpty){
						System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
						BuildRoundRectPath(Style, path, r, Thickness.Empty);
						g.FillPath(backBrush, path);
					}
					else{
						g.FillRectangle(backBrush, r);
					}
				}
			}
			r = Style.Border.Deflate(r);
			if(!Style.Border.IsEmpty && Style.BorderColor != Color.Transparent){
				if(Round){
					// The pen width comes from the left border thickness alone. The hot border
					// colour is used only while hovered and when a Hot style exists.
					using(Pen pen = new Pen(IsHot && Style.Hot != null ? Style.Hot.BorderColor : Style.BorderColor, Style.Border.Left)){
						pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
						g.DrawEllipse(pen, r);
					}
				}
				else if(!Style.Corners.IsEmpty){
					System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
					BuildRoundRectPath(Style, path, r, Thickness.Empty);
					using(Pen pen = new Pen(IsHot && Style.Hot != null ? Style.Hot.BorderColor : Style.BorderColor, Style.Border.Left)){
						pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
						g.DrawPath(pen, path);
					}
				}
				else{
					using(Pen pen = new Pen(IsHot && Style.Hot != null ? Style.Hot.BorderColor : Style.BorderColor, Style.Border.Left)){
						pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
						g.DrawRectangle(pen, r);
					}
				}
			}
			r = Style.Padding.Deflate(r);
			// Restores the caller's smoothing mode so antialiasing does not leak into later
			// drawing.
			g.SmoothingMode = saveSmoothing;
		}

		public bool Round{
			get;
			set;
		}
	}
	
	/// <summary>
	/// Immutable event data: the increment is set once in the constructor.
	/// </summary>
	class BrowseButtonClickEventArgs : EventArgs{
		int _increment;
		public BrowseButtonClickEventArgs(int increment) : base(){
			_increment = increment;
		}
		
		public int Increment{ get{ return _increment;} }
	}
}
