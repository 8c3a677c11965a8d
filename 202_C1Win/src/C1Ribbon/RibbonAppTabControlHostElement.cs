/*
 * Hosts a control inside a Panel that it creates on first use, owns and disposes, and keeps the
 * element's enabled state and style colors in step with the hosted control.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
  internal class RibbonAppTabControlHostElement : ControlHostElement, IDisposable
  {
    private Control _hostPanel = null;

    public RibbonAppTabControlHostElement():base()
    {
      this.Style = new Style();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_hostPanel != null)
          _hostPanel.Dispose();
        _hostPanel = null;
      }
    }

    protected override Control HostPanel
    {
      get
      {
        // The panel's Tag points back to this element.
        if (_hostPanel == null)
          _hostPanel = new Panel() { Tag = this, Margin = Padding.Empty };

        return _hostPanel;
      }
    }

    public override void ApplyStyle()
    {
      // Enabled flows from the element to the control, while the colors flow the other way, from
      // the control into Style.
      if (Control != null)
      {
        Control.Enabled = this.IsEnabled;
        Style.ForeColor = Control.ForeColor;
        Style.BackColor = Control.BackColor;
      }
    }
  }
}
