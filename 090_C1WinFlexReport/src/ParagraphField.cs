/*
 * Hosts an ordered list of paragraph items inside one report field and renders them as a single
 * paragraph. Colour and font changes on the field are pushed down to its text items, and the
 * before-render, after-render and reset calls are forwarded to every item after the field's own
 * handling. Building a brick creates a paragraph render object and fragment, attaches both to the
 * enclosing subsection, parents their style to the field's cached style and adds one paragraph
 * object per item in list order. Refreshing relies on that same order, and auto sizing measures
 * all item texts together in the report's shared text layout.
 */
namespace C1.Win.FlexReport
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using C1.Win.Document;
	using C1.Win.Document.Serialization;
	using C1.Win.Document.Util;
	using C1.Win.FlexReport.Rendering;

	/// <summary>
	/// Represents a report field which displays text paragraphs.
	/// </summary>
	public class ParagraphField : TextFieldBase
	{
		#region Fields
		/// <summary>
		/// Items owned by this field; the collection sets each added item's owner to this field and
		/// refuses an item that already has an owner.
		/// </summary>
		private ParagraphItemCollection _content;
		#endregion

		#region Constants
		/// <summary>
		/// One table serves every field, because the registered lambdas read state only from the
		/// object passed in.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of <see cref="ParagraphField"/> class. 
		/// </summary>
		public ParagraphField()
		{
			_content = new ParagraphItemCollection(this);
		}

		#endregion

		#region PropsTable support/Serialization
		private class PropsTable : TextFieldBase.PropsTable<ParagraphField>
		{
			private const string c_Content = "Content";

			public PropsTable()
			{
				// Content is written only when the collection is non-empty, so an empty field
				// stores no Content entry; on read, items go into the existing collection through
				// its IList view.
				RegisterProp(c_Content,
										 (w, o) =>
										 {
											 if (o._content.Count > 0)
											 {
												 w.WriteCollection(c_Content, o._content, false, false, false, true);
											 }
										 },
										 (r, o) =>
										 {
											 r.ReadCollection((IList)o._content);
										 }
				);
			}
		}

		internal override IC1PropsTable GetPropsTable() => s_PropsTable;
		#endregion

		#region Implementation
		/// <summary>
		/// Only text items take the field colour; their style is reset so it is rebuilt with the
		/// new colour, and other item kinds are left alone.
		/// </summary>
		internal override void SetForeColor(Color value)
		{
			foreach (ParagraphItem item in Content)
			{
				ParagraphText txtPara = item as ParagraphText;
				if (txtPara != null)
				{
					txtPara.SetForeColor(value);
					txtPara.ResetStyle();
				}
			}
			base.SetForeColor(value);
		}

		/// <summary>
		/// A field font change discards each text item's own font settings and resets its style, so
		/// text items follow the field font again.
		/// </summary>
		internal override void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			foreach (ParagraphItem item in Content)
			{
				ParagraphText txtPara = item as ParagraphText;
				if (txtPara != null)
				{
					txtPara.Font.Reset();
					txtPara.ResetStyle();
				}
			}
			base.FontChanged(sender, e);
		}

		internal override void BeforeRender()
		{
			base.BeforeRender();
			foreach (ParagraphItem item in Content)
			{
				item.BeforeRender();
			}
		}

		internal override void AfterRender()
		{
			base.AfterRender();
			foreach (ParagraphItem item in Content)
			{
				item.AfterRender();
			}
		}

		internal override void ResetState()
		{
			base.ResetState();
			foreach (ParagraphItem item in _content)
			{
				item.ResetState();
			}
		}
		#endregion

		#region Create report object
		/// <summary>
		/// Creates an copy of field settings.
		/// </summary>
		/// <returns>Shallow copy of field settings.</returns>
		protected internal override ReportObject CreateSame()
		{
			// Returns a blank field of the same type; content is not copied here, AssignFrom
			// copies it.
			return new ParagraphField();
		}
		#endregion

		#region Style key support
		private void InitStyle()
		{
			TextStyleKeyBase key = new TextStyleKeyBase();
			BuildStyleKey(key);

			// The field's Align value is mapped into separate horizontal and vertical document
			// alignments on the key before the style is built.
			Utils.FieldAlignEnumToDocAlign(Align, null, out key.HorzAlign, out key.VertAlign);
			m_StyleCache.BuildStyle(key);
		}
		#endregion

		#region Rendering support
		internal override FieldBrickBase InternalBuildBrick(Rendering.SubSectionBrick subSectionBrick)
		{
			Rendering.TextBrick res = new Rendering.TextBrick(this);
			RenderParagraph rp = new RenderParagraph(); 
			res.RenderObject = rp;
			RenderParagraphFragment rpf = new RenderParagraphFragment(rp);
			res.RenderFragment = rpf;

			// Paragraph and fragment are placed in the subsection before items are built, so every
			// item receives a fragment that is already in the tree.
			subSectionBrick.RenderObject.ChildObjects.Add(rp);
			subSectionBrick.RenderFragment.ChildFragments.Add(rpf);

			res.SplitHorzBehavior = SplitHorzBehavior;
			res.SplitVertBehavior = SplitVertBehavior;
			// Whether a split is drawn as an image depends on Align, on whether width or height
			// were auto-calculated, and on the writing mode.
			res.SetHSplitAsImage(Align, m_WidthAutoCalculated, WritingMode);
			res.SetVSplitAsImage(Align, m_HeightAutoCalculated, WritingMode);

			// style
			if (m_StyleCache.Style == null)
			{
				// The style is built lazily and reused by later bricks from this field until it is
				// reset.
				InitStyle();
			}
			rp.Style.Parents = m_StyleCache.Style;

			// One render object per item in content order; InternalRefreshBrick matches them by
			// index, so the item count must not change between building and refreshing a brick.
			foreach (ParagraphItem item in Content)
			{
				var po = item.BuildParagraphObject(rpf);
				rp.Content.Add(po);
			}

			res.Bounds = m_RenderBounds;

			return res;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			// The style is rebuilt only if it was reset after the brick was built, and the
			// existing render object is then re-parented onto it.
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			var rp = (RenderParagraph)brick.RenderObject;
			for (int i = 0; i < Content.Count; i++)
			{
				Content[i].RefreshParagraphObject(rp.Content[i]);
			}
		}
		#endregion

		#region Size support
		/// <summary>
		/// A given dimension is both the layout limit and the returned value; only missing ones are
		/// measured, and twips are converted to pixels and back. Example:
		/// GetContentAutoHeight(1440) caps the width at one inch in pixels, measures the wrapped
		/// text and returns its height in twips.
		/// </summary>
		private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			// With no items nothing is measured, and a missing dimension comes back as zero.
			if (Content.Count <= 0)
			{
				autoWidth = width.HasValue ? width.Value : 0;
				autoHeight = height.HasValue ? height.Value : 0;
				return;
			}

			var tm = ParentReport.MeasureContext;
			var layout = tm.TextLayout;
			// The layout belongs to the report's shared measure context, so it is cleared before
			// reuse.
			layout.Clear();

			layout.MaxWidth = width.HasValue ? (double?)tm.ToPixelsX(width.Value, UnitTypeEnum.Twip) : null;
			layout.MaxHeight = height.HasValue ? (double?)tm.ToPixelsY(height.Value, UnitTypeEnum.Twip) : default;

			layout.GdiCompatible = false;
			layout.WordWrap = WordWrap;
			layout.RightToLeft = ActualRightToLeft;
			layout.NewParagraph = true;
			layout.JustifyLastLine = false;
			// Measuring always uses top and left alignment with no indent, whatever the field's
			// Align is.
			layout.LinesAlign = AlignVertEnum.Top;
			// LineSpacing is a percentage; 150 becomes a factor of 1.5.
			layout.LineSpacing = LineSpacing / 100.0;
			layout.TextAlign = AlignHorzEnum.Left;
			layout.TextAngle = TextAngle;
			layout.TextIndent = 0;
			layout.WritingMode = WritingMode;

			foreach (ParagraphItem item in Content)
			{
				string text = item.GetText();
				// A null item text is measured as empty so AddText still receives a string.
				if (text == null) text = string.Empty;
				layout.AddText(text, item.GetTextFormat());
			}
			layout.MeasureAutoSize();

			autoWidth = width.HasValue ? width.Value : tm.FromPixelsX(layout.Width, UnitTypeEnum.Twip);
			autoHeight = height.HasValue ? height.Value : tm.FromPixelsY(layout.Height, UnitTypeEnum.Twip);
		}

		internal override double GetContentAutoHeight(double width)
		{
			double autoW, autoH;
			GetAutoSize(width, null, out autoW, out autoH);
			return autoH;
		}

		internal override double GetContentAutoWidth(double height)
		{
			double autoW, autoH;
			GetAutoSize(null, height, out autoW, out autoH);
			return autoW;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetAutoSize(null, null, out autoWidth, out autoHeight);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets content collection of the field.
		/// </summary>
		[Browsable(false)]
		public ParagraphItemCollection Content
		{
			get
			{
				return _content;
			}
		}
		#endregion

		#region Object model
		/// <summary>
		/// Assigns another object settings to this object.
		/// </summary>
		/// <param name="source">The source object to assign settings from.</param>
		/// <param name="assignName">Whether or not assign object's name.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			// Content is copied only from another paragraph field; any other source copies just
			// the base settings.
			var src = source as ParagraphField;
			if (src != null)
			{
				this._content.AssignFrom(src._content);
			}
		}
		#endregion

		#region Web
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFont(string name, float? size, bool absSize, bool? bold, bool? italic, bool? underline, bool? strikeout, byte? gdiCharSet)
		{
			// The field font changes first; only text items whose own font has settings to
			// serialize get the same change, the rest keep following the field. Styles are reset
			// before the change is announced.
			Font.SetFont(name, size, absSize, bold, italic, underline, strikeout, gdiCharSet);
			foreach (ParagraphItem item in Content)
			{
				ParagraphText txtPara = item as ParagraphText;
				if (txtPara != null && txtPara.Font.ShouldSerialize())
				{
					txtPara.Font.SetFont(name, size, absSize, bold, italic, underline, strikeout, gdiCharSet);
					txtPara.ResetStyle();
				}
			}
			ResetStyle();
			OnPropertyChanged();
		}
		#endregion
	}
}
