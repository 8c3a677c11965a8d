using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Data;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.C1DX;
using C1.Win.FlexReport;
using System.Windows.Forms;
using System.Linq;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// One visual band per model subsection. Bands of the same section are found by comparing
	/// SubSection.Owner.
	/// </summary>
	internal class Band
	{
		private ModelSubSection _subSection;

		private TopCaption _caption;
		private bool _collapsed;
		private List<Brick> _bricks = new List<Brick>();

		public Band(C1FlexReportDesigner owner, ModelSubSection subSection)
		{
			Id = BBId.NewBandId();
			_subSection = subSection;
			_caption = new TopCaption() { Height = 18f };
		}

		/// <summary>
		/// The band's ID.
		/// </summary>
		public BBId Id
		{
			get;
			private set;
		}

		/// <summary>
		/// The model subsection driving this UI element.
		/// </summary>
		public ModelSubSection SubSection
		{
			get { return _subSection; }
		}

		/// <summary>
		/// Whether the band is collapsed or not.
		/// </summary>
		public bool Collapsed
		{
			get
			{
				return _collapsed;
			}
			set
			{
				_collapsed = value;
			}
		}

		/// <summary>
		/// The height of band's contents.
		/// </summary>
		public float BodyHeight
		{
			get
			{
                // A collapsed band contributes no body height, but it still counts its caption in
                // GetTotalHeight.
                return Collapsed ? 0 :
                    SubSection.Height;
			}
		}

		/// <summary>
		/// Get the band's total height, taking zoom level into account.
		/// </summary>
		/// <param name="zoomFactor">Zoom level in effect.</param>
		public float GetTotalHeight(float zoomFactor)
		{
			// Only the body is zoomed. The caption height is added unscaled.
			return BodyHeight * zoomFactor + CaptionHeight;
		}

		/// <summary>
		/// The height of the band's caption, or zero if the caption is hidden.
		/// </summary>
		public float CaptionHeight
		{
			get
			{
                return Caption.Visibility == BandCaptionVisibility.NotVisible ? 0.0f : Caption.Height;
			}
		}

		/// <summary>
		/// The actual caption.
		/// </summary>
		public TopCaption Caption
		{
			get { return _caption; }
		}

		/// <summary>
		/// Collection of bricks that make up this band.
		/// </summary>
		public List<Brick> Bricks
		{
			get { return _bricks; }
		}

		public IEnumerable<Band> GetBandsInSection(C1FlexReportDesigner designer)
		{
			return designer.Bands.Where(band_ => band_.SubSection.Owner == SubSection.Owner);
		}

		public Band GetSectionBand(C1FlexReportDesigner designer)
		{
			// FindIndex returns -1 when no band matches, and the indexer then throws.
			return designer.Bands[GetSectionBandIdx(designer)];
		}

        public int GetSectionBandIdx(C1FlexReportDesigner designer)
        {
            return designer.Bands.FindIndex(band_ => band_.SubSection.Owner == SubSection.Owner);
        }

		/// <summary>
		/// Return whether the subsections of the band given are equal or not.
		/// </summary>
		/// <param name="other">The other band to compare to.</param>
		/// <returns>True if this the same as the other, false otherwise.</returns>
		public bool IsSameSection(Band other)
		{
			return this.SubSection.Owner == other.SubSection.Owner;
		}

        public bool IsSectionHeader
        {
            get { return this.SubSection.SubSection.Index == 0; }
        }

		public float GetOffsetInSection(C1FlexReportDesigner designer)
		{
			var sectionIdx = GetSectionBandIdx(designer);
			var allBands = designer.Bands;

			float offset = 0.0f;
			// This assumes this band follows its section's first band in designer.Bands. Otherwise
			// the loop runs past the end.
			for (int idx = sectionIdx; allBands[idx] != this; ++idx)
            {
				offset += allBands[idx].BodyHeight;
            }

			return offset;
		}

		public void DrawBackground(DeviceContext dc, IRenderResourcesProvider irrp)
		{
			irrp.SolidBrush.SetColor(ColorF.White);

			float width = this.SubSection.Owner.Width;
			RectF backgroundRect = new RectF(width, this.BodyHeight);
			dc.FillRectangle(backgroundRect, irrp.SolidBrush);

			// The section owner's designer draws only behind the first subsection. Every band then
			// draws its own subsection on top.
			if (SubSection.SubSection.Index == 0)
			{
				SubSection.Owner.Designer.Draw(dc, width, irrp);
			}

			SubSection.Designer.Draw(dc, width, irrp);
		}
	}
}
