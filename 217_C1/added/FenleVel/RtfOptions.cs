// The RTF options form's two options the RTF exporter (src/FenleVel/Export/RtfExporter.cs) copies to and from it:
// whether shapes go into a drawing canvas and whether they are kept Word 2007 compatible, each a check box
// beside the Open XML and preview boxes.
using System.Windows.Forms;

namespace C1.FenleVel.Export
{
	public partial class RtfOptionsForm
	{
		private readonly CheckBox m_chkUseDrawingCanvas = new CheckBox { AutoSize = true, FlatStyle = FlatStyle.System, Location = new System.Drawing.Point(200, 190), Name = "m_chkUseDrawingCanvas", Text = "Use drawing canvas" };
		private readonly CheckBox m_chkShapesWord2007Compatible = new CheckBox { AutoSize = true, FlatStyle = FlatStyle.System, Location = new System.Drawing.Point(200, 214), Name = "m_chkShapesWord2007Compatible", Text = "Word 2007 compatible shapes" };

		/// <summary>Whether the exported shapes are placed in a drawing canvas.</summary>
		public bool UseDrawingCanvas
		{
			get { return m_chkUseDrawingCanvas.Checked; }
			set { m_chkUseDrawingCanvas.Checked = value; }
		}

		/// <summary>Whether the exported shapes are kept compatible with Word 2007.</summary>
		public bool ShapesWord2007Compatible
		{
			get { return m_chkShapesWord2007Compatible.Checked; }
			set { m_chkShapesWord2007Compatible.Checked = value; }
		}

		/// <summary>Adds the two option boxes to the form.</summary>
		protected override void Init()
		{
			base.Init();
			if (!Controls.Contains(m_chkUseDrawingCanvas))
			{
				Controls.Add(m_chkUseDrawingCanvas);
				Controls.Add(m_chkShapesWord2007Compatible);
			}
		}
	}
}
