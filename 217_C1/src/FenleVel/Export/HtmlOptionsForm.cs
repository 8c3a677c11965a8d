/*
 * Ties the HTML export settings to the dialog's controls and keeps their enabled and checked
 * states consistent. Each option property reads or writes a control directly. ProcessPaginated and
 * the two CheckedChanged handlers wired in InitializeComponent cascade changes: turning pagination
 * off clears and disables page-per-file, separators and both link groups. Checking page-per-file
 * disables separators, and the chosen link kind decides which link locations can be picked and
 * which one is preselected. Several setters test other properties, so the order of assignment
 * matters.
 */
using C1.FenleVel.Localization;
using C1.Win.Localization;
using System.Windows.Forms;
using static C1.FenleVel.Export.HtmlExporter;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Options form for <see cref="HtmlExporter"/>.
  /// </summary>
  [EndUserLocalizeOptions]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  public partial class HtmlOptionsForm : ComplexExporterOptionsForm
  {
    ///<summary>
    /// Creates new form instance.
    ///</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public HtmlOptionsForm()
    {
      InitializeComponent();

      // Localization:
      StringsManager.LocalizeControl(typeof(Strings), this, typeof(HtmlOptionsForm));
    }

    /// <summary>
    /// The base handling runs first, then the options that only apply to paginated output are
    /// switched on or off to match Paginated.
    /// </summary>
    protected override void ProcessPaginated()
    {
      base.ProcessPaginated();
      if (Paginated)
      {
        m_grpLinks.Enabled = true;
        m_chkPagePerFile.Enabled = true;
        m_rbtnLinksPageLinks.Enabled = true;
        m_chkGeneratePageSeparators.Enabled = true;
      }
      else
      {
        // Unchecks as well as disables, so the export properties never report options the user can
        // no longer see changed. Checking m_rbtnLinksNone fires m_rbtnLinksNone_CheckedChanged
        // only if it was not already checked.
        m_chkPagePerFile.Enabled = false;
        m_chkPagePerFile.Checked = false;
        m_rbtnLinksPageLinks.Enabled = false;
        m_chkGeneratePageSeparators.Enabled = false;
        m_chkGeneratePageSeparators.Checked = false;
        m_grpLinksLocation.Enabled = false;
        m_rbtnLinksLocationNone.Checked = true;
        m_grpLinks.Enabled = false;
        m_rbtnLinksNone.Checked = true;
      }
    }

    protected override void Init()
    {
      base.Init();
      // The document may not convert, giving null, and the outline choice also needs at least one
      // outline. A document with zero outlines leaves the outline radio disabled.
      C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
      m_rbtnLinksOutline.Enabled = doc != null && doc.Outlines.Count > 0;
    }

    #region Working with options

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual bool HasOutlines
    {
      // Uses the same test as Init, recomputed on every read rather than cached.
      get
      {
        C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
        return doc != null && doc.Outlines.Count > 0;
      }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual string ImageFolder
    {
      get { return m_txtImageFolder.Text; }
      set { m_txtImageFolder.Text = value; }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual float Scaling
    {
      get { return (float)m_txtScaling.Value; }
      // The designer limits the control to 10–500 with 100 as the start value. NumericUpDown
      // throws ArgumentOutOfRangeException for values outside that range, so Scaling = 5 fails.
      set { m_txtScaling.Value = (decimal)value; }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual bool PagePerFile
    {
      // When not paginated, the getter reports false whatever the checkbox shows, and the setter
      // forces false.
      get { if (!Paginated) return false;  return m_chkPagePerFile.Checked; }
      set { if (!Paginated) value = false; m_chkPagePerFile.Checked = value; }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual bool GeneratePageSeparators
    {
      // Separators read as false while PagePerFile is true. Set PagePerFile before this property,
      // because the setter consults it.
      get { return !PagePerFile && m_chkGeneratePageSeparators.Checked; }
      set { if (PagePerFile) value = false; m_chkGeneratePageSeparators.Checked = value; }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual bool GenerateOutline
    {
      // The three link radios share m_grpLinks, so checking one unchecks the others and runs
      // m_rbtnLinksNone_CheckedChanged, which resets the location choice.
      get { return m_rbtnLinksOutline.Checked; }
      set { m_rbtnLinksOutline.Checked = value; }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
  System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual bool GeneratePageLinks
    {
      get { return m_rbtnLinksPageLinks.Checked; }
      set { m_rbtnLinksPageLinks.Checked = value; }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
      System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public virtual LinksLocationsEnum LinksLocation
    {
      get
      {
        // Checked in a fixed order; if no location radio is checked, None is returned.
        if (m_rbtnLinksLocationNone.Checked)
          return LinksLocationsEnum.None;
        if (m_rbtnLinksLocationTopPage.Checked)
          return LinksLocationsEnum.TopPage;
        if (m_rbtnLinksLocationTopFrame.Checked)
          return LinksLocationsEnum.TopFrame;
        if (m_rbtnLinksLocationLeftFrame.Checked)
          return LinksLocationsEnum.LeftFrame;
        if (m_rbtnLinksLocationRightFrame.Checked)
          return LinksLocationsEnum.RightFrame;
        if (m_rbtnLinksLocationBottomFrame.Checked)
          return LinksLocationsEnum.BottomFrame;
        return LinksLocationsEnum.None;
      }
      set
      {
        // With neither outline nor page links chosen, any value collapses to None. For example,
        // assigning LeftFrame while Links is None leaves None checked, so assign GenerateOutline
        // or GeneratePageLinks first.
        if (!GenerateOutline && !GeneratePageLinks)
        {
          m_rbtnLinksLocationNone.Checked = true;
          return;
        }
        // Each radio is assigned true or false, so only the one matching value ends checked.
        m_rbtnLinksLocationNone.Checked =
          value == LinksLocationsEnum.None;
        m_rbtnLinksLocationTopPage.Checked =
          value == LinksLocationsEnum.TopPage;
        m_rbtnLinksLocationTopFrame.Checked =
          value == LinksLocationsEnum.TopFrame;
        m_rbtnLinksLocationLeftFrame.Checked =
          value == LinksLocationsEnum.LeftFrame;
        m_rbtnLinksLocationRightFrame.Checked =
          value == LinksLocationsEnum.RightFrame;
        m_rbtnLinksLocationBottomFrame.Checked =
          value == LinksLocationsEnum.BottomFrame;
      }
    }

    #endregion

    #region Event handlers

    private void m_chkPagePerFile_CheckedChanged(object sender, System.EventArgs e)
    {
      // One file per page makes separators meaningless, so the checkbox is disabled and cleared.
      m_chkGeneratePageSeparators.Enabled = !m_chkPagePerFile.Checked;
      if (m_chkPagePerFile.Checked)
        m_chkGeneratePageSeparators.Checked = false;
    }

    /// <summary>
    /// Shared by all three link radios, it fires for the radio being unchecked and for the one
    /// being checked. The branch is therefore chosen from current state, not from sender. Outline
    /// allows only left and right frames and preselects left; page links allows every location
    /// except None and preselects top of page.
    /// </summary>
    private void m_rbtnLinksNone_CheckedChanged(object sender, System.EventArgs e)
    {
      if (m_rbtnLinksNone.Checked)
      {
        m_rbtnLinksLocationNone.Checked = true;
        m_rbtnLinksLocationNone.Enabled = true;
        m_rbtnLinksLocationTopPage.Enabled = false;
        m_rbtnLinksLocationLeftFrame.Enabled = false;
        m_rbtnLinksLocationTopFrame.Enabled = false;
        m_rbtnLinksLocationRightFrame.Enabled = false;
        m_rbtnLinksLocationBottomFrame.Enabled = false;
        m_grpLinksLocation.Enabled = false;
      }
      else
      if (m_rbtnLinksOutline.Checked)
      {
        m_rbtnLinksLocationNone.Enabled = false;
        m_rbtnLinksLocationTopPage.Enabled = false;
        m_rbtnLinksLocationLeftFrame.Enabled = true;
        m_rbtnLinksLocationTopFrame.Enabled = false;
        m_rbtnLinksLocationRightFrame.Enabled = true;
        m_rbtnLinksLocationBottomFrame.Enabled = false;
        m_rbtnLinksLocationLeftFrame.Checked = true;
        m_grpLinksLocation.Enabled = true;
      }
      else
      if (m_rbtnLinksPageLinks.Checked)
      {
        m_rbtnLinksLocationNone.Enabled = false;
        m_rbtnLinksLocationTopPage.Enabled = true;
        m_rbtnLinksLocationLeftFrame.Enabled = true;
        m_rbtnLinksLocationTopFrame.Enabled = true;
        m_rbtnLinksLocationRightFrame.Enabled = true;
        m_rbtnLinksLocationBottomFrame.Enabled = true;
        m_rbtnLinksLocationTopPage.Checked = true;
        m_grpLinksLocation.Enabled = true;
      }
      else
      {
        // Reached when no link radio is checked, which can happen while the group is switching
        // between radios; it falls back to no location.
        m_rbtnLinksLocationNone.Enabled = false;
        m_rbtnLinksLocationTopPage.Enabled = false;
        m_rbtnLinksLocationLeftFrame.Enabled = false;
        m_rbtnLinksLocationTopFrame.Enabled = false;
        m_rbtnLinksLocationRightFrame.Enabled = false;
        m_rbtnLinksLocationBottomFrame.Enabled = false;
        m_grpLinksLocation.Enabled = false;
        m_rbtnLinksLocationNone.Checked = true;
      }
    }
    #endregion
  }
}
