/*
 * Builds a sample print document with a tinted watermark showing the sample name, a page header
 * and footer, and four body pages with an outline tree for each page. The watermark text object is
 * kept in a field so that SampleName can change its text later. Its angle is recomputed from the
 * page size each time the document starting script runs.
 */
using System;

using C1.FenleVel;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
	[ToolboxItem(false)]
	public class SampleC1PrintDocument : C1PrintDocument
	{
		/// <summary>
		/// Watermark text, shared by SampleName, the start script and _makeTestDoc.
		/// </summary>
		RenderText _sampleNameRt = new RenderText();

		public SampleC1PrintDocument()
			: base("LICENSE_KEY_PLACEHOLDER")
		{
			_makeTestDoc(string.Empty);
		}
		public SampleC1PrintDocument(string documentName)
			: base("LICENSE_KEY_PLACEHOLDER")
		{
			_makeTestDoc(documentName);
		}

		[XmlIgnore]
		[C1Description("SampleC1PrintDocument.SampleName", "Gets or sets the name of the sample document (shown as watermark text).")]
		[C1Category("Preview")]
		public string SampleName 
		{
			get { return _sampleNameRt.Text; }
			set { _sampleNameRt.Text = _sampleName(value); }
		}
		/// <summary>
		/// A null or empty name falls back to the default sample string.
		/// </summary>
		string _sampleName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return C1.Win.FenleVel.Design.DesignStrings.SampleDocument.Sample;
			return name;
		}

		/// <summary>
		/// The angle is asin(h / diagonal) in degrees, which puts the watermark along the page
		/// diagonal. For 8.5 x 11 in: diagonal = sqrt(121 + 72.25) ≈ 13.90, h / d ≈ 0.791, angle ≈
		/// 52.3°. A square page gives 45°.
		/// </summary>
		protected override void ExecuteDocumentStartingScript()
		{
			double l = this.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Inch);
			double h = this.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Inch);
			double angle = Math.Asin(h / Math.Sqrt((h * h) + (l * l))) * 180 / Math.PI;
			_sampleNameRt.Style.TextAngle = (float)angle;
			
			// The angle is set before the base script runs.
			base.ExecuteDocumentStartingScript();
		}

		void _makeTestDoc(string docName)
		{
			Style.Font = new Font("Arial", 14);

			// watermark
			PageLayout.Watermark = new RenderArea();
			PageLayout.Watermark.Style.BackColor = Color.FromArgb(255, 255, 204);
			// The text takes the full height of the watermark area so it can be centered
			// vertically.
			_sampleNameRt.Height = "100%parent";
			// 45° holds only until the start script recomputes the angle from the page size.
			_sampleNameRt.Style.TextAngle = 45f;
			
			_sampleNameRt.Text = _sampleName(docName);
			_sampleNameRt.Style.Font = new Font("Arial", 46, FontStyle.Bold);
			_sampleNameRt.Style.TextAlignHorz = AlignHorzEnum.Center;
			_sampleNameRt.Style.TextAlignVert = AlignVertEnum.Center;
			_sampleNameRt.Style.TextColor = Color.FromArgb(102, 204, 204);
			PageLayout.Watermark.Children.Add(_sampleNameRt); 

			// page header table
			RenderTable rt = new RenderTable();
			rt.Height = "0.75in";
			rt.Style.BackColor = Color.FromArgb(204, 255, 153);
			// Single-row table: caption on the left, page count text on the right.
			rt.Cells[0, 0].RenderObject = new RenderText(DesignStrings.SampleDocument.PageHeader, AlignHorzEnum.Left);
			rt.Cells[0, 1].RenderObject = new RenderText(DesignStrings.SampleDocument.PageOfPages, AlignHorzEnum.Right);
			PageLayout.PageHeader = rt;

			// page footer table
			RenderTable rt1 = new RenderTable();
			// The footer row has a fixed height with its text aligned to the bottom, and the
			// current date on the right.
			rt1.Rows[0].Height = "0.75in";
			rt1.Style.BackColor = Color.FromArgb(204, 255, 153);
			rt1.Style.TextAlignVert = AlignVertEnum.Bottom;
			rt1.Cells[0, 0].RenderObject = new RenderText(DesignStrings.SampleDocument.PageFooter, AlignHorzEnum.Left);
			rt1.Cells[0, 1].RenderObject = new RenderText(DateTime.Today.ToLongDateString(), AlignHorzEnum.Right);
			PageLayout.PageFooter = rt1;
 
			// body
			for (int p = 0; p < 4; p++)
			{
				RenderText rt2 = new RenderText();
				rt2.Text = string.Format(C1.Win.FenleVel.Design.DesignStrings.SampleDocument.TextOnPageFmt, p + 1);
				OutlineNode on = new OutlineNode(string.Format(DesignStrings.SampleDocument.PageOutlineFmt, p + 1), rt2, SystemIcons.Information);
				OutlineNode on2 = new OutlineNode(string.Format(DesignStrings.SampleDocument.TopNodeFmt, 1), rt2, SystemIcons.Information);
				on2.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 1), rt2, SystemIcons.Information);
				on2.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 2), rt2, SystemIcons.Information);
				on2.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 3), rt2, SystemIcons.Information);
				on.Children.Add(on2);
				OutlineNode on3 = new OutlineNode(string.Format(DesignStrings.SampleDocument.TopNodeFmt, 2), rt2, SystemIcons.Information);
				on3.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 1), rt2, SystemIcons.Information);
				on3.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 2), rt2, SystemIcons.Information);
				on3.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 3), rt2, SystemIcons.Information);
				on.Children.Add(on3);
				OutlineNode on4 = new OutlineNode(string.Format(DesignStrings.SampleDocument.TopNodeFmt, 3), rt2, SystemIcons.Information);
				on4.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 1), rt2, SystemIcons.Information);
				on4.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 2), rt2, SystemIcons.Information);
				on4.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 3), rt2, SystemIcons.Information);
				on.Children.Add(on4);
				Outlines.Add(on);
				Body.Children.Add(rt2);
				// Page breaks before pages 2 to 4 put each text on its own page.
				if (p != 0)
					rt2.BreakBefore = BreakEnum.Page;
			}
		}
	}
}
