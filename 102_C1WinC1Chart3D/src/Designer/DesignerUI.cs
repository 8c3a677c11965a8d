/*
 * Draws and drives an in-place editing layer over a 3D chart. It works either inside a
 * ChartDesigner or attached directly to a chart at run time. GetHitTest maps the cursor to a
 * header, footer, legend or chart-area region, stores that region's rectangle in r and
 * invalidates. The chart's Paint handler then calls PaintAdornments, which outlines the region and
 * renders the main toolbar plus a context toolbar beside it. Clicks go first to the toolbars, then
 * to in-place text editing. Menus and picker dialogs write results into chart styles inside batch
 * updates and then call NotifyChanges, while m_inUI holds off hit testing until they close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.C1ChartBase;
using C1.Win.C1Chart3D;
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart3D.Designer
{
	public class DesignerUI : C1.Win.C1ChartBase.Designer.BaseDesignerUI
	{
		private ChartDesigner _designer;
		private ChartRegionEnum _chartRegion;
		private C1Chart3D _chart;
		private bool _mouseInside;
    
    /// <summary>
    /// Resolves the chart from the designer's control when a designer is attached, otherwise from
    /// the chart given at run time; a designer control that is not a C1Chart3D yields null.
    /// </summary>
    private C1Chart3D Chart
		{
			get 
			{ 
				if (_designer != null)
					return _designer.Control as C1Chart3D;
				else
					return _chart;	
			}
		}

		/// <summary>
		/// Both constructors set _designer or _chart before calling this, which matters because
		/// CreateToolbars and the event hookups below read Chart.
		/// </summary>
		private void Init()
		{
			_toolTip = new ToolTip(this);
      m_timer.Tick += new EventHandler(timer_Tick);
      m_timer.Interval = PopupTime;
			CreateToolbars();
			Chart.Paint += new PaintEventHandler(Chart_Paint);
      Chart.ChartChanged +=new EventHandler(Chart_Changed);
		}

    /// <summary>
    /// The outline drawn around the hovered region; GetHitTest also uses its Contains so that the
    /// outline itself keeps the point claimed.
    /// </summary>
    private C1.Win.C1ChartBase.Designer.ElementAdornment ea = new C1.Win.C1ChartBase.Designer.ElementAdornment();
    /// <summary>
    /// Rectangle of the region found by the last hit test; Rectangle.Empty means no region is
    /// highlighted, and GetHitTest compares against it to detect a change of region.
    /// </summary>
    private Rectangle r = Rectangle.Empty;

    /// <summary>
    /// Returns true when there is no designer or no selection service, so at run time adornments
    /// are always painted and hit tests always proceed.
    /// </summary>
    private bool IsSelected
    {
      get
      {
        if (_designer != null)
        {
          ISelectionService selSvc = (ISelectionService)_designer.GetServiceInternal(typeof(ISelectionService));
          if (selSvc != null)
          {
            return selSvc.GetComponentSelected(_designer.Component);
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Design-time path: only Click is hooked here, while mouse enter and leave are hooked only by
    /// the runtime constructor.
    /// </summary>
    internal DesignerUI(ChartDesigner designer)
    {
      m_basedesigner = designer;
      _designer = designer;
      _designer.Control.Click += new EventHandler(Chart_Click);
      this.Init();
    }

    /// <summary>
    /// Routes a click in priority order: pending menu or dialog, main toolbar, visible context
    /// toolbar, then text editing of the hovered title or legend.
    /// </summary>
    protected void Chart_Click(object sender, EventArgs e)
    {
      if (!m_isweb && _designer != null) 
      {
        // At design time a refused component-change request cancels the whole click before any
        // state is touched.
        if (!_designer.TryRaiseComponentChanging())
        {
          return;
        }
      }
      
      _toolTip.Text = "";
      // While a menu or dialog has raised m_inUI, the next click is consumed only to clear that
      // flag, so it cannot also hit a toolbar or start editing.
      if (m_inUI)
      {
        m_inUI = false;
        return;
      }
      Point p = GetCursorPosition();
      if (_toolBar != null)
      {
        Rectangle r1 = _toolBar.Rectangle;
        if (r1.Contains(p))
        {
          _toolBar.Click(p);
          return;
        }
      }
      if (_ctxToolBar != null)
      {
        Rectangle r1 = _ctxToolBar.Rectangle;
        // The context toolbar only takes the click while m_btn_visible is set, since its rectangle
        // may be stale after it was hidden.
        if (r1.Contains(p) && m_btn_visible)
        {
          _ctxToolBar.Click(p);
          return;
        }
      }
      baseChartRect crect = Selection;
      if (crect != null)
      {
        // Chart-area clicks fall through with no action; only titles and the legend have editable
        // text.
        if (_chartRegion == ChartRegionEnum.Header || _chartRegion == ChartRegionEnum.Footer || _chartRegion == ChartRegionEnum.Legend)
        {
          EditText(crect, p);
        }
      }

    }

    public void Mouse_Enter(object sender, EventArgs e)
    {
      _mouseInside = true;
      // Setting _mouseInside lets PaintAdornments draw the dotted runtime border on the next
      // repaint.
      this.InvalidateNotFireChanged();
    }
    public void Mouse_Leave(object sender, EventArgs e)
    {
      _mouseInside = false;
      this.InvalidateNotFireChanged();
      // Dropping the region to None makes PaintSelection and UpdateSelection treat nothing as
      // hovered until the next hit test.
      _chartRegion = ChartRegionEnum.None;
    }

    public DesignerUI(C1.Win.C1Chart3D.C1Chart3D chart)
    {
      // Runtime path: also hooks enter and leave so the dotted border follows the mouse.
      m_runtime = true;
      m_basechart = chart;
      _chart = chart;
      _chart.Click += new EventHandler(Chart_Click);
      _chart.MouseEnter += new EventHandler(Mouse_Enter);
      _chart.MouseLeave += new EventHandler(Mouse_Leave);
      this.Init();
    }

    private void Chart_Changed(object sender, EventArgs e)
    {
      // Only flags the gallery as stale; toolBar_BeforePaint resyncs the type buttons once, before
      // the next toolbar paint, rather than on every change.
      m_updateGallery = true;
    }

    public override void Dispose()
    {
			// Must run before _chart or _designer is nulled below, because Chart reads those
			// fields to find the control to unhook.
			if (this.Chart != null) this.Chart.Paint -= new PaintEventHandler(this.Chart_Paint);
      if (m_runtime)
      {
        if (_chart != null)
        {
          // Removing with a new delegate works because delegate equality compares the target
          // object and method, not the instance.
          _chart.Click -= new EventHandler(Chart_Click);
          _chart.MouseEnter -= new EventHandler(Mouse_Enter);
          _chart.MouseLeave -= new EventHandler(Mouse_Leave);
          _chart = null;
        }
      }
      else
      {
        if (_designer != null)
        {
          if (_designer.Control != null)
            _designer.Control.Click -= new EventHandler(Chart_Click);
          _designer = null;
        }
      }
			base.Dispose();
    }
    
    private void Chart_Paint(object sender, PaintEventArgs e)
    {
      
      // Painting is skipped when the designer disables its UI or in web mode; otherwise m_drawUI
      // gates the adornments.
      if (_designer != null && !_designer.EnableUI)
        return;
      if (m_isweb)
        return;
      if (m_drawUI)
      {
        this.PaintAdornments(e);
      }
    }

    /// <summary>
    /// The main toolbar is laid out as 0 toggle, 1 chart type, 2 sub-type, 3 layout. The context
    /// toolbar is 0 font, 1 background, 2 border, 3 compass. Other methods index these buttons by
    /// position, so the order must not change.
    /// </summary>
    private void CreateToolbars()
    {
      _toolBar = new C1.Win.C1ChartBase.Designer.ChToolBar(Chart);
      _toolBar.Location = new Point(8, 8);

			// The toggle button's Text of ">" or "<" is the state toolBar_Click reads to open or
			// close the toolbar.
			C1.Win.C1ChartBase.Designer.ChToolBarButton b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(">");
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Open toolbar");
			b.Images = ImageStore.ToolbarButton;
			b.ImageIndex = 0;
			b.Click +=new EventHandler( toolBar_Click);
			_toolBar.Buttons.Add(b);

			b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(ImageStore.ChartTypes32x32, true);
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Chart type"); 
			b.ContextMenuStrip = ChartTypeMenu;
      b.ImageSize = new Size(32,32);
			// Gallery and layout buttons start hidden; the toggle button reveals them through
			// ShowToolbar.
			b.Visible = false;
			_toolBar.Buttons.Add(b);

			b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(ImageStore.Bar32x32, true);
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Chart sub-type"); 
      // Building the sub-type menu reads Buttons[1].ImageIndex, so the chart-type button must
      // already be in the toolbar at this point.
      b.ContextMenuStrip = ChartSubTypeMenu;
      b.ImageSize = new Size(32, 32);
			b.Visible = false;
			_toolBar.Buttons.Add(b);

			b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, true);
			b.ImageIndex = 5;
			b.ImageSize = new Size(24, 24);
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Layout"); 
			b.Visible = false;
			b.ContextMenuStrip = LayoutMenu;
			_toolBar.Buttons.Add(b);

			_toolBar.BeforePaint +=new EventHandler(toolBar_BeforePaint);

      //Context Buttons
      _ctxToolBar = new C1.Win.C1ChartBase.Designer.ChToolBar(Chart);
      b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Font"); 
      b.ImageIndex = 2;
      b.Click += new EventHandler(ctxToolBar_Click);
      _ctxToolBar.Buttons.Add(b);

      b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Background"); 
      b.ImageIndex = 3;
      b.Click += new EventHandler(ctxToolBar_Click);
      _ctxToolBar.Buttons.Add(b);

      b = new C1.Win.C1ChartBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1.Util.Localization.C1Localizer.GetString("Border"); 
      b.ImageIndex = 4;
      b.Click += new EventHandler(ctxToolBar_Click);
      _ctxToolBar.Buttons.Add(b);

      b=new C1.Win.C1ChartBase.Designer.ChToolBarButton("",true);
      b.ContextMenuStrip = CompassMenu;
      _ctxToolBar.Buttons.Add(b);

      // Every menu-carrying button on either toolbar also gets menu_Click, which only positions
      // the menu in web mode.
      foreach (C1.Win.C1ChartBase.Designer.ChToolBarButton butt in _toolBar.Buttons)
      {
        if (butt.ContextMenuStrip != null)
          butt.Click += new EventHandler(menu_Click);
      }

      foreach (C1.Win.C1ChartBase.Designer.ChToolBarButton butt in _ctxToolBar.Buttons)
      {
        if (butt.ContextMenuStrip != null)
          butt.Click += new EventHandler(menu_Click);
      }
      
		}

    private void menu_Click(object sender, EventArgs e)
    {
      if(m_isweb)
      {
        C1.Win.C1ChartBase.Designer.ChToolBarButton button = sender as C1.Win.C1ChartBase.Designer.ChToolBarButton;
        if (button != null)
        {
          // In web mode the menu opens under the button's left edge. It is shifted up by the
          // caption height before conversion to screen coordinates.
          button.MenuPoint = this.PointToScreen(new Point(button.Rectangle.Left, button.Rectangle.Bottom - SystemInformation.CaptionHeight));
        }
      }
    }
    
    /// <summary>
    /// Finds the chart's current code in _chartCodes and mirrors it on the gallery buttons. For
    /// example, a code of 45 is found in row 1 at index 2, so the chart-type image becomes 1 and
    /// the sub-type image becomes 2. An unmatched code leaves the buttons as they were.
    /// </summary>
    private void toolBar_BeforePaint(object sender, EventArgs e)
    {
      if (m_updateGallery)
      {
        // Cleared first so the search runs once per chart change, not on every toolbar paint.
        m_updateGallery = false;
        int chartType = -1, subType = -1;

        int cc = WizardProps.BitsToInt(WizardProps.GetChartCode(Chart));
        bool found = false;
        for (int i = 0; i < _chartCodes.Length; i++)
        {
          int[] row = _chartCodes[i];
          for (int j = 0; j < row.Length; j++)
          {
            if (row[j] == cc)
            {
              chartType = i;
              subType = j;
              found = true;
              break;
            }
          }
          // The inner break only leaves the row loop; this check ends the outer search.
          if (found) break;
        }
        if (found)
        {
          _toolBar.Buttons[1].ImageIndex = chartType;
          // Here the large images are used, and the sub-type menu is rebuilt with one entry per
          // image, each labelled from the code at the same position in the matched row.
          Image[] images = GetSubtypeImages(chartType, false);
          _toolBar.Buttons[2].Images = images;
          _toolBar.Buttons[2].ImageIndex = subType;
          if(_chartSubTypeMenu != null)
          {
            _chartSubTypeMenu.Items.Clear();
            for (int i = 0; i < images.Length; i++)
            {
              _chartSubTypeMenu.Items.Add(this.WizardProps.GetInfo(_chartCodes[_toolBar.Buttons[1].ImageIndex][i]), images[i],
                new EventHandler(ChartSubTypeMenuClick_Handler));
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Flips the toggle between its closed ("&gt;", image 0) and open ("&lt;", image 1) states and
    /// shows or hides the other main-toolbar buttons to match.
    /// </summary>
    private void toolBar_Click(object sender, EventArgs e)
    {
      C1.Win.C1ChartBase.Designer.ChToolBarButton button = sender as C1.Win.C1ChartBase.Designer.ChToolBarButton;
      if (button != null)
      {
        string opt = button.Text;
        if (opt == "<")
        {
          button.Text = ">";
          button.ImageIndex = 0;
          ShowToolbar(false);
          button.StatusText = C1.Util.Localization.C1Localizer.GetString("Open toolbar");
        }
        else if (opt == ">")
        {
          button.Text = "<";
          button.ImageIndex = 1;
          button.StatusText = C1.Util.Localization.C1Localizer.GetString("Close toolbar");
          ShowToolbar(true);
        }
      }
    }

    private void ctxToolBar_Click(object sender, EventArgs e)
    {
      C1.Win.C1ChartBase.Designer.ChToolBarButton button = sender as C1.Win.C1ChartBase.Designer.ChToolBarButton;
      if (button != null)
      {
        // The button's position selects the action, matching the context toolbar order built in
        // CreateToolbars; the compass button at 3 has no case here because it opens a menu.
        int index = _ctxToolBar.Buttons.IndexOf(button);
        switch (index)
        {
          case 0:
            C1.Win.C1ChartBase.baseChartRect crect = this.Selection;
            if (crect != null)
            {
              // The font dialog is modal, so m_inUI can be cleared right after it returns, whether
              // or not it was confirmed.
              m_inUI = true;
              FontDialog dlg = new FontDialog();
              dlg.Font = crect.Style.Font;
              dlg.Color = crect.Style.ForeColor;
              dlg.ShowColor = true;
              if (dlg.ShowDialog() == DialogResult.OK)
              {
                // The batch update groups the font and colour changes before designers are
                // notified.
                this.Chart.StartBatchUpdate();
                crect.Style.Font = dlg.Font;
                crect.Style.ForeColor = dlg.Color;
                this.Chart.EndBatchUpdate();
                this.NotifyChanges();
              }
              m_inUI = false;
            }
            break;
          case 1:
            crect = this.Selection;
            if (crect != null)
            {
              m_inUI = true;
              FillPickerForm dlg = new FillPickerForm(null);

              dlg.Color1 = crect.Style.BackColor;
              dlg.Color2 = crect.Style.BackColor2;
              // These casts convert between enum types by numeric value, so the two enum families
              // must keep matching member values.
              dlg.GradientStyle = (C1.Win.C1Chart.GradientStyleEnum)crect.Style.GradientStyle;
              dlg.HathcStyle = (C1.Win.C1Chart.HatchStyleEnum)crect.Style.HatchStyle;
              dlg.Opaque = crect.Style.Opaque;
              
              // Kept in a field because the picker writes its values back from FillPicker_Closing,
              // not from here.
              m_crect = crect;
              
              Rectangle r = button.Rectangle;
              r = this.RectangleToScreen(r);
              // The picker opens just under the clicked button in screen coordinates; PlaceDialog
              // then gets the final say on its position.
              dlg.Location = new Point(r.Left, r.Bottom);
              dlg.DoEvents = false;
              dlg.Closing += new System.ComponentModel.CancelEventHandler(FillPicker_Closing);
              PlaceDialog(dlg);
              dlg.ShowDialog();

            }
            break;
          case 2:
            crect = this.Selection;
            if (crect != null)
            {
              m_inUI = true;
              BorderPickerForm dlg = new BorderPickerForm(null);
              // The dialog's ranges come from the border's own thickness and rounding limits
              // before the current values are loaded.
              dlg.setLimits(crect.Style.Border._thicknessMax, crect.Style.Border._roundingMax);
              dlg.Height = dlg.Height + 8;
              dlg.BorderStyle = (C1.Win.C1ChartBase.BorderStyleEnum)crect.Style.Border.BorderStyle;
              dlg.Color = crect.Style.Border.Color;
              dlg.Thickness = crect.Style.Border.Thickness;
              dlg.R0 = crect.Style.Border.RadLeftTop;
              dlg.R1 = crect.Style.Border.RadRightTop;
              dlg.R2 = crect.Style.Border.RadRightBottom;
              dlg.R3 = crect.Style.Border.RadLeftBottom;

              m_crect = crect;
              
              Rectangle r = button.Rectangle;
              r = this.RectangleToScreen(r);
              dlg.Location = new Point(r.Left, r.Bottom);
              dlg.DoEvents = false;
              dlg.Closing += new System.ComponentModel.CancelEventHandler(BorderPicker_Closing);
              PlaceDialog(dlg);
              dlg.ShowDialog();
            }
            break;
        }
      }
    }

    /// <summary>
    /// Applies the fill picker's values whenever the form closes, with no dialog result check, and
    /// clears m_inUI so hit testing resumes.
    /// </summary>
    private void FillPicker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      FillPickerForm dlg = sender as FillPickerForm;
      if (dlg != null)
      {
        if (this.m_crect != null)
        {
          Chart.StartBatchUpdate();
          m_crect.Style.BackColor = dlg.Color1;
          m_crect.Style.BackColor2 = dlg.Color2;
          m_crect.Style.Opaque = dlg.Opaque;
          m_crect.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)dlg.GradientStyle;
          m_crect.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)dlg.HathcStyle;
          m_inUI = false;
          Chart.EndBatchUpdate();
          this.NotifyChanges();
        }
      }
    }

    /// <summary>
    /// Copies style, colour, thickness and all four corner radii back to the stored rectangle, then
    /// clears m_inUI and notifies.
    /// </summary>
    private void BorderPicker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      BorderPickerForm dlg = sender as BorderPickerForm;
      if (dlg != null)
      {
        if (this.m_crect != null)
        {
          Chart.StartBatchUpdate();
          m_crect.Style.Border.BorderStyle = (C1.Win.C1ChartBase.BorderStyleEnum)dlg.BorderStyle;
          m_crect.Style.Border.Color = dlg.Color;
          m_crect.Style.Border.Thickness = dlg.Thickness;
          m_crect.Style.Border.RadLeftTop = dlg.R0;
          m_crect.Style.Border.RadRightTop = dlg.R1;
          m_crect.Style.Border.RadRightBottom = dlg.R2;
          m_crect.Style.Border.RadLeftBottom = dlg.R3;
          Chart.EndBatchUpdate();
          m_inUI = false;
          this.NotifyChanges();
        }

      }
    }

    private WizardProps _wp;
    /// <summary>
    /// Created on first use for the current chart and reused afterwards.
    /// </summary>
    private WizardProps WizardProps
    {
      get
      {
        if (_wp == null) _wp = new WizardProps(Chart);
        return _wp;
      }
    }

    private ContextMenuStrip _chartTypeMenu;
    /// <summary>
    /// Item positions equal chart-type indices, which line up with the rows of _chartCodes and the
    /// cases of GetSubtypeImages; _chart_types must have at least as many entries as
    /// ImageStore.ChartTypes.
    /// </summary>
    private ContextMenuStrip ChartTypeMenu
    {
      get
      {
        if (_chartTypeMenu == null)
        {
          _chartTypeMenu = new ContextMenuStrip();
          for (int i = 0; i < ImageStore.ChartTypes.Length; i++)
          {
            _chartTypeMenu.Items.Add(_chart_types[i], ImageStore.ChartTypes[i],
              new EventHandler(ChartTypeMenuClick_Handler));
          }
          _chartTypeMenu.ImageScalingSize = new Size(64, 64);
        }
        return _chartTypeMenu;
      }
    }

	/// <summary>
	/// Localized once, when the type is initialized.
	/// </summary>
	private static string[] _chart_types = {C1.Util.Localization.C1Localizer.GetString("Bar"), C1.Util.Localization.C1Localizer.GetString("Scatter"), C1.Util.Localization.C1Localizer.GetString("Surface")};

    /// <summary>
    /// Switches to the first sub-type of the chosen type; for example, the Surface item at index 2
    /// applies code 4. The small images go on the sub-type button here, and the sub-type menu
    /// itself is only rebuilt later by toolBar_BeforePaint when m_updateGallery is set.
    /// </summary>
    private void ChartTypeMenuClick_Handler(object sender, EventArgs e)
    {
      ToolStripMenuItem itm = sender as ToolStripMenuItem;
      if (itm != null)
      {
        int type = _chartTypeMenu.Items.IndexOf(itm);
        if (type >= 0)
        {
          Image[] images = GetSubtypeImages(type, true);
          _toolBar.Buttons[1].ImageIndex = type;
          _toolBar.Buttons[2].Images = images;
          _toolBar.Buttons[2].ImageIndex = 0;
          WizardProps wp = this.WizardProps;
          wp.SetChartCode(_chartCodes[type][0]);
          wp.ApplyGallery(Chart);
          NotifyChanges();
        }
      }
    }
	
    /// <summary>
    /// Draws on a Graphics created from the chart and disposes it afterwards, for callers that have
    /// no paint event at hand.
    /// </summary>
    protected virtual void PaintChartTypeTip(Rectangle r, string s)
    {
      Graphics g = Chart.CreateGraphics();
      PaintChartTypeTip(g, r, s);
      g.Dispose();
    }

    protected void PaintChartTypeTip(Graphics g, Rectangle r, string text)
    {
      // A rounded rectangle of radius 3 in window colours, with the text centred on both axes.
      C1.Win.C1ChartBase.baseChartUtils.DrawRoundRectangle(g, SystemBrushes.Window, SystemPens.Highlight, r, 3);
      StringFormat f = new StringFormat();
      f.Alignment = StringAlignment.Center;
      f.LineAlignment = StringAlignment.Center;
      g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, r, f);
      f.Dispose();
    }

    /// <summary>
    /// Rows are chart types (Bar, Scatter, Surface) and columns are their sub-types. Each value is
    /// passed to WizardProps.SetChartCode and matched against the chart's current code in
    /// toolBar_BeforePaint.
    /// </summary>
    private int[][] _chartCodes = new int[][]{
                                    new int[]   {6,     10,      14,   30,     46,    62},   //Bar
                                    new int[]   {13,    77,      45,   173},  //Scatter
                                    new int[]   {4,     8,       12,   24,     40,    56, 152, 168, 184}};  //Surface

    private ContextMenuStrip _chartSubTypeMenu;
    /// <summary>
    /// Built once from the large bar images, labelled with the codes of the row currently shown on
    /// the chart-type button; toolBar_BeforePaint replaces its items later.
    /// </summary>
    private ContextMenuStrip ChartSubTypeMenu
    {
      get
      {
        if (_chartSubTypeMenu == null)
        {
          _chartSubTypeMenu = new ContextMenuStrip();
          Image[] images = ImageStore.Bar64x64;
          for (int i = 0; i < images.Length; i++)
          {
            _chartSubTypeMenu.Items.Add(this.WizardProps.GetInfo(_chartCodes[_toolBar.Buttons[1].ImageIndex][i]), images[i],
              new EventHandler(ChartSubTypeMenuClick_Handler));
          }
          _chartSubTypeMenu.ImageScalingSize = new Size(64, 64);
        }
        return _chartSubTypeMenu;
      }
    }

    /// <summary>
    /// The item's position chooses the column within the row of the current chart type; for
    /// example, Bar with item 3 applies code 30.
    /// </summary>
    private void ChartSubTypeMenuClick_Handler(object sender, EventArgs e)
    {
      ToolStripMenuItem itm = sender as ToolStripMenuItem;
      if (itm != null)
      {
        int type = _chartSubTypeMenu.Items.IndexOf(itm);
        if (type >= 0)
        {
          _toolBar.Buttons[2].ImageIndex = type;
          WizardProps wp = this.WizardProps;
          wp.SetChartCode(_chartCodes[_toolBar.Buttons[1].ImageIndex][type]);
          wp.ApplyGallery(Chart);
          NotifyChanges();
        }
      }
    }

    /// <summary>
    /// Returns null for any type outside 0 to 2; small selects the 32x32 set, otherwise 64x64.
    /// </summary>
    private Image[] GetSubtypeImages(int type, bool small)
    {
      switch (type)
      {
        case 0: return small ? ImageStore.Bar32x32 : ImageStore.Bar64x64;
        case 1: return small ? ImageStore.Scatter32x32 : ImageStore.Scatter64x64;
        case 2: return small ? ImageStore.Surface32x32 : ImageStore.Surface64x64;
      }
      return null;
    }

    private ContextMenuStrip _layoutMenu;
    /// <summary>
    /// Menu_Click identifies these items by their localized text, so labels must match the strings
    /// it compares against.
    /// </summary>
    private ContextMenuStrip LayoutMenu
    {
      get
      {
        if (_layoutMenu == null)
        {
          _layoutMenu = new ContextMenuStrip();
          _layoutMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("Header"), null, new EventHandler(Menu_Click));
          _layoutMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("Footer"), null, new EventHandler(Menu_Click));
          _layoutMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("Legend"), null, new EventHandler(Menu_Click));
          _layoutMenu.Opening += new System.ComponentModel.CancelEventHandler(LayoutMenu_Popup);
        }
        return _layoutMenu;
      }
    }

    /// <summary>
    /// Titles show as checked only when visible and non-empty, matching Menu_Click, which fills in
    /// default text when it shows an empty title.
    /// </summary>
    private void LayoutMenu_Popup(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (this.Chart != null)
      {
        ((ToolStripMenuItem)_layoutMenu.Items[0]).Checked = Chart.Header.Visible && (Chart.Header.Text.Length>0);
        ((ToolStripMenuItem)_layoutMenu.Items[1]).Checked = Chart.Footer.Visible && (Chart.Footer.Text.Length>0);
        ((ToolStripMenuItem)_layoutMenu.Items[2]).Checked = Chart.Legend.Visible;
        // Holds off hit testing and swallows the next chart click while the menu is open.
        m_inUI = true;
      }
    }

    private ContextMenuStrip _compassMenu;
    /// <summary>
    /// Item order North, South, West, East is relied on by CompassMenu_Popup's indices.
    /// </summary>
    private ContextMenuStrip CompassMenu
    {
      get
      {
        if (_compassMenu == null)
        {
          _compassMenu = new ContextMenuStrip();
          _compassMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("North"), null, new EventHandler(Menu_Click));
          _compassMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("South"), null, new EventHandler(Menu_Click));
          _compassMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("West"), null, new EventHandler(Menu_Click));
          _compassMenu.Items.Add(C1.Util.Localization.C1Localizer.GetString("East"), null, new EventHandler(Menu_Click));

          foreach (ToolStripMenuItem item in _compassMenu.Items)
          {
            item.CheckOnClick = true;
          }
          _compassMenu.Opening += new System.ComponentModel.CancelEventHandler(CompassMenu_Popup);
        }
        return _compassMenu;
      }
    }

    /// <summary>
    /// Captures the hovered rectangle into m_rect so Menu_Click moves the same element even if the
    /// hover changes while the menu is open. It then checks only the item that matches its current
    /// compass side.
    /// </summary>
    private void CompassMenu_Popup(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.m_rect = this.Selection;
      if (this.m_rect != null)
      {
        foreach (ToolStripMenuItem item in _compassMenu.Items)
        {
          item.Checked = false;
          item.Enabled = true;
          item.Visible = true;
        }

        switch (this.m_rect.Compass)
        {
          case CompassEnum.North:
            ((ToolStripMenuItem)CompassMenu.Items[0]).Checked = true;
            break;
          case CompassEnum.South:
            ((ToolStripMenuItem)CompassMenu.Items[1]).Checked = true;
            break;
          case CompassEnum.West:
            ((ToolStripMenuItem)CompassMenu.Items[2]).Checked = true;
            break;
          case CompassEnum.East:
            ((ToolStripMenuItem)CompassMenu.Items[3]).Checked = true;
            break;
        }
        m_inUI = true;
      }
    }

    /// <summary>
    /// Layout items toggle visibility from their pre-click checked state: a header that is hidden
    /// shows unchecked, so the click sets Visible to true. The header also receives default text if
    /// it has none.
    /// </summary>
    private void Menu_Click(object sender, EventArgs e)
    {
      string item = null;
      bool check = false;

      ToolStripMenuItem mi = sender as ToolStripMenuItem;
      if (mi != null)
      {
        item = mi.Text;
        check = mi.Checked;
      }

      if ((item != null) && (this.Chart != null))
      {
        if (item == C1.Util.Localization.C1Localizer.GetString("Header"))
        {
          Chart.Header.Visible = !check;
          if (Chart.Header.Visible && (Chart.Header.Text.Length == 0))
            Chart.Header.Text = C1.Util.Localization.C1Localizer.GetString("Header");
        }
        else if (item == C1.Util.Localization.C1Localizer.GetString("Footer"))
        {
          Chart.Footer.Visible = !check;
          if (Chart.Footer.Visible && (Chart.Footer.Text.Length == 0))
            Chart.Footer.Text = C1.Util.Localization.C1Localizer.GetString("Footer");
        }
        else if (item == C1.Util.Localization.C1Localizer.GetString("Legend"))
        {
          Chart.Legend.Visible = !check;
        }
        else if (item == C1.Util.Localization.C1Localizer.GetString("North"))
        {
          if (this.m_rect != null)
          {
            m_rect.Compass = CompassEnum.North;
            // The context toolbar is hidden after a move because its anchoring rectangle is no
            // longer where the element sits.
            this.m_btn_visible = false;
          }
        }
        else if (item == C1.Util.Localization.C1Localizer.GetString("South"))
        {
          if (this.m_rect != null)
          {
            m_rect.Compass = CompassEnum.South;
            this.m_btn_visible = false;
          }
        }
        else if (item == C1.Util.Localization.C1Localizer.GetString("West"))
        {
          if (this.m_rect != null)
          {
            m_rect.Compass = CompassEnum.West;
            this.m_btn_visible = false;
          }
        }
        else if (item == C1.Util.Localization.C1Localizer.GetString("East"))
        {
          if (this.m_rect != null)
          {
            m_rect.Compass = CompassEnum.East;
            this.m_btn_visible = false;
          }
        }
      }
      // Cleared after any item, including clicks that matched nothing, so hit testing resumes.
      m_inUI = false;
    }

    /// <summary>
    /// Paint order is: optional dotted border, main toolbar position, selection outline with
    /// context toolbar, main toolbar, then status bar.
    /// </summary>
    public void PaintAdornments(PaintEventArgs pe)
    {
      if (!IsSelected)
        return;

      Graphics g = pe.Graphics;

      if (Chart == null)
        return;
      if (m_dragging)
        return;
      if (_mouseInside || m_inUI)
      {
        // The dotted border is drawn only at run time and outside web mode, and only while the
        // mouse is inside or a menu or dialog is open.
        if (_designer == null && !m_isweb)
          ControlPaint.DrawBorder(g, Chart.ClientRectangle, SystemColors.ControlText, ButtonBorderStyle.Dotted);
      }
      _toolBar.AutoPosition(g);
      if (!r.IsEmpty)
      {
        // The stored rectangle is refreshed from the live selection because layout may have moved
        // the element since the hit test.
        baseChartRect crect = Selection;
        if (crect != null)
          r = crect._rect;
        Pen p = System.Drawing.SystemPens.ControlText;
        PaintSelection(g, p, r);
      }
      
      // Both toolbars are suppressed while the in-place text editor covers the element.
      if (!m_editing_text)
      {
        if(m_isweb)
        {
          _toolBar.Render(g, Point.Empty);
        }
        else
        {
          _toolBar.Render(g, Chart);
        }
      }
      PaintStatusBar(g);
    }

    /// <summary>
    /// Sets which context buttons apply to the region, draws the outline, then places the context
    /// toolbar so it avoids the main toolbar.
    /// </summary>
    private void PaintSelection(Graphics g, Pen pen, Rectangle rect)
    {
      ea.Rectangle = rect;
      string s = "";
      switch (_chartRegion)
      {
        case ChartRegionEnum.Header:
        case ChartRegionEnum.Footer:
        case ChartRegionEnum.Legend:
          _ctxToolBar.Buttons[0].Visible = true;
          _ctxToolBar.Buttons[1].Visible = true;
          _ctxToolBar.Buttons[2].Visible = true;
          _ctxToolBar.Buttons[3].Visible = true;
          break;
        // The chart area has no text, so font and compass are hidden and only background and
        // border remain.
        case ChartRegionEnum.ChartArea:
          _ctxToolBar.Buttons[0].Visible = false;
          _ctxToolBar.Buttons[1].Visible = true;
          _ctxToolBar.Buttons[2].Visible = true;
          _ctxToolBar.Buttons[3].Visible = false;
          break;
      }

      ea.Paint(g, s);
      this.UpdateSelection();
      if (_ctxToolBar != null && m_btn_visible && !m_editing_text)
      {
        Point p = GetCursorPosition();
        // While a menu or dialog is open the bar keeps its last position, so it does not jump away
        // from the open popup.
        if(!m_inUI)
          this.SetContextBarPosition(g, rect);

        // Fallbacks tried in turn are the region's top-right, bottom-left and bottom-right
        // corners; if all of them overlap the main toolbar, the bar is hidden and not rendered.
        if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
        {
          _ctxToolBar.Location = new Point(rect.Right - _ctxToolBar.Rectangle.Width, rect.Location.Y);
          if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
          {
            _ctxToolBar.Location = new Point(rect.Left, rect.Bottom - _ctxToolBar.Rectangle.Height);
            if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
            {
              _ctxToolBar.Location = new Point(rect.Right - _ctxToolBar.Rectangle.Width, rect.Bottom - _ctxToolBar.Rectangle.Height);
              if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
              {
                m_btn_visible = false;
                return;
              }
            }
          }
        }
        if (m_btn_visible)
        {
	        if(m_isweb)
	        {
	          _ctxToolBar.Render(g, Point.Empty);
	        }
	        else
	        {
	          _ctxToolBar.Render(g, Chart);
	        }
        }
      }
    }

		/// <summary>
		/// Starts at the region's top-left. When the bar is taller than half the region, or the
		/// region is the legend, it moves outside the region to the side with more room. For
		/// example, with a chart height of 400 and a region from 300 to 350, 300 is greater than
		/// 50, so the bar goes above. If it then overflows the right edge, it is right-aligned to
		/// the region.
		/// </summary>
		private void SetContextBarPosition(Graphics g, Rectangle rect)
		{
			_ctxToolBar.Location = rect.Location;
			_ctxToolBar.AutoPosition(g);
			Rectangle r2 = _ctxToolBar.Rectangle;
      Size s = Chart.Size;

      if (r2.Height > (rect.Height / 2) || (_chartRegion == ChartRegionEnum.Legend))
      {
        int top = rect.Top;
        int bottom = s.Height - rect.Bottom;
        if (top > bottom)
          _ctxToolBar.Location = new Point(r2.X, rect.Top - r2.Height);
        else
          _ctxToolBar.Location = new Point(r2.X, rect.Bottom);
      }
      if (_ctxToolBar.Location.X + r2.Width > s.Width)
      {
        _ctxToolBar.Location = new Point(rect.Right - r2.Width, _ctxToolBar.Location.Y);
      }
    }

    /// <summary>
    /// Returning true claims the point for this UI. Only titles and the legend claim it on a region
    /// hit; the chart area is highlighted but returns false.
    /// </summary>
    public override bool GetHitTest(Point point)
    {
      if (!IsSelected)
      {
        this.StatusText = "";
        return false;
      }
      if (Chart == null)
      {
        this.StatusText = "";
        return false;
      }
            
      // While a menu or dialog is open every point is claimed, without updating the region.
      if (m_inUI)
        return true;
      Point p = GetCursorPosition();
      if (ea.Contains(p) || _toolBar.Rectangle.Contains(p) ||
        (m_btn_visible && _ctxToolBar != null && _ctxToolBar.Rectangle.Contains(p)))
      {
        _toolTip.Text = GetToolTipText(p.X, p.Y);
        // Pointing at the main toolbar drops the stored region so the selection outline
        // disappears.
        if(_toolBar.Rectangle.Contains(p))
          r = Rectangle.Empty;
        if (SetStatusText(p.X, p.Y))
          this.InvalidateNotFireChanged();
        return true;
      }
      // Reached only off the adornments and toolbars, so the region follows the cursor.
      _chartRegion = ChartRegionFromCoord(p.X, p.Y);
      Rectangle r2 = Rectangle.Empty;
      bool result = false;
      switch (_chartRegion)
      {
        case ChartRegionEnum.Header:
          r2 = Chart.Header.baseTitle._rect;
          result = true;
          break;
        case ChartRegionEnum.Footer:
          r2 = Chart.Footer.baseTitle._rect;
          result = true;
          break;
        case ChartRegionEnum.Legend:
          r2 = Chart.Legend._rect;
          result = true;
          break;
        case ChartRegionEnum.ChartArea:
          r2 = Chart.ChartArea._rect;
          break;
        default:
          r2 = Rectangle.Empty;
          break;
      }

      bool ff = false;
      // On a region change the context bar is hidden and m_timer is restarted with PopupTime as
      // its interval, and a repaint is requested.
      if (r2 != r)
      {
        m_timer.Stop();
        m_btn_visible = false;
        m_timer.Start();
        r = r2;
        ff = true;
      }
      _toolTip.Text = GetToolTipText(p.X, p.Y);
      if (SetStatusText(p.X, p.Y))
        ff = true;
      if (ff) InvalidateNotFireChanged();
      return result;
    }

    /// <summary>
    /// Chooses the status text and returns true only when it differs from the last one, so callers
    /// repaint only on change. Over the context bar the text is just the region name; elsewhere
    /// titles and the legend add an edit hint, and None gives an empty string.
    /// </summary>
    private bool SetStatusText(int x, int y)
    {
      string text = "";
      if (_ctxToolBar.Rectangle.Contains(x, y))
      {
        switch (_chartRegion)
        {
          case ChartRegionEnum.Header:
            text = C1.Util.Localization.C1Localizer.GetString("Header");
            break;
          case ChartRegionEnum.Footer:
            text = C1.Util.Localization.C1Localizer.GetString("Footer");
            break;
          case ChartRegionEnum.Legend:
            text = C1.Util.Localization.C1Localizer.GetString("Legend");
            break;
          case ChartRegionEnum.ChartArea:
            text = C1.Util.Localization.C1Localizer.GetString("ChartArea");
            break;
        }
      }
 else
      switch (_chartRegion)
      {
        case ChartRegionEnum.Header:
          text = C1.Util.Localization.C1Localizer.GetString("Header")+": "+C1.Util.Localization.C1Localizer.GetString("Click to edit text");
          break;
        case ChartRegionEnum.Footer:
          text = C1.Util.Localization.C1Localizer.GetString("Footer")+": "+ C1.Util.Localization.C1Localizer.GetString("Click to edit text");
          break;
        case ChartRegionEnum.Legend:
          text = C1.Util.Localization.C1Localizer.GetString("Legend")+": "+C1.Util.Localization.C1Localizer.GetString("Click to edit text");
          break;
        case ChartRegionEnum.ChartArea:
          text = C1.Util.Localization.C1Localizer.GetString("ChartArea");
          break;
      }
      if (text != m_statusText)
      {
        m_statusText = text;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Checks header, footer, legend, then chart area; the first visible element containing the
    /// point wins, which settles overlaps such as a legend placed inside the chart area.
    /// </summary>
    private ChartRegionEnum ChartRegionFromCoord(int x, int y)
    {
      C1Chart3D chart = Chart;

      if (chart.Header.baseTitle._rect.Contains(x, y) && chart.Header.Visible)
        return ChartRegionEnum.Header;
      if (chart.Footer.baseTitle._rect.Contains(x, y) && chart.Footer.Visible)
        return ChartRegionEnum.Footer;
      if (chart.Legend._rect.Contains(x, y) && chart.Legend.Visible)
        return ChartRegionEnum.Legend;
      if (chart.ChartArea._rect.Contains(x, y) && chart.ChartArea.Visible)
        return ChartRegionEnum.ChartArea;
      return ChartRegionEnum.None;
    }

    /// <summary>
    /// Only designers are notified; at run time this does nothing.
    /// </summary>
    private void NotifyChanges()
    {
			if (_designer != null)
				_designer.NotifyChanges();
    }

    private enum ChartRegionEnum
    {
      None,
      Header,
      Footer,
      Legend,
      ChartArea
    };
    
    /// <summary>
    /// Mirrors _chartRegion into m_selection, leaving null for None.
    /// </summary>
    private void UpdateSelection()
    {
      m_selection = null;
      switch (_chartRegion)
      {
        case ChartRegionEnum.Header:
          baseChart chart = this.Chart;
          m_selection = chart.Header;
          break;
        case ChartRegionEnum.Footer:
          chart = this.Chart;
          m_selection = chart.Footer;
          break;
        case ChartRegionEnum.Legend:
          chart = this.Chart;
          m_selection = chart.Legend;
          break;
        case ChartRegionEnum.ChartArea:
          m_selection = this.Chart.ChartArea;
          break;
      }
    }

    /// <summary>
    /// Hides the context bar, raises m_inUI and sets m_editing_text before the modal editor opens
    /// over the element in screen coordinates. The repaint beforehand removes the toolbars behind
    /// it.
    /// </summary>
    private void EditText(baseChartRect crect, Point p)
    {
      this.m_btn_visible = false;
      m_inUI = true;

      TextForm f = new TextForm();
      f.Text = crect.Text;
      f.TextFont = crect.Style.Font;

      m_crect = crect;
      Rectangle r = crect._rect;
      r = this.RectangleToScreen(r);
      f.Location = r.Location;
      f.Size = r.Size;
      f.Closing += new System.ComponentModel.CancelEventHandler(TextForm_Closing);
      m_editing_text = true;
      this.InvalidateNotFireChanged();
      f.ShowDialog();
    }

    /// <summary>
    /// Writes the text and notifies only when it changed. The rectangle and both flags are reset on
    /// any close while a rectangle was stored.
    /// </summary>
    private void TextForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextForm f = sender as TextForm;
      if (f != null)
      {
        if (m_crect != null)
        {
          bool update = false;
          
          if (m_crect.Text != f.Text)
          {
            m_crect.Text = f.Text;
            update = true;
          }
          m_crect = null;
          m_inUI = false;
          this.m_editing_text = false;
          if (update)
          {
            NotifyChanges();
          }
        }
      }
    }
  }
}
