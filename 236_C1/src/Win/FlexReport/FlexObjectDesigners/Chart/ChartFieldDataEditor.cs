/*
 * Modal dialog for editing a chart field's data. It copies the field into a sample, registers that
 * sample and a color generator as services, and initializes every page with them, so all edits go
 * to the copy. A nav bar holds one panel per section, each with a list. The selected panel and
 * list node index a two-level page table, and the chosen page is refreshed and shown alone. Value
 * changes from pages repaint the preview, which renders the sample; OK copies the sample onto the
 * field in one update, and Cancel drops it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.C1Themes;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [DoNotObfuscateType]
    // DEVNOTE: flexReport obfuscation tag
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ChartFieldDataEditor : Form
    {
        /// <summary>
        /// These keys name images in both image lists and also serve as node icon keys.
        /// </summary>
        private const string CategoryGroupsTag = "CategoryGroups";
        private const string SeriesGroupsTag = "SeriesGroups";
        private const string SeriesValuesTag = "SeriesValues";
        /// <summary>
        /// Rows follow the nav bar panels and columns follow that panel's list nodes, so
        /// _pages[panel][node] is the page to show.
        /// </summary>
        private List<ChartEditorControl[]> _pages = null;
        /// <summary>
        /// Holds one list per nav bar panel, in the same order as the panels.
        /// </summary>
        private List<ListTreeViewControl> _ltvs = null;
        private ChartField _field;
        /// <summary>
        /// The working copy that all pages edit and the preview draws; the original field is
        /// written only on OK.
        /// </summary>
        private ChartField _fieldSample;
        private ChartEditorControl _activePage;
        private System.ComponentModel.IContainer components = null;
        private Panel panelCommandContainer;
        private Button btnOK;
        private Button btnCancel;
        private Panel panelEditorsContainer;
        private C1NavBar c1NavBar1;
        private ImageList imageList16;
        private ImageList imageList32;
        private ChartPreviewPanel panelPreview;
        private Button btnPreviewResize;
        private ImageList imageList1;

        public ChartFieldDataEditor()
        {
            this.InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ChartFieldDataEditor));
            this.InitPages();
        }

        private void InitPages()
        {
            this._ltvs = new List<ListTreeViewControl>();
            // The two arrays run in parallel, and their order sets the panel order, which must
            // match the rows of _pages.
            string[] imageKeys = { "General", "ChartData", "ChartData", "ChartData" };
            string[] nodeNames = { "General", "Group0 (2D)", "Group1 (2D)", "Group0 (3D)" };
            for (int i = 0; i < nodeNames.Length; i++)
            {
                var nodeName = nodeNames[i];
                var imageKey = imageKeys[i];
                var navBarPanel = new C1NavBarPanel();
                navBarPanel.Button.PanelHeader = nodeName;
                navBarPanel.Button.Text = nodeName;
                navBarPanel.Button.Image = this.imageList32.Images[imageKey];
                navBarPanel.Button.SmallImage = this.imageList16.Images[imageKey];
                this.c1NavBar1.Controls.Add(navBarPanel);

                var ltv = new ListTreeViewControl();
                ltv.Dock = DockStyle.Fill;
                navBarPanel.Controls.Add(ltv);
                this._ltvs.Add(ltv);
                ltv.ImageList = this.imageList16;
                ltv.ItemHeight = 24;
                // The General panel gets two nodes for its two pages, and each group panel gets
                // four nodes matching its four pages.
                if (nodeName == "General")
                {
                    var node = ltv.Nodes.Add("Data Source");
                    node.ImageKey = "General";

                    node = ltv.Nodes.Add("Create Simple Charts");
                    node.ImageKey = "General";
                }
                else
                {
                    var node = ltv.Nodes.Add("General");
                    node.ImageKey = "General";

                    node = ltv.Nodes.Add("Category Groups");
                    node.ImageKey = node.SelectedImageKey = CategoryGroupsTag;

                    node = ltv.Nodes.Add("Series Groups");
                    node.ImageKey = node.SelectedImageKey = SeriesGroupsTag;

                    node = ltv.Nodes.Add("Series Values");
                    node.ImageKey = node.SelectedImageKey = "Values";
                }

                // The first node is selected before the AfterSelect handler is attached, so
                // building the lists shows no page.
                ltv.SelectedIndex = 0;
                ltv.AfterSelect += this.ltv_AfterSelect;
            }

            this.c1NavBar1.SelectedButtonIndex = 0;

            // The indexes 0, 1 and 2 passed to the group pages pick the first 2D, second 2D and 3D
            // group, matching the panel names.
            this._pages = new List<ChartEditorControl[]>
            {
                new ChartEditorControl[] 
                {
                    new ChartFieldDataGeneralPage(),
                    new ChartGeneralSimple2DPage()
                },
                new ChartEditorControl[]
                {
                    new ChartDataGeneralPage(0),
                    new ChartDataGroupsPage(0, true), // category groups (2D)
                    new ChartDataGroupsPage(0, false), // symbol-size groups (2D)
                    new ChartDataSeriesPage(0),
                },
                new ChartEditorControl[]
                {
                    new ChartDataGeneralPage(1), 
                    new ChartDataGroupsPage(1, true), // category groups (2D)
                    new ChartDataGroupsPage(1, false), // symbol-size groups (2D)
                    new ChartDataSeriesPage(1),
                },
                new ChartEditorControl[]
                {
                    new ChartDataGeneralPage(2),
                    new ChartDataGroupsPage(2, true), // category groups (3D)
                    new ChartDataGroupsPage(2, false), // symbol-size groups (3D)
                    new ChartDataSeriesPage(2),
                }
            };

            // All pages share one container, so the tallest preferred height sets the dialog's
            // minimum height.
            int preferredHeight = 0;
            foreach (var page in this._pages)
            {
                foreach (var control in page)
                {
                    control.Dock = DockStyle.Fill;
                    this.panelEditorsContainer.Controls.Add(control);
                    preferredHeight = Math.Max(preferredHeight, control.GetPreferredSize(Size.Empty).Height);
                }
            }

            // The frame size is added so the minimum applies to the client area: the width is the
            // nav bar plus 400, and the height is the tallest page plus the command panel.
            var clientDiffSize = this.Size - this.ClientSize;
            this.MinimumSize = new Size(this.c1NavBar1.Width + 400, preferredHeight + this.panelCommandContainer.Height) + clientDiffSize;
            this.c1NavBar1.SelectedPanelChanged += this.c1NavBar1_SelectedPanelChanged;
        }

        public void Init(ChartField field, FlexDesignerHostServices hostServices)
        {
            var themeService = (IThemeService)hostServices.GetThemeService(); 
            if (themeService != null)
            {
                C1ThemeController.ApplyThemeToControlTree(this, themeService.CachedTheme);
            }

            this._field = field;
            this._fieldSample = new ChartField();
            // The sample is linked to the same report as the original.
            this._fieldSample.AssignFrom(this._field, true);
            this._fieldSample.ParentReport = this._field.ParentReport;

            // Built on top of the host services, so pages can still reach host services that are
            // not added here.
            var services = new ServiceContainer(hostServices);
            var chartFieldService = new ChartFieldServiceImp(this._fieldSample);
            services.AddService(typeof(IChartFieldService), chartFieldService);
            // Colors follow the sample's color settings and palette together with the report's
            // culture, and the series pages use them for default colors.
            services.AddService(typeof(ColorGenerator), new ColorGenerator(
                this._fieldSample.ColorGeneration,
                this._field.ParentReport.ActualCulture,
                this._fieldSample.DataColor,
                this._fieldSample.Palette));
            // Every page is initialized before the first ShowEditor, because UpdateUI reads the
            // field that Init obtains.
            foreach (var page in this._pages)
            {
                foreach (var control in page)
                {
                    control.Init(services);
                }
            }

            this.ShowEditor(0);
            // From here on, each value change reported through the service repaints the preview.
            chartFieldService.ValueChanged += this.OnValueChanged;
        }

        private void ltv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node index selects the column of _pages for the current panel.
            this.ShowEditor(this.c1NavBar1.SelectedButtonIndex, e.Node.Index);
        }

        private void c1NavBar1_SelectedPanelChanged(object sender, EventArgs e)
        {
            this.ShowEditor(this.c1NavBar1.SelectedButtonIndex);
        }

        /// <summary>
        /// Used when the panel changes; it falls back to the first node when the panel's list has
        /// no selection.
        /// </summary>
        private void ShowEditor(int navIndex)
        {
            var ltv = this._ltvs[navIndex];
            if (ltv.SelectedIndex == -1)
            {
                ltv.SelectedIndex = 0;
            }

            ShowEditor(this.c1NavBar1.SelectedButtonIndex, ltv.SelectedIndex);
        }

        private void ShowEditor(int navIndex, int listIndex)
        {
            // Every page is hidden first, so only the target is visible in the shared container.
            foreach (Control control in this.panelEditorsContainer.Controls)
            {
                control.Visible = false;
            }

            var ctrl = this._pages[navIndex][listIndex];
            // A full refresh makes the page show the sample's current values, including edits made
            // on other pages.
            ctrl.UpdateUI(true);
            ctrl.Visible = true;
            this._activePage = ctrl;
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            this.panelPreview.Invalidate();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Copying between BeginUpdate and EndUpdate applies the sample to the field as one
            // update.
            this._field.BeginUpdate();
            this._field.AssignFrom(this._fieldSample);
            this._field.EndUpdate(true);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The sample is dropped and the field is left as it was.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnPreviewResize_Click(object sender, EventArgs e)
        {
            this.UpdatePreviewSize();
        }

        private void UpdatePreviewSize()
        {
            // Toggles the preview between filling the form and its small size below the nav bar,
            // switching the button between its maximize and restore images.
            if (this.panelPreview.Dock == DockStyle.Fill)
            {
                this.panelPreview.Dock = DockStyle.None;
                this.panelPreview.Top = this.c1NavBar1.Bottom;
                this.panelPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                this.btnPreviewResize.ImageIndex = 0;
            }
            else
            {
                this.panelPreview.Dock = DockStyle.Fill;
                this.btnPreviewResize.ImageIndex = 1;
            }
        }

        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            // Converts pixels to 1/1440-inch units; a 200-pixel-wide panel at 96 DPI gives 200 *
            // 1440 / 96 = 3000.
            var width = this.panelPreview.Width * 1440.0 / e.Graphics.DpiX;
            var height = this.panelPreview.Height * 1440.0 / e.Graphics.DpiY;
            // The rendered image is disposed after each paint.
            using (var image = ChartRenderer.RenderDesignTimeImage(this._fieldSample, width, height))
                e.Graphics.DrawImageUnscaled(image, Point.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the nav bar at the top left with the preview under it from y=183, the editors
        /// to the right from x=200, and OK and Cancel in a 32-pixel strip at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartFieldDataEditor));
            this.panelCommandContainer = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.panelEditorsContainer = new Panel();
            this.c1NavBar1 = new C1NavBar();
            this.imageList16 = new ImageList(this.components);
            this.imageList32 = new ImageList(this.components);
            this.imageList1 = new ImageList(this.components);
            this.panelPreview = new ChartPreviewPanel();
            this.btnPreviewResize = new Button();
            this.panelCommandContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.c1NavBar1).BeginInit();
            this.panelPreview.SuspendLayout();
            this.SuspendLayout();

            this.panelCommandContainer.Controls.Add(this.btnOK);
            this.panelCommandContainer.Controls.Add(this.btnCancel);
            this.panelCommandContainer.Dock = DockStyle.Bottom;
            this.panelCommandContainer.Location = new Point(0, 368);
            this.panelCommandContainer.Name = "panelCommandContainer";
            this.panelCommandContainer.Size = new Size(704, 32);
            this.panelCommandContainer.TabIndex = 1;

            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(539, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(620, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.panelEditorsContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelEditorsContainer.Location = new Point(200, 0);
            this.panelEditorsContainer.Name = "panelEditorsContainer";
            this.panelEditorsContainer.Padding = new Padding(10, 0, 0, 0);
            this.panelEditorsContainer.Size = new Size(504, 367);
            this.panelEditorsContainer.TabIndex = 0;

            this.c1NavBar1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.c1NavBar1.Style.Button.Margins = new Padding(0, 0, 0, 0);
            this.c1NavBar1.Collapsed = false;
            this.c1NavBar1.Style.Grip.Margins = new Padding(0, 0, 0, 0);
            this.c1NavBar1.Location = new Point(0, 0);
            this.c1NavBar1.Name = "c1NavBar1";
            this.c1NavBar1.ShowOptionsMenu = false;
            this.c1NavBar1.Size = new Size(200, 183);

            this.imageList16.ImageStream = (ImageListStreamer)resources.GetObject("imageList16.ImageStream");
            this.imageList16.TransparentColor = Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "General");
            this.imageList16.Images.SetKeyName(1, CategoryGroupsTag);
            this.imageList16.Images.SetKeyName(2, SeriesGroupsTag);
            this.imageList16.Images.SetKeyName(3, "Values");
            this.imageList16.Images.SetKeyName(4, "ChartData");

            this.imageList32.ImageStream = (ImageListStreamer)resources.GetObject("imageList32.ImageStream");
            this.imageList32.TransparentColor = Color.Transparent;
            this.imageList32.Images.SetKeyName(0, "General");
            this.imageList32.Images.SetKeyName(1, CategoryGroupsTag);
            this.imageList32.Images.SetKeyName(2, SeriesGroupsTag);
            this.imageList32.Images.SetKeyName(3, "Values");
            this.imageList32.Images.SetKeyName(4, "ChartData");

            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "LargeMaximizeButton.png");
            this.imageList1.Images.SetKeyName(1, "LargeRestoreButton.png");

            this.panelPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.panelPreview.BorderStyle = BorderStyle.FixedSingle;
            this.panelPreview.Controls.Add(this.btnPreviewResize);
            this.panelPreview.Location = new Point(0, 183);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new Size(200, 184);
            this.panelPreview.TabIndex = 2;
            this.panelPreview.Paint += new PaintEventHandler(this.panelPreview_Paint);

            this.btnPreviewResize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPreviewResize.ImageIndex = 0;
            this.btnPreviewResize.ImageList = this.imageList1;
            this.btnPreviewResize.Location = new Point(171, 3);
            this.btnPreviewResize.Name = "btnPreviewResize";
            this.btnPreviewResize.Size = new Size(24, 20);
            this.btnPreviewResize.TabIndex = 0;
            this.btnPreviewResize.TabStop = false;
            this.btnPreviewResize.UseVisualStyleBackColor = true;
            this.btnPreviewResize.Click += new EventHandler(this.btnPreviewResize_Click);

            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(704, 400);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.c1NavBar1);
            this.Controls.Add(this.panelCommandContainer);
            this.Controls.Add(this.panelEditorsContainer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChartFieldDataEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Chart Data";
            this.panelCommandContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.c1NavBar1).EndInit();
            this.panelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
