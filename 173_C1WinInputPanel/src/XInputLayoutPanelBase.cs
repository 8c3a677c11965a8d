/*
 * Base class for input elements that contain other input components. In design mode, it draws a
 * dashed outline one zoomed pixel outside its bounds, with the clip lifted so the outline is not
 * cut off. When a style set is applied, items not yet attached to an element tree are first bound
 * to the panel's input panel, then each one is styled in turn.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;

namespace C1.Win.InputPanel
{
	abstract class XInputLayoutPanelBase : XInputElement
	{
		private InputLayoutPanelBase _inputLayoutPanel;

		internal XInputLayoutPanelBase(InputLayoutPanelBase inputLayoutPanel) : base(inputLayoutPanel)
		{
			_inputLayoutPanel = inputLayoutPanel;
		}
		
		#region XLayoutPanelBase Overrides

		internal override bool IsLayoutPanel
		{
			get
			{
				return true;
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
			if (InDesignMode) 
			{
				GaldaZoPanel ip = InputComponent.InputPanel;
				// The clip is saved and restored so that painting after this render keeps its
				// normal clipping.
				Region clip = g.Clip;
				g.ResetClip();
				Rectangle bounds = InputComponent.InputPanel.GetBounds(this);
				int thickness = ip.Zoom(1);
				bounds.Inflate(thickness, thickness);
				ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Dashed);
				g.Clip = clip;
			}
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			foreach (InputComponent i in _inputLayoutPanel.Items)
			{
				if (i.XInputElement.Parent == null)
				{
					i.SetInputPanel(_inputLayoutPanel.InputPanel);
				}
				i.XInputElement.ApplyStyleSet(xss);
			}
		}

		#endregion
	}
}
