/*
 * Provides a modal design-time dialog for choosing an application theme, the controller's own
 * theme and a theme for each component, each with optional theme settings, and for writing these
 * choices back through a theme controller designer. DoEdit refreshes the design-time themes and
 * then calls Edit, which wraps each themeable object in an ObjInfo entry, adds grid rows for a
 * grid running in virtual mode and shows the form. Grid reads and writes go through _objects by
 * row index. When its theme name changes, an ObjInfo resolves its settings again and raises
 * PropertyChanged, and that refreshes the settings button cell. Only the OK handler pushes the
 * edited values into the designer, inside one undoable transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using C1.Design;
using C1.Win.C1Themes;
using C1.Win.Localization;

namespace C1.Win.C1Themes.Design
{
    [EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1ThemeControllerEditorForm : Form
    {
        /// <summary>
        /// Holds one entry per grid row, in the same order, so a row index is also an index into
        /// this list.
        /// </summary>
        List<ObjInfo> _objects = new List<ObjInfo>();
        C1ThemeControllerDesigner _designer;
        /// <summary>
        /// Holds the application theme name and settings, which are edited through the top combo
        /// box and its settings button rather than the grid.
        /// </summary>
        ObjInfo _appThemeInfo = new ObjInfo();
        /// <summary>
        /// Holds the controller's own theme name and settings, which are edited through tcbTheme
        /// and its settings button.
        /// </summary>
        ObjInfo _defaultThemeInfo = new ObjInfo();
        ToolStripThemeComboBox _tstcbSelectedControlsTheme;
        /// <summary>
        /// Set while dgvControls_SelectionChanged writes to the toolbar combo box, so that this
        /// programmatic write is not applied to the selected rows as if the user had chosen it.
        /// </summary>
        bool _disableControlsTheme;
        /// <summary>
        /// Loaded once in the constructor and drawn by dgvControls_CellPainting into the settings
        /// cells of rows that have settings.
        /// </summary>
        Image _settingsIcon;

        private IContainer components;
        private ToolStrip tsControls;
        private ToolStripSeparator toolStripSeparator1;
        private DataGridView dgvControls;
        private ThemeComboBox tcbApplicationTheme;
        private ThemeComboBox tcbTheme;
        private DataGridViewTextBoxColumn dgvcName;
        private DataGridViewTextBoxColumn dgvcComponentType;
        protected Label m_lblApplicationTheme;
        protected Label m_lblTheme;
        protected GroupBox m_gbControls;
        protected ToolStripButton m_tsbAllDefault;
        protected ToolStripButton m_tsbAllNone;
        protected ToolStripLabel m_tslSelectedObjects;
        protected Button m_btnOK;
        protected Button m_btnCancel;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private Label lblNote;
        private Button btnSettingsApp;
        private Button btnSettingsDefault;

        /// <summary>
        /// Pairs a themeable object with its edited theme name and settings; its change
        /// notification keeps the grid's settings button in step with the settings.
        /// </summary>
        private class ObjInfo : INotifyPropertyChanged
        {
            string _name;
            object _obj;
            C1ThemeSettings _settings;

            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            public object Obj
            {
                get { return _obj; }
                set
                {
                    if (_obj != value)
                    {
                        _obj = value;
                        OnPropertyChanged("Obj");
                    }
                }
            }

            public string ThemeName
            {
                get { return _name; }
                set
                {
                    if (_name != value)
                    {
                        _name = value;
                        Update();
                        OnPropertyChanged("ThemeName");
                    }
                }
            }

            public C1ThemeSettings Settings
            {
                get { return _settings; }
                set
                {
                    if (_settings != value)
                    {
                        _settings = value;
                        OnPropertyChanged("Settings");
                    }
                }
            }

            /// <summary>
            /// A real theme name resolves to that theme's settings. The placeholder names "(none)"
            /// and "(default)" have no settings of their own, so Settings becomes null for them.
            /// </summary>
            private void Update()
            {
                if (ThemeName != "(none)" && ThemeName != "(default)")
                {
                    this.Settings = C1ThemeExtension.GetSettings(C1ThemeController.GetThemeByName(ThemeName, true));
                }
                else
                    this.Settings = null;
            }
        }

        public C1ThemeControllerEditorForm()
        {
            InitializeComponent();

            // Localizes the designer-built controls before the extra columns are added below.
            StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(C1ThemeControllerEditorForm));

            // The designer adds only the name and type columns, so this theme column lands at
            // index 2 and the settings button column at index 3, the indices that every grid
            // handler relies on.
            DataGridViewThemeComboBoxColumn tc = new DataGridViewThemeComboBoxColumn();
            tc.HeaderText = DesignStrings.C1ThemeControllerEditorForm.ThemeColumnCaption;
            tc.ReadOnly = false;
            dgvControls.Columns.Add(tc);

            DataGridViewButtonColumn bc = new DataGridViewButtonColumn();
            bc.ToolTipText = DesignStrings.C1ThemeControllerEditorForm.SettingsText;
            bc.ReadOnly = false;
            dgvControls.Columns.Add(bc);
            bc.Width = 24;

            // This toolbar combo sets the theme of all selected rows, and it offers "(default)" as
            // well as real themes.
            _tstcbSelectedControlsTheme = new ToolStripThemeComboBox();
            _tstcbSelectedControlsTheme.ThemeComboBox.ShowDefaultTheme = true;
            _tstcbSelectedControlsTheme.AutoSize = false;
            _tstcbSelectedControlsTheme.Width = 190;
            _tstcbSelectedControlsTheme.SelectedIndexChanged += OnSelectedControlsThemeChanged;
            _tstcbSelectedControlsTheme.ToolTipText = m_tslSelectedObjects.ToolTipText;
            tsControls.Items.Add(_tstcbSelectedControlsTheme);

            _settingsIcon = (Image)new ResourceManager(typeof(C1ThemeControllerEditorForm)).GetObject("SettingsIcon");
        }

        /// <summary>
        /// Column 3 holds the settings button. With no settings the cell gets 40 pixels of top
        /// padding, and with settings the padding is zero. The row is found by the entry's list
        /// position, so this works only once a row exists for every entry.
        /// </summary>
        private void UpdateGridButton(ObjInfo oi)
        {
            dgvControls.Rows[_objects.IndexOf(oi)].Cells[3].Style.Padding = new Padding(0, oi.Settings == null ? 40 : 0, 0, 0);
        }

        /// <summary>
        /// Nothing opens for the placeholder names, since they have no settings to edit. The edited
        /// settings are kept only on OK, and assigning them raises PropertyChanged, which refreshes
        /// the button cell.
        /// </summary>
        private void OpenSettingsDialog(ObjInfo oi)
        {
            string themeName = oi.ThemeName;
            if (themeName != "(none)" && themeName != "(default)")
            {
                using (ThemeSettingsForm dlg = new ThemeSettingsForm() { Settings = oi.Settings })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        oi.Settings = dlg.Settings;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the picked theme to every selected row and ignores an empty name.
        /// </summary>
        private void OnSelectedControlsThemeChanged(object sender, EventArgs e)
        {
            if (_disableControlsTheme) return;

            string name = _tstcbSelectedControlsTheme.SelectedThemeName;
            if (!string.IsNullOrEmpty(name))
            {
                foreach (DataGridViewRow row in dgvControls.SelectedRows)
                {
                    this._objects[row.Index].ThemeName = name;
                    // Because the grid edits on enter, a combo may be open on one of these rows;
                    // its shown value is set as well, or it would keep showing the old name.
                    if (dgvControls.EditingControl != null)
                    {
                        IDataGridViewEditingControl ic = dgvControls.EditingControl as IDataGridViewEditingControl;
                        if (ic != null && ic.EditingControlRowIndex == row.Index)
                        {
                            ic.EditingControlFormattedValue = name;
                        }
                    }
                }

                dgvControls.Invalidate();
            }
        }

        /// <summary>
        /// Returns false without showing the form when the designer reports no themeable objects;
        /// otherwise it returns true only if the dialog closes with OK.
        /// </summary>
        public bool Edit(C1ThemeControllerDesigner designer)
        {
            List<object> objs = designer.GetListOfThemeableObjects();
            if (objs == null || objs.Count <= 0)
                return false;

            _designer = designer;

            m_lblTheme.Text = String.Format(DesignStrings.C1ThemeControllerEditorForm.ThemeLabelText, _designer.ThemeController.Site.Name);

            _objects.Clear();
            foreach (object o in objs)
            {
                ObjInfo oi = new ObjInfo();
                oi.Obj = o;
                // Setting ThemeName first resolves settings from the theme itself, before the
                // handler below is attached. For real themes, the controller's stored settings for
                // the object then replace those, so saved per-object settings are kept.
                oi.ThemeName = designer.ThemeController.GetTheme(o);
                if (!C1ThemeController.IsDefaultThemeName(oi.ThemeName) && !C1ThemeController.IsNoThemeName(oi.ThemeName))
                {
                    oi.Settings = designer.ThemeController.GetThemeSettings(o);
                }
                oi.PropertyChanged += Oi_PropertyChanged;
                _objects.Add(oi);
            }
            // In virtual mode the rows hold no data, so adding this many rows makes the grid ask
            // dgvControls_CellValueNeeded for each cell.
            dgvControls.Rows.Add(_objects.Count);
            foreach (ObjInfo o in _objects)
            {
                UpdateGridButton(o);
            }

            // Selecting a combo item can raise SelectedIndexChanged, which sets the info's theme
            // name and resolved settings. The stored settings are assigned afterwards so that they
            // win; doing these two steps the other way round would lose them.
            tcbApplicationTheme.SelectedThemeName = _designer.ApplicationTheme;
            _appThemeInfo.Settings = _designer.ApplicationThemeSettings;

            tcbTheme.SelectedThemeName = _designer.ThemeController.Theme;
            _defaultThemeInfo.Settings = _designer.ThemeController.ThemeSettings;

            return (this.ShowDialog() == DialogResult.OK);
        }

        /// <summary>
        /// Refreshes the design-time theme list from the active project when the development
        /// environment can be reached, then shows a new form and disposes it once Edit returns.
        /// </summary>
        public static bool DoEdit(C1ThemeControllerDesigner designer)
        {
            C1.Design.DTE dteTemp = default(C1.Design.DTE);
            if (C1.Design.DTE.Initialize(designer, ref dteTemp))
            {
                C1.Design.Project dteProject = dteTemp.ActiveProject;
                if (dteProject.IsValid)
                    C1ThemeControllerDesigner.RefreshDesignTimeThemes(dteProject);
            }
            using (C1ThemeControllerEditorForm dlg = new C1ThemeControllerEditorForm())
            {
                return dlg.Edit(designer);
            }
        }

        void Oi_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Settings")
                UpdateGridButton((ObjInfo)sender);
        }

        /// <summary>
        /// Supplies cell values in virtual mode: column 0 gets the component's site name, or null
        /// for a non-component; column 1 gets the full type name; column 2 gets the theme name.
        /// Column 3 gets no value here.
        /// </summary>
        private void dgvControls_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            ObjInfo oi = _objects[e.RowIndex];
            switch (e.ColumnIndex)
            {
                case 0:
                    IComponent c = oi.Obj as IComponent;
                    if (c != null)
                        e.Value = c.Site.Name;
                    else
                        e.Value = null;
                    break;
                case 1:
                    e.Value = oi.Obj.GetType().FullName;
                    break;
                case 2:
                    e.Value = oi.ThemeName;
                    break;
            }
        }

        /// <summary>
        /// Only the theme column is handled. After the name is stored, the selection handler is
        /// reused so the toolbar combo shows the updated shared theme.
        /// </summary>
        private void dgvControls_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            ObjInfo oi = _objects[e.RowIndex];
            if (e.ColumnIndex == 2)
            {
                oi.ThemeName = (string)e.Value;
                dgvControls_SelectionChanged(null, EventArgs.Empty);
            }
        }

        private void dgvControls_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index below zero belongs to the header, which has no entry.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                ObjInfo oi = _objects[e.RowIndex];
                OpenSettingsDialog(oi);
            }
        }

        /// <summary>
        /// Accepts every edited value.
        /// </summary>
        private void dgvControls_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            e.Cancel = false;
        }

        /// <summary>
        /// Each assignment clears that entry's settings, because "(default)" resolves to none. The
        /// open editor, if any, is updated too so it shows the new name.
        /// </summary>
        private void tsbAllDefault_Click(object sender, EventArgs e)
        {
            foreach (ObjInfo oi in _objects)
            {
                oi.ThemeName = "(default)";
            }
            if (dgvControls.EditingControl != null)
            {
                ((ThemeComboBox)dgvControls.EditingControl).SelectedThemeName = "(default)";
            }
            dgvControls.Invalidate();
        }

        private void tsbAllNone_Click(object sender, EventArgs e)
        {
            foreach (ObjInfo oi in _objects)
                oi.ThemeName = "(none)";
            if (dgvControls.EditingControl != null)
                ((ThemeComboBox)dgvControls.EditingControl).SelectedThemeName = "(none)";
            dgvControls.Invalidate();
        }

        /// <summary>
        /// Writes everything back inside one designer transaction when a host exists, so that a
        /// single undo reverts it. Changing and changed notifications bracket the controller and
        /// each object so the designer records the edits.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DesignerTransaction t = null;
            if (_designer.DesignerHost != null)
                t = _designer.DesignerHost.CreateTransaction(string.Format(DesignStrings.C1ThemeControllerEditorForm.UndoActionCaption, _designer.ThemeController.Site.Name));
            if (_designer.ChangeService != null)
                _designer.ChangeService.OnComponentChanging(_designer.ThemeController, null);

            _designer.ApplicationTheme = this.tcbApplicationTheme.SelectedThemeName;
            _designer.ApplicationThemeSettings = _appThemeInfo.Settings;
            _designer.ThemeController.Theme = tcbTheme.SelectedThemeName;
            _designer.ThemeController.ThemeSettings = _defaultThemeInfo.Settings;

            foreach (ObjInfo oi in _objects)
            {
                _designer.ChangeService.OnComponentChanging(oi.Obj, null);

                _designer.ThemeController.SetTheme(oi.Obj, oi.ThemeName);
                C1ThemeSettings settings = oi.Settings;
                // For example, an object left at "(default)" with no settings gets the application
                // settings when the controller's own theme is also "(default)", and gets the
                // controller's settings when that theme is a real one.
                if (settings == null && C1ThemeController.IsDefaultThemeName(oi.ThemeName))
                {
                    // default to application or explicit theme settings
                    settings = C1ThemeController.IsDefaultThemeName(_defaultThemeInfo.ThemeName) ? _appThemeInfo.Settings : _defaultThemeInfo.Settings;
                }
                _designer.ThemeController.SetThemeSettings(oi.Obj, settings);

                _designer.ChangeService.OnComponentChanged(oi.Obj, null, null, null);
            }

            if (_designer.ChangeService != null)
                _designer.ChangeService.OnComponentChanged(_designer.ThemeController, null, null, null);
            if (t != null)
                t.Commit();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows in the toolbar combo the theme shared by all selected rows, or no theme when they
        /// differ. For example, names A, A, B stop the loop at i = 2, which is below the count of
        /// 3, so name becomes null.
        /// </summary>
        private void dgvControls_SelectionChanged(object sender, EventArgs e)
        {
            string name = null;
            if (dgvControls.SelectedRows.Count > 0)
            {
                name = _objects[dgvControls.SelectedRows[0].Index].ThemeName;
                int i = 1;
                while (i < dgvControls.SelectedRows.Count && _objects[dgvControls.SelectedRows[i].Index].ThemeName == name) i++;
                if (i < dgvControls.SelectedRows.Count) name = null;
            }
            // The flag stops OnSelectedControlsThemeChanged from applying this value back to the
            // rows.
            _disableControlsTheme = true;
            _tstcbSelectedControlsTheme.SelectedThemeName = name;
            _disableControlsTheme = false;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Custom painting happens only for settings cells of rows that have settings; every other
        /// cell is left to default painting.
        /// </summary>
        private void dgvControls_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (_objects != null && e.RowIndex >= 0 && e.RowIndex < _objects.Count)
            {
                ObjInfo oi = _objects[e.RowIndex];
                if (e.ColumnIndex == 3 && oi.Settings != null)
                {
                    // Paints the normal cell first and then centers the icon in it. For example, a
                    // 16-pixel icon in a 24-pixel cell starts 4 pixels from the left edge. Setting
                    // Handled keeps the grid's default painting from running for this cell.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                    Image im = _settingsIcon;
                    if (im != null)
                    {
                        int width = im.Width;
                        int height = im.Height;
                        int x = e.CellBounds.Left + (e.CellBounds.Width - width) / 2;
                        int y = e.CellBounds.Top + (e.CellBounds.Height - height) / 2;
                        e.Graphics.DrawImage(im, new Rectangle(x, y, width, height));
                    }
                    e.Handled = true;
                }
            }
        }

        private void btnSettingsApp_Click(object sender, EventArgs e)
        {
            OpenSettingsDialog(_appThemeInfo);
        }

        private void btnSettingsDefault_Click(object sender, EventArgs e)
        {
            OpenSettingsDialog(_defaultThemeInfo);
        }

        private void tcbApplicationTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new name resolves the settings again, and the settings button is enabled only
            // when the chosen theme has settings.
            _appThemeInfo.ThemeName = tcbApplicationTheme.SelectedThemeName;
            btnSettingsApp.Enabled = _appThemeInfo.Settings != null;
        }

        private void tcbTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            _defaultThemeInfo.ThemeName = tcbTheme.SelectedThemeName;
            btnSettingsDefault.Enabled = _defaultThemeInfo.Settings != null;
        }

        /// <summary>
        /// Detaches from every entry before the components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                foreach (ObjInfo oi in _objects)
                    oi.PropertyChanged -= Oi_PropertyChanged;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the designer-built controls. The label text "XXX theme:" is replaced in Edit
        /// with the controller's site name, and the grid runs in virtual mode with edit on enter
        /// and full-row selection.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(C1ThemeControllerEditorForm));
            this.m_btnOK = new Button();
            this.m_btnCancel = new Button();
            this.m_lblApplicationTheme = new Label();
            this.m_lblTheme = new Label();
            this.m_gbControls = new GroupBox();
            this.tsControls = new ToolStrip();
            this.m_tsbAllDefault = new ToolStripButton();
            this.m_tsbAllNone = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.m_tslSelectedObjects = new ToolStripLabel();
            this.dgvControls = new DataGridView();
            this.dgvcName = new DataGridViewTextBoxColumn();
            this.dgvcComponentType = new DataGridViewTextBoxColumn();
            this.lblNote = new Label();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.tcbTheme = new ThemeComboBox();
            this.tcbApplicationTheme = new ThemeComboBox();
            this.btnSettingsApp = new Button();
            this.btnSettingsDefault = new Button();
            this.m_gbControls.SuspendLayout();
            this.tsControls.SuspendLayout();
            ((ISupportInitialize)(this.dgvControls)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_btnOK.Location = new Point(456, 431);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new Size(75, 23);
            this.m_btnOK.TabIndex = 5;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.Location = new Point(537, 431);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new Size(75, 23);
            this.m_btnCancel.TabIndex = 6;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new EventHandler(this.m_btnCancel_Click);
            // 
            // m_lblApplicationTheme
            // 
            this.m_lblApplicationTheme.AutoSize = true;
            this.m_lblApplicationTheme.Location = new Point(12, 15);
            this.m_lblApplicationTheme.Name = "m_lblApplicationTheme";
            this.m_lblApplicationTheme.Size = new Size(94, 13);
            this.m_lblApplicationTheme.TabIndex = 0;
            this.m_lblApplicationTheme.Text = "Application theme:";
            // 
            // m_lblTheme
            // 
            this.m_lblTheme.AutoSize = true;
            this.m_lblTheme.Location = new Point(12, 42);
            this.m_lblTheme.Name = "m_lblTheme";
            this.m_lblTheme.Size = new Size(63, 13);
            this.m_lblTheme.TabIndex = 2;
            this.m_lblTheme.Text = "XXX theme:";
            // 
            // m_gbControls
            // 
            this.m_gbControls.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_gbControls.Controls.Add(this.tsControls);
            this.m_gbControls.Controls.Add(this.dgvControls);
            this.m_gbControls.Location = new Point(12, 71);
            this.m_gbControls.Name = "m_gbControls";
            this.m_gbControls.Size = new Size(600, 354);
            this.m_gbControls.TabIndex = 4;
            this.m_gbControls.TabStop = false;
            this.m_gbControls.Text = " Available themable controls ";
            // 
            // tsControls
            // 
            this.tsControls.Dock = DockStyle.None;
            this.tsControls.GripStyle = ToolStripGripStyle.Hidden;
            this.tsControls.Items.AddRange(new ToolStripItem[] {
                this.m_tsbAllDefault,
                this.m_tsbAllNone,
                this.toolStripSeparator1,
                this.m_tslSelectedObjects});
            this.tsControls.Location = new Point(6, 16);
            this.tsControls.Name = "tsControls";
            this.tsControls.Size = new Size(319, 25);
            this.tsControls.TabIndex = 0;
            this.tsControls.Text = "toolStrip1";
            // 
            // m_tsbAllDefault
            // 
            this.m_tsbAllDefault.Image = (Image)resources.GetObject("m_tsbAllDefault.Image");
            this.m_tsbAllDefault.ImageTransparentColor = Color.Magenta;
            this.m_tsbAllDefault.Name = "m_tsbAllDefault";
            this.m_tsbAllDefault.Size = new Size(103, 22);
            this.m_tsbAllDefault.Text = "All to (default)";
            this.m_tsbAllDefault.ToolTipText = "Sets theme on all available controls to the current C1ThemeController's default";
            this.m_tsbAllDefault.Click += new EventHandler(this.tsbAllDefault_Click);
            // 
            // m_tsbAllNone
            // 
            this.m_tsbAllNone.Image = (Image)resources.GetObject("m_tsbAllNone.Image");
            this.m_tsbAllNone.ImageTransparentColor = Color.Magenta;
            this.m_tsbAllNone.Name = "m_tsbAllNone";
            this.m_tsbAllNone.Size = new Size(93, 22);
            this.m_tsbAllNone.Text = "All to (none)";
            this.m_tsbAllNone.ToolTipText = "Clears theme on all available controls";
            this.m_tsbAllNone.Click += new EventHandler(this.tsbAllNone_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // m_tslSelectedObjects
            // 
            this.m_tslSelectedObjects.Name = "m_tslSelectedObjects";
            this.m_tslSelectedObjects.Size = new Size(114, 22);
            this.m_tslSelectedObjects.Text = "Theme on selection:";
            this.m_tslSelectedObjects.ToolTipText = "Sets theme on selected controls";
            // 
            // dgvControls
            // 
            this.dgvControls.AllowUserToAddRows = false;
            this.dgvControls.AllowUserToDeleteRows = false;
            this.dgvControls.AllowUserToResizeRows = false;
            this.dgvControls.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvControls.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvControls.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvControls.Columns.AddRange(new DataGridViewColumn[] {
                this.dgvcName,
                this.dgvcComponentType});
            this.dgvControls.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgvControls.Location = new Point(6, 44);
            this.dgvControls.Name = "dgvControls";
            this.dgvControls.RowHeadersVisible = false;
            this.dgvControls.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvControls.Size = new Size(588, 304);
            this.dgvControls.TabIndex = 1;
            this.dgvControls.VirtualMode = true;
            this.dgvControls.CellContentClick += new DataGridViewCellEventHandler(this.dgvControls_CellContentClick);
            this.dgvControls.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgvControls_CellPainting);
            this.dgvControls.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvControls_CellValidating);
            this.dgvControls.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvControls_CellValueNeeded);
            this.dgvControls.CellValuePushed += new DataGridViewCellValueEventHandler(this.dgvControls_CellValuePushed);
            this.dgvControls.SelectionChanged += new EventHandler(this.dgvControls_SelectionChanged);
            // 
            // dgvcName
            // 
            this.dgvcName.HeaderText = "Component";
            this.dgvcName.Name = "dgvcName";
            this.dgvcName.ReadOnly = true;
            // 
            // dgvcComponentType
            // 
            this.dgvcComponentType.HeaderText = "Component Type";
            this.dgvcComponentType.Name = "dgvcComponentType";
            this.dgvcComponentType.ReadOnly = true;
            // 
            // lblNote
            // 
            this.lblNote.BackColor = Color.FromArgb(255, 255, 192);
            this.lblNote.Location = new Point(382, 12);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new Size(230, 56);
            this.lblNote.TabIndex = 7;
            this.lblNote.Text = "Note: setting the theme on a control to anything other than \"(none)\" will change its display properties. The control's current settings may be lost!";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Component";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 292;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Component Type";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 293;
            // 
            // tcbTheme
            // 
            this.tcbTheme.DrawMode = DrawMode.OwnerDrawVariable;
            this.tcbTheme.DropDownHeight = 200;
            this.tcbTheme.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tcbTheme.FormattingEnabled = true;
            this.tcbTheme.IntegralHeight = false;
            this.tcbTheme.Location = new Point(160, 39);
            this.tcbTheme.Name = "tcbTheme";
            this.tcbTheme.ShowDefaultTheme = true;
            this.tcbTheme.Size = new Size(193, 21);
            this.tcbTheme.TabIndex = 3;
            this.tcbTheme.SelectedIndexChanged += new EventHandler(this.tcbTheme_SelectedIndexChanged);
            // 
            // tcbApplicationTheme
            // 
            this.tcbApplicationTheme.DrawMode = DrawMode.OwnerDrawVariable;
            this.tcbApplicationTheme.DropDownHeight = 200;
            this.tcbApplicationTheme.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tcbApplicationTheme.FormattingEnabled = true;
            this.tcbApplicationTheme.IntegralHeight = false;
            this.tcbApplicationTheme.Location = new Point(160, 12);
            this.tcbApplicationTheme.Name = "tcbApplicationTheme";
            this.tcbApplicationTheme.Size = new Size(193, 21);
            this.tcbApplicationTheme.TabIndex = 1;
            this.tcbApplicationTheme.SelectedIndexChanged += new EventHandler(this.tcbApplicationTheme_SelectedIndexChanged);
            // 
            // btnSettingsApp
            // 
            this.btnSettingsApp.Image = (Image)resources.GetObject("SettingsIcon");
            this.btnSettingsApp.Location = new Point(353, 11);
            this.btnSettingsApp.Name = "btnSettingsApp";
            this.btnSettingsApp.Size = new Size(23, 23);
            this.btnSettingsApp.TabIndex = 8;
            this.btnSettingsApp.UseVisualStyleBackColor = true;
            this.btnSettingsApp.Click += new EventHandler(this.btnSettingsApp_Click);
            // 
            // btnSettingsDefault
            // 
            this.btnSettingsDefault.Image = (Image)resources.GetObject("SettingsIcon");
            this.btnSettingsDefault.Location = new Point(353, 38);
            this.btnSettingsDefault.Name = "btnSettingsDefault";
            this.btnSettingsDefault.Size = new Size(23, 23);
            this.btnSettingsDefault.TabIndex = 9;
            this.btnSettingsDefault.UseVisualStyleBackColor = true;
            this.btnSettingsDefault.Click += new EventHandler(this.btnSettingsDefault_Click);
            // 
            // C1ThemeControllerEditorForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(624, 466);
            this.Controls.Add(this.btnSettingsDefault);
            this.Controls.Add(this.btnSettingsApp);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.tcbTheme);
            this.Controls.Add(this.tcbApplicationTheme);
            this.Controls.Add(this.m_gbControls);
            this.Controls.Add(this.m_lblTheme);
            this.Controls.Add(this.m_lblApplicationTheme);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(640, 400);
            this.Name = "C1ThemeControllerEditorForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "C1ThemeController";
            this.m_gbControls.ResumeLayout(false);
            this.m_gbControls.PerformLayout();
            this.tsControls.ResumeLayout(false);
            this.tsControls.PerformLayout();
            ((ISupportInitialize)(this.dgvControls)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
