/*
 * A resizable dialog that edits one gauge object in a property grid and can undo the edits when it
 * is not closed with OK. AssignItem must run before the form is shown: it sets the caption, saves
 * a snapshot of the item's XML state (for items that are not Controls) and subscribes to the
 * change service. OnFormClosed unsubscribes, and if any change was reported and the result is not
 * OK, it reloads the snapshot inside change notifications. Static fields carry the size, location,
 * sort order and help-pane visibility from one instance to the next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.IO;
using System.Xml;

using C1.Win.Gauge;
using C1.Win.Gauge.Localization;

namespace PelteVex.Design.C1Gauge
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class GaugeItemEditor : Form
	{
		private object _item;
		private System.ComponentModel.Design.IComponentChangeService _ccs;
        /// <summary>
        /// XML bytes written by SaveSettings and consumed once by LoadSettings, which sets this
        /// field back to null.
        /// </summary>
        private byte[] _storedSettings;
        /// <summary>
        /// Set by any ComponentChanged event the service raises while the form is open, not only
        /// events for _item.
        /// </summary>
        private bool _hasChanges;

        /// <summary>
        /// These statics are shared by every instance. They are written on close and applied by the
        /// constructor once _hasSavedSettings is true.
        /// </summary>
        private static Size _formSize;
        private static Point _formLocation;
        private static PropertySort _propertySort;
        private static bool _helpVisible;
        private static bool _hasSavedSettings;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel commandPanel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Panel titlePanel;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.Label lbCaption;
		private System.Windows.Forms.ToolStrip tsSort;
		private System.Windows.Forms.ToolStripButton tsbCategorized;
		private System.Windows.Forms.ToolStripButton tsbAlphabetical;
        private PropertyGridWithContextMenu grid;

        public GaugeItemEditor()
		{
			InitializeComponent();
			// localization
			btnCancel.Text = DesignStrings.Form.Cancel;
			btnOK.Text = DesignStrings.Form.OK;
            tsbCategorized.Text = DesignStrings.Form.Categorized;
            tsbAlphabetical.Text = DesignStrings.Form.Alphabetical;

			// paint background, for high performance video adapters case
			if (!System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
			{
				Color color = Color.FromKnownColor(KnownColor.Control);
				btnOK.BackColor = color;
				btnCancel.BackColor = color;
			}
			// load form settings
			if (_hasSavedSettings)
			{
				LoadFormSettings();
			}
		}

		internal bool HasChanges
		{
			get {return _hasChanges;}
		}

		/// <summary>
		/// str must not be null. "needle Main Pointer" gives name "needle" and title "Main
		/// Pointer". Without a space, "needle" is used for both.
		/// </summary>
		internal void AssignItem(object item, string str, System.ComponentModel.Design.IComponentChangeService ccs, IServiceProvider serviceProvider)
		{
			_item		= item;
			_ccs		= ccs;

			// set caption
			int pos = str.IndexOf(' ');
			string name	=  pos >= 0 ? str.Substring(0, pos) : str;
			this.Text	=  pos >= 0 ? str.Substring(pos + 1) : name;
			lbCaption.Text = string.Format(DesignStrings.Misc.XProperties, name);

			// save current values  - for "cancel" case
			if (!(item is Control))
			{
                SaveSettings();
			}

			// assign grid
			grid.Site = new PropertyGridSite(serviceProvider, grid);
			_ccs.ComponentChanged += new ComponentChangedEventHandler(SomeValueChanged);
			grid.SelectedObject = item;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Moves focus forward from the Cancel button to the next tab stop, wrapping around,
			// rather than leaving it on a button.
			SelectNextControl(btnCancel, true, true, true, true);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// save form settings
			SaveFormSettings();
			// remove catcher for value changes
			_ccs.ComponentChanged -= new ComponentChangedEventHandler(SomeValueChanged);
			base.OnFormClosed(e);
			// Cancel, Escape and closing the window all leave DialogResult different from OK.
			if (_hasChanges && this.DialogResult != DialogResult.OK)
			{
				if (_item is Control)
				{
					// The edits stay on the control, but HasChanges then reports false.
					_hasChanges = false;
					return;
				}
				LoadSettings();
			}
		}

		private void SomeValueChanged(object sender, ComponentChangedEventArgs e)
		{
			_hasChanges = true;
		}

		private void tsbCategorized_Click(object sender, EventArgs e)
		{
			// The button acts only from Alphabetical. grid_PropertySortChanged then updates both
			// check marks.
			if (grid.PropertySort == PropertySort.Alphabetical)
				grid.PropertySort = PropertySort.CategorizedAlphabetical;
		}

		private void tsbAlphabetical_Click(object sender, EventArgs e)
		{
			if (grid.PropertySort == PropertySort.CategorizedAlphabetical)
				grid.PropertySort = PropertySort.Alphabetical;
		}

		private void grid_PropertySortChanged(object sender, EventArgs e)
		{
			// Every sort other than CategorizedAlphabetical, NoSort included, is shown as
			// alphabetical.
			if (grid.PropertySort == PropertySort.CategorizedAlphabetical)
			{
				this.tsbCategorized.Checked = true;
				this.tsbAlphabetical.Checked = false;
			}
			else
			{
				this.tsbCategorized.Checked = false;
				this.tsbAlphabetical.Checked = true;
			}
		}

		private void SaveFormSettings()
		{
			_formSize			= this.Size;
			_formLocation		= this.Location;
			_propertySort		= grid.PropertySort;
			_helpVisible		= grid.HelpVisible;
			_hasSavedSettings	= true;
		}

		private void LoadFormSettings()
		{
			this.Size					= _formSize;
			// Manual is required, otherwise CenterParent would override the restored Location.
			this.StartPosition			= FormStartPosition.Manual;
			this.Location				= _formLocation;
			grid.PropertySort			= _propertySort;
			grid.HelpVisible			= _helpVisible;
		}

        private void SaveSettings()
        {
            // Only the first matching type branch writes, so one item type produces one XML
            // fragment.
            MemoryStream ms = new MemoryStream();
            XmlWriter xw = XmlWriter.Create(ms);
            object how = _item;
            if (how is C1GaugeBase)
                ((C1GaugeBase)how).Save(xw);
            else if (how is C1GaugeBaseShape)
                ((C1GaugeBaseShape)how).Save(xw);
            else if (how is C1GaugeDecorator)
                ((C1GaugeDecorator)how).Save(xw);
            else if (how is C1GaugePointer)
                ((C1GaugePointer)how).Save(xw);
            else if (how is C1GaugeCap )
                ((C1GaugeCap)how).Save(xw);
            // Closing flushes the writer; ToArray taken before this could miss buffered output.
            xw.Close();
            _storedSettings = ms.ToArray();
            ms.Dispose();
        }

        // when "Cancel" button pressed - return to initial state
        private void LoadSettings()
        {
            // Each branch wraps Load in OnComponentChanging/OnComponentChanged so the designer
            // records the restore. For sub-objects, the notification names the owner and the
            // property that holds the item.
            object how = _item;

            XmlDocument xd = new XmlDocument();
            MemoryStream ms = new MemoryStream(_storedSettings);
            xd.Load(ms);

            if (how is C1GaugeBase)
            {
                C1GaugeBase item = (C1GaugeBase)how;
                _ccs.OnComponentChanging(item, null);
                item.Load(xd);
                _ccs.OnComponentChanged(item, null, null, null);
            }
            else if (how is C1GaugeBaseShape)
            {
                C1GaugeBaseShape item = (C1GaugeBaseShape)how;
                object owner = item.Owner;
                PropertyDescriptor pd = null;
                // A shape found in CoverShapes uses that property; otherwise FaceShapes is
                // assumed. With no owner, or no CoverShapes property, nothing is restored.
                if (owner != null)
                {
                    pd = TypeDescriptor.GetProperties(owner).Find("CoverShapes", false);
                    if (pd != null && !((ShapeCollection)pd.GetValue(owner)).Contains(item))
                        pd = TypeDescriptor.GetProperties(owner).Find("FaceShapes", false);
                }
                if (pd != null)
                {
                    _ccs.OnComponentChanging(owner, pd);
                    item.Load(xd);
                    _ccs.OnComponentChanged(owner, pd, null, null);
                }
            }
            else if (how is C1GaugeDecorator)
            {
                C1GaugeDecorator item = (C1GaugeDecorator)how;
                C1GaugeBase owner = item.Owner;
                if (owner != null)
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(owner).Find("Decorators", false);
                    _ccs.OnComponentChanging(owner, pd);
                    item.Load(xd);
                    _ccs.OnComponentChanged(owner, pd, null, null);
                }
            }
            else if (how is C1GaugePointer)
            {
                C1GaugePointer item = (C1GaugePointer)how;
                C1GaugeBase owner = item.Owner;
                if (owner != null)
                {
                    // The main pointer lives in "Pointer" and every other pointer in
                    // "MorePointers".
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(owner).Find(item.IsMainPointer ? "Pointer" : "MorePointers", false);
                    _ccs.OnComponentChanging(owner, pd);
                    item.Load(xd);
                    _ccs.OnComponentChanged(owner, pd, null, null);
                }
            }
            else if (how is C1GaugeCap )
            {
                C1GaugeCap item = (C1GaugeCap)how;
                C1RadialGauge owner = item.Owner;
                if (owner != null)
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(owner).Find("Cap", false);
                    _ccs.OnComponentChanging(owner, pd);
                    item.Load(xd);
                    _ccs.OnComponentChanged(owner, pd, null, null);
                }
            }
            // Dropping the snapshot means a second call would have nothing to load.
            _storedSettings = null;
            ms.Dispose();
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The buttons carry DialogResult values and are set as AcceptButton and CancelButton, so
		/// Enter closes with OK and Escape with Cancel, the value OnFormClosed tests.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaugeItemEditor));
			this.commandPanel = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.titlePanel = new System.Windows.Forms.Panel();
			this.lbCaption = new System.Windows.Forms.Label();
			this.tsSort = new System.Windows.Forms.ToolStrip();
			this.tsbCategorized = new System.Windows.Forms.ToolStripButton();
			this.tsbAlphabetical = new System.Windows.Forms.ToolStripButton();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.grid = new PropertyGridWithContextMenu();
			this.tsSort.SuspendLayout();
			this.commandPanel.SuspendLayout();
			this.titlePanel.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// commandPanel
			// 
			this.commandPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(53)), ((System.Byte)(72)), ((System.Byte)(105)));
			this.commandPanel.Controls.Add(this.btnCancel);
			this.commandPanel.Controls.Add(this.btnOK);
			this.commandPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.commandPanel.Location = new System.Drawing.Point(0, 299);
			this.commandPanel.Name = "commandPanel";
			this.commandPanel.Size = new System.Drawing.Size(268, 35);
			this.commandPanel.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(184, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(78, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(99, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// titlePanel
			// 
			this.titlePanel.Controls.Add(this.tsSort);
			this.titlePanel.Controls.Add(this.lbCaption);
			this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.titlePanel.Location = new System.Drawing.Point(0, 0);
			this.titlePanel.Name = "titlePanel";
			this.titlePanel.Size = new System.Drawing.Size(268, 26);
			this.titlePanel.TabIndex = 1;
			// 
			// lbCaption
			// 
			this.lbCaption.Location = new System.Drawing.Point(3, 5);
			this.lbCaption.Name = "lbCaption";
			this.lbCaption.Size = new System.Drawing.Size(380, 19);
			this.lbCaption.TabIndex = 0;
			this.lbCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tsSort
			// 
			this.tsSort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.tsSort.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(199)), ((System.Byte)(216)));
			this.tsSort.Dock = System.Windows.Forms.DockStyle.None;
			this.tsSort.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsSort.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCategorized,
            this.tsbAlphabetical});
			this.tsSort.Location = new System.Drawing.Point(220, 2);
			this.tsSort.Name = "tsSort";
			this.tsSort.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.tsSort.Size = new System.Drawing.Size(49, 25);
			this.tsSort.TabIndex = 1;
			// 
			// tsbCategorized
			// 
			this.tsbCategorized.Checked = true;
			this.tsbCategorized.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsbCategorized.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbCategorized.Image = ((System.Drawing.Image)(resources.GetObject("tsbCategorized.Image")));
			this.tsbCategorized.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbCategorized.Name = "tsbCategorized";
			this.tsbCategorized.Size = new System.Drawing.Size(23, 22);
			this.tsbCategorized.Text = "Categorized";
			this.tsbCategorized.Click += new System.EventHandler(this.tsbCategorized_Click);
			// 
			// tsbAlphabetical
			// 
			this.tsbAlphabetical.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbAlphabetical.Image = ((System.Drawing.Image)(resources.GetObject("tsbAlphabetical.Image")));
			this.tsbAlphabetical.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAlphabetical.Name = "tsbAlphabetical";
			this.tsbAlphabetical.Size = new System.Drawing.Size(23, 22);
			this.tsbAlphabetical.Text = "Alphabetical";
			this.tsbAlphabetical.Click += new System.EventHandler(this.tsbAlphabetical_Click);
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.grid);
			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Location = new System.Drawing.Point(0, 21);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Padding = new System.Windows.Forms.Padding(3, 2, 3, 3);
			this.mainPanel.Size = new System.Drawing.Size(268, 278);
			this.mainPanel.TabIndex = 2;
			// 
			// grid
			// 
			this.grid.CategoryForeColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(160)), ((System.Byte)(160)));
			this.grid.CommandsVisibleIfAvailable = false;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.HelpBackColor = System.Drawing.Color.FromArgb(((System.Byte)(222)), ((System.Byte)(225)), ((System.Byte)(231)));
			this.grid.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
			this.grid.Location = new System.Drawing.Point(3, 2);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(262, 272);
			this.grid.TabIndex = 2;
			this.grid.ToolbarVisible = false;
			this.grid.PropertySortChanged += new System.EventHandler(this.grid_PropertySortChanged);
			// 
			// GaugeItemEditor
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(199)), ((System.Byte)(216)));
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(286, 372);
			this.Controls.Add(this.mainPanel);
			this.Controls.Add(this.titlePanel);
			this.Controls.Add(this.commandPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(191, 236);
			this.Name = "GaugeItemEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.tsSort.ResumeLayout(false);
			this.tsSort.PerformLayout();
			this.commandPanel.ResumeLayout(false);
			this.titlePanel.ResumeLayout(false);
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
