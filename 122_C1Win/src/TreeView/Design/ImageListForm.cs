/*
 * Runs a design-time dialog that edits one of a tree's image lists through two preview trees: a
 * display tree that shows sample nodes using the images, and a choose tree where each node names a
 * key and has add and remove buttons drawn by a custom cell presenter. Initialize copies the
 * edited tree's check and button image lists into both preview trees. Each add or remove in the
 * choose tree raises ImagesUpdated, and the form then rebuilds the display list from the choose
 * list. Changing the size box clears both lists, after a confirmation when images exist. On close
 * the virtual ClosedForm hook runs; CheckImageListForm uses it to write the display check list
 * back to the edited tree through the change service, but only when the dialog ends with OK.
 */
using C1.Framework;
using C1.Win.Localization;
using C1.Win.TreeView.Localization;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView.Design
{
    /// <summary>
    /// Represents a form for editing ImageList.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ImageListForm : Form
    {
        /// <summary>
        /// The tree being edited. Initialize reads its styles and image lists, and the check
        /// subclass writes results back into it on close.
        /// </summary>
        private C1TreeView _tv;
        /// <summary>
        /// Change service handed to ClosedForm when the form closes.
        /// </summary>
        private IComponentChangeService _cs;
        /// <summary>
        /// Re-entrance guard. While it is true, numImageSize_ValueChanged returns at once, so
        /// values set by code never clear the lists or show the prompt.
        /// </summary>
        private bool _initilizing = false;

        private IContainer components = null;
        private Button btnOk;
        private Button btnCancel;
        private DisplayTreeView tvDisplay;
        private ChooseTreeView tvChoose;
        private Label label1;
        private NumericUpDown numImageSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageListForm"/> class.
        /// </summary>
        /// <param name="tv">The tree.</param>
        /// <param name="cs">The change service.</param>
        public ImageListForm(C1TreeView tv, IComponentChangeService cs)
        {
            // Both fields are set before Initialize runs, because Initialize reads the edited
            // tree's styles and image lists.
            this._cs = cs;
            this._tv = tv;
            this.InitializeComponent();
            Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, "Forms.ImageListForm");
            this.Font = new Font("Segoe UI", 9f);
            // Initialize is virtual and is called from this base constructor. A subclass override
            // therefore runs before the subclass constructor body, so fields set there (such as
            // _ownerControl in CheckImageListForm) are still null inside Initialize.
            this.Initialize();
        }

        #region Components

        /// <summary>
        /// Represents thw first tree view.
        /// </summary>
        internal class DisplayTreeView : C1TreeView
        {
            /// <summary>
            /// Called by Initialize with the edited tree's Styles, so the preview takes that tree's
            /// look; the defaults are assigned before the reset.
            /// </summary>
            public void SetDefault(TreeViewStyles styles)
            {
                this.SetDefaultStyles(styles);
                this.ResetStyles();
            }
             
        }

        /// <summary>
        /// Represents second tree view.
        /// </summary>
        internal class ChooseTreeView : C1TreeView
        {
            /// <summary>
            /// Three 16x16 bitmaps drawn once in the constructor and shared by every node presenter
            /// in this tree. This tree owns them and disposes them.
            /// </summary>
            private Image _addImage;
            private Image _removeImage;
            private Image _emptyImage;

            public ChooseTreeView()
            {
                // Add icon: three gray 3-pixel dots on one row (x = 1, 6, 11; y = 7) on a
                // transparent background.
                this._addImage = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(this._addImage))
                {
                    using (SolidBrush brush = new SolidBrush(Color.Gray))
                    {
                        g.Clear(Color.Transparent);
                        // Half-pixel offset plus anti-aliasing keeps such small dots round rather
                        // than blocky.
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.FillEllipse(brush, 1, 7, 3, 3);
                        g.FillEllipse(brush, 6, 7, 3, 3);
                        g.FillEllipse(brush, 11, 7, 3, 3);
                    }
                }

                // Remove icon: two 2-pixel red diagonals, (3,3)-(12,12) and (12,3)-(3,12), forming
                // a cross.
                this._removeImage = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(this._removeImage))
                {
                    using (Pen p = new Pen(Color.FromArgb(230, 49, 33)))
                    {
                        g.Clear(Color.Transparent);
                        p.Width = 2f;

                        g.DrawLine(p, new Point(3, 3), new Point(12, 12));
                        g.DrawLine(p, new Point(12, 3), new Point(3, 12));
                    }
                }

                // Placeholder shown for keys that have no image yet: a light gray frame, a dot and
                // two curves.
                this._emptyImage = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(this._emptyImage))
                {
                    using (Pen p = new Pen(Color.FromArgb(196, 196, 196)))
                    {
                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(196, 196, 196)))
                        {
                            g.Clear(Color.Transparent);
                            p.Width = 1f;
                            // The frame is drawn before anti-aliasing is switched on, so only the
                            // dot and curves are smoothed.
                            g.DrawRectangle(p, 1, 2, 13, 13);
                            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                            g.FillEllipse(brush, 8, 4, 3, 3);

                            g.DrawBezier(p, 2f, 12f, 5f, 8f, 4f, 8f, 8f, 12f);
                            g.DrawBezier(p, 8f, 12f, 14f, 9f, 8f, 9f, 14f, 13f);
                        }
                    }
                }
            }

            /// <summary>
            /// Only an explicit dispose frees the bitmaps. Each field is nulled after disposal, so
            /// a second call skips it.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    if (this._emptyImage != null)
                    {
                        this._emptyImage.Dispose();
                        this._emptyImage = null;
                    }
                    if (this._addImage != null)
                    {
                        this._addImage.Dispose();
                        this._addImage = null;
                    }
                    if (this._removeImage != null)
                    {
                        this._removeImage.Dispose();
                        this._removeImage = null;
                    }
                }
            }

            /// <summary>
            /// These getters hand out the shared bitmaps themselves; callers must not dispose them.
            /// </summary>
            public Image AddImage
            {
                get
                {
                    return this._addImage;
                }
            }

            public Image RemoveImage
            {
                get
                {
                    return this._removeImage;
                }
            }

            public Image EmptyImage
            {
                get
                {
                    return this._emptyImage;
                }
            }

            public void SetDefault(TreeViewStyles styles)
            {
                this.SetDefaultStyles(styles);
                this.ResetStyles();
            }

            /// <summary>
            /// Raised by node presenters after they add or remove an image. The form handles it by
            /// copying the choose list into the display list.
            /// </summary>
            public event EventHandler ImagesUpdated;

            /// <summary>
            /// Public so the nested presenter can raise the event on the tree; the sender is passed
            /// through unchanged.
            /// </summary>
            public void OnImagesUpdated(object sender, EventArgs e)
            {
                if (this.ImagesUpdated != null)
                {
                    this.ImagesUpdated(sender, e);
                }
            }
        }

        #endregion Components

        #region Properties

        /// <summary>
        /// Gets a specified ImageList for <see cref="DisplayTree"/> control.
        /// </summary>
        /// <value>The display image list.</value>
        protected virtual ImageList DisplayImageList
        {
            // The base form edits button images; CheckImageListForm overrides this and
            // ChooseImageList to use check images. The size handler and the ImagesUpdated handler
            // use only these two properties, so both must name the same kind of list.
            get
            {
                return this.DisplayTree.ButtonImageList;
            }
        }
        /// <summary>
        /// Gets a specified ImageList for <see cref="ChooseTree"/> control.
        /// </summary>
        /// <value>The choose image list.</value>
        protected virtual ImageList ChooseImageList
        {
            get
            {
                // Must match DisplayImageList, since TreeViewChoose_ImagesUpdated copies this list
                // into that one.
                return this.ChooseTree.ButtonImageList;
            }
        }
        /// <summary>
        /// Gets numeric up/down control for editing ImageList ImageSize.
        /// </summary>
        /// <value>The image size.</value>
        protected NumericUpDown ImageSize
        {
            get
            {
                // Exposed so overrides of InitilizeNumeric can set the range and starting value.
                return this.numImageSize;
            }
        }
        /// <summary>
        /// Gets Edited tree.
        /// </summary>
        /// <value>The tv.</value>
        protected C1TreeView OwnerTree
        {
            get
            {
                return this._tv;
            }
        }
        /// <summary>
        /// Gets DisplayTree. 
        /// </summary>
        /// <value>The display tree.</value>
        protected C1TreeView DisplayTree
        {
            get
            {
                return this.tvDisplay;
            }
        }
        /// <summary>
        /// Gets ChooseTree.
        /// </summary>
        /// <value>The choose tree.</value>
        protected C1TreeView ChooseTree
        {
            get
            {
                return this.tvChoose;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets control values.
        /// </summary>
        protected virtual void Initialize()
        {
            // Raised so that size values set in InitilizeNumeric, including any adjustment caused
            // by changing Minimum, are ignored by the ValueChanged handler.
            this._initilizing = true;

            this.tvDisplay.SetDefault(this._tv.Styles);
            // These handlers keep each display node's text in step with its check and expand
            // state.
            this.tvDisplay.CheckStateChanged += new C1TreeViewEventHandler(this.TreeViewDisplay_CheckStateChanged);
            this.tvDisplay.Expanded += new C1TreeViewEventHandler(this.TreeViewDisplay_Expanded);
            this.tvDisplay.Collapsed += new C1TreeViewEventHandler(this.TreeViewDisplay_Collapsed);

            this.tvChoose.SetDefault(this._tv.Styles);
            this.tvChoose.Styles.ShowLines = false;
            this.tvChoose.ImagesUpdated += new EventHandler(this.TreeViewChoose_ImagesUpdated);
            this.tvChoose.Columns[0].HeaderText = "Choose images";

            // Both of the edited tree's lists go into both preview trees, so whichever list a
            // subclass edits starts with the owner's images, size, color depth and transparent
            // color.
            this.FillImageList(this._tv.CheckImageList, this.tvDisplay.CheckImageList);
            this.FillImageList(this._tv.ButtonImageList, this.tvDisplay.ButtonImageList);
            this.FillImageList(this._tv.CheckImageList, this.tvChoose.CheckImageList);
            this.FillImageList(this._tv.ButtonImageList, this.tvChoose.ButtonImageList);

            // Runs last, while the guard is still raised. The base version does nothing, which
            // leaves the size box at its designer value of 8.
            this.InitilizeNumeric();
            // From here on, every size change is treated as a user edit.
            this._initilizing = false;
        }

        /// <summary>
        /// Initializes NumericUpDown control value.
        /// </summary>
        protected virtual void InitilizeNumeric()
        {
        }

        /// <summary>
        /// Assigns the data to the OwnerTree control's ImageList property value.
        /// </summary>
        /// <param name="cs"></param>
        protected virtual void ClosedForm(IComponentChangeService cs)
        {
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Sets appropriate property of DisplayControl depending on ChooseControls ImageSize number update.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numImageSize_ValueChanged(object sender, EventArgs e)
        {
            // The value was set by code, for example the revert in the else branch below.
            if (this._initilizing)
            {
                return;
            }
            // Proceeds without asking when the choose list is empty; otherwise only a Yes answer
            // proceeds. Example: the list holds two 16x16 images and the user picks 24; No leads
            // to the else branch, Yes discards both images.
            if (this.ChooseImageList.Images.Count == 0 ||
                (this.ChooseImageList.Images.Count > 0 && System.Windows.Forms.MessageBox.Show(DesignStrings.RemoveImagesDialogText,
                DesignStrings.RemoveImagesDialogCaption,
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
            {
                // Both lists are emptied and set to a square of the chosen value, for example 24
                // gives 24x24. The choose tree is updated first, then the display tree, each
                // inside its own BeginUpdate/EndUpdate pair.
                this.tvChoose.BeginUpdate();
                this.ChooseImageList.Images.Clear();
                this.ChooseImageList.ImageSize = new Size((int)this.numImageSize.Value, (int)this.numImageSize.Value);
                this.tvChoose.EndUpdate();

                this.tvDisplay.BeginUpdate();
                this.DisplayImageList.Images.Clear();
                this.DisplayImageList.ImageSize = new Size((int)this.numImageSize.Value, (int)this.numImageSize.Value);
                this.tvDisplay.EndUpdate();
            }
            else
            {
                // Puts the size box back to the current width. The guard stops this assignment
                // from re-entering the handler and asking again; using only the width works
                // because this handler always sets square sizes.
                this._initilizing = true;
                this.numImageSize.Value = this.ChooseImageList.ImageSize.Width;
                this._initilizing = false;
            }
        }

        /// <summary>
        /// Replaces last word in treeview node value, when node is collapsed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewDisplay_Collapsed(object sender, C1TreeViewEventArgs e)
        {
            // Text that lacks the word is left unchanged, so only nodes whose text contains
            // "Expanded" are affected.
            e.Node.SetValue(e.Node.GetValue().ToString().Replace("Expanded", "Collapsed"));
        }
        /// <summary>
        /// Replaces last word in treeview node value, when node is expanded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewDisplay_Expanded(object sender, C1TreeViewEventArgs e)
        {
            e.Node.SetValue(e.Node.GetValue().ToString().Replace("Collapsed", "Expanded"));
        }
        /// <summary>
        /// Replaces last word in treeview node value, when node check state is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewDisplay_CheckStateChanged(object sender, C1TreeViewEventArgs e)
        {
            // The three replacements run in order and are case-sensitive, so "Checked" does not
            // match inside "Unchecked". Example: "Default state - Unchecked" becoming Checked
            // passes the first step unchanged, then the second step gives "Default state -
            // Checked". Going from Checked to Indeterminate, the first step gives "... -
            // Indeterminate" and the later steps change nothing.
            e.Node.SetValue(e.Node.GetValue().ToString().Replace("Checked", e.Node.CheckState.ToString()));
            e.Node.SetValue(e.Node.GetValue().ToString().Replace("Unchecked", e.Node.CheckState.ToString()));
            e.Node.SetValue(e.Node.GetValue().ToString().Replace("Indeterminate", e.Node.CheckState.ToString()));
        }
        /// <summary>
        /// Updates the DisplayTree View control ChooseTree changed images.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewChoose_ImagesUpdated(object sender, EventArgs e)
        {
            // The whole display list is rebuilt on every add or remove rather than patched entry
            // by entry.
            this.tvDisplay.BeginUpdate();
            this.FillImageList(this.ChooseImageList, this.DisplayImageList);
            this.tvDisplay.EndUpdate();
        }
        /// <summary>
        /// Assigns the OwnerTree control data with dialog data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every way of closing, including OK, Cancel and the close box; the ClosedForm
            // override checks DialogResult itself.
            this.ClosedForm(this._cs);
        }

        private void ImageListForm_Load(object sender, EventArgs e)
        {
            this.tvDisplay.Focus();
        }

        #endregion Events

        #region Support methods

        /// <summary>
        /// Size and color settings are copied before any image is added, so added images take the
        /// target's new size. The target is cleared first, and each entry listed in the source's
        /// Keys is added under the same key.
        /// </summary>
        private void FillImageList(ImageList source, ImageList target)
        {
            target.ColorDepth = source.ColorDepth;
            target.ImageSize = source.ImageSize;
            target.TransparentColor = source.TransparentColor;
            ImageList.ImageCollection images = source.Images;
            target.Images.Clear();
            foreach (string key in images.Keys)
            {
                target.Images.Add(key, images[key]);
            }
        }
        #endregion Support methods

        #region ChooseTreeView Custom element

        /// <summary>
        /// Cell presenter for the choose tree. Each node's value is a key; the cell shows the image
        /// stored under that key in the list chosen by the subclass, or the placeholder, together
        /// with add and remove buttons that change that list and raise ImagesUpdated on the owning
        /// tree.
        /// </summary>
        protected abstract class ChooseImageNodeView : CustomContentPresenter
        {
            private ImageElement _imageElement;
            private TextElement _textElement;
            private ButtonElement _addButtonElement;
            private ButtonElement _removeButtonElement;

            /// <summary>
            /// Subclasses return the owning tree's list that this presenter edits.
            /// </summary>
            protected abstract ImageList ImageList { get; }

            public ChooseImageNodeView()
            {
                this.Style = new Style();
                this._imageElement = new ImageElement();
                this._imageElement.Style = new Style();
                this._imageElement.Style.VerticalAlignment = global::C1.Framework.Alignment.Stretch;
                this._imageElement.Style.ImageAlignment = global::C1.Framework.ImageAlignment.Center;
                // Only a starting size; SetValue resizes the element to the list's ImageSize.
                this._imageElement.Size = new Size(16, 16);

                this._textElement = new TextElement();
                this._textElement.Style = new Style();
                this._textElement.Style.Margins = new global::C1.Framework.Thickness(4);
                this._textElement.Style.VerticalAlignment = global::C1.Framework.Alignment.Stretch;

                this._addButtonElement = new ButtonElement();
                this._addButtonElement.Style = new Style();
                // The base style is set up before Hot is cloned from it, so the hover state keeps
                // the same alignment and margins.
                this.InitButtonStyle(this._addButtonElement);
                this._addButtonElement.Click += new EventHandler(this.AddButtonElement_Click);

                this._removeButtonElement = new ButtonElement();
                this._removeButtonElement.Style = new Style();
                this.InitButtonStyle(this._removeButtonElement);
                // Stays disabled until SetValue finds an image for the key or an add succeeds.
                this._removeButtonElement.Enabled = false;
                this._removeButtonElement.Click += new EventHandler(this.RemoveButtonElement_Click);

                DockPanel panel = new DockPanel();
                panel.AddChild(this._imageElement, DockStyle.Left);
                panel.AddChild(this._textElement, DockStyle.Fill);
                panel.AddChild(this._removeButtonElement, DockStyle.Right);
                panel.AddChild(this._addButtonElement, DockStyle.Right);

                this.Child = panel;
            }

            public override string ToolTipText
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// The format is ignored; the cell shows the key as plain text.
            /// </summary>
            public override void SetFormat(string format)
            {

            }

            /// <summary>
            /// Both buttons share the cell's back color; only their hover color differs.
            /// </summary>
            public override void SetStyle(TreeNodeCellStyles styles)
            {
                this._textElement.Style.Font = styles.Font;
                this._textElement.Style.ForeColor = styles.Default.ForeColor;
                this.SetButtonStyle(this._addButtonElement, styles);
                this.SetButtonStyle(this._removeButtonElement, styles);
                this.Style.BackColor = styles.Default.BackColor;
            }

            /// <summary>
            /// A null value leaves the cell unchanged. Without an owner only the text is set. The
            /// cast assumes the presenter is hosted in a ChooseTreeView; any other owner throws
            /// InvalidCastException.
            /// </summary>
            public override void SetValue(object value)
            {
                if (value != null)
                {
                    this._textElement.Text = value.ToString();
                    if (this.Owner != null)
                    {
                        ChooseTreeView t = (ChooseTreeView)this.Owner;
                        string key = value.ToString();
                        ImageList list = this.ImageList;
                        this.ImageElement.Size = list.ImageSize;//set size its default ImageList control Size
                        // Found: show the stored image and enable removal. Not found: show the
                        // owning tree's placeholder.
                        if (list.Images.ContainsKey(key))
                        {
                            this.ImageElement.Image = list.Images[key];
                            this._removeButtonElement.Enabled = true;
                        }
                        else
                        {
                            this.ImageElement.Image = t.EmptyImage;
                        }
                        // Button icons are taken from the owning tree's shared bitmaps each time a
                        // value is set.
                        this._removeButtonElement.Image = t.RemoveImage;
                        this._addButtonElement.Image = t.AddImage;
                    }
                }
            }

            private void SetButtonStyle(ButtonElement button, TreeNodeCellStyles styles)
            {
                button.Style.BackColor = styles.Default.BackColor;
                // Hover color is a fixed light gray, whatever the tree's style.
                button.Style.Hot.BackColor = Color.FromArgb(196, 196, 196);
            }
            private void InitButtonStyle(ButtonElement button)
            {
                button.Style.VerticalAlignment = global::C1.Framework.Alignment.Stretch;
                button.Style.Margins = new global::C1.Framework.Thickness(2, 2);
                button.Style.Hot = button.Style.Clone();
            }

            protected ImageElement ImageElement
            {
                get
                {
                    return this._imageElement;
                }
            }

            /// <summary>
            /// The dialog allows one existing file of the listed image types. Nothing happens on
            /// Cancel.
            /// </summary>
            private void AddButtonElement_Click(object sender, EventArgs e)
            {
                using (OpenFileDialog diologResult = new OpenFileDialog())
                {
                    diologResult.CheckFileExists = true;
                    diologResult.Multiselect = false;
                    diologResult.Filter = "All image files (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico";
                    if (diologResult.ShowDialog() == DialogResult.OK)
                    {
                        Image image = Image.FromFile(diologResult.FileName);
                        this._imageElement.Image = image;
                        this._imageElement.SetDirty();
                        ChooseTreeView tv = ((ChooseTreeView)this.Owner);
                        this._removeButtonElement.Enabled = true;
                        tv.BeginUpdate();
                        // The image is stored under the node's text, the same key that SetValue
                        // looks up. ImagesUpdated is raised inside the tree's update block, so the
                        // display list is rebuilt before the tree repaints.
                        this.ImageList.Images.Add(this._textElement.Text, image);
                        tv.OnImagesUpdated(tv, EventArgs.Empty);
                        tv.EndUpdate();
                    }
                }
            }
            private void RemoveButtonElement_Click(object sender, EventArgs e)
            {
                // Removes the entry stored under this node's key, then shows the placeholder and
                // disables removal before notifying the form.
                this.ImageList.Images.RemoveByKey(this._textElement.Text);
                ChooseTreeView tv = ((ChooseTreeView)this.Owner);
                tv.BeginUpdate();
                this._imageElement.Image = tv.EmptyImage;
                this._removeButtonElement.Enabled = false;
                tv.OnImagesUpdated(tv, EventArgs.Empty);
                tv.EndUpdate();
            }
        }

        #endregion ChooseTreeView Custom element

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer components container; the controls in Controls are left to the
        /// base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The size box is limited to 8–200 and starts at 8; its Value is set
        /// before ValueChanged is hooked, so no event fires here. OK and Cancel carry the
        /// DialogResult values that close the modal form and that ClosedForm checks.
        /// </summary>
        private void InitializeComponent()
        {
            C1TreeColumn treeColumn1 = new C1TreeColumn();
            C1TreeColumn treeColumn2 = new C1TreeColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tvDisplay = new DisplayTreeView();
            this.tvChoose = new ChooseTreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.numImageSize = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.tvDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvChoose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numImageSize)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(258, 307);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(339, 307);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tvDisplay
            // 
            this.tvDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvDisplay.ButtonImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tvDisplay.ButtonImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.tvDisplay.ButtonImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.tvDisplay.CheckImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tvDisplay.CheckImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.tvDisplay.CheckImageList.TransparentColor = System.Drawing.Color.Transparent;
            treeColumn1.DisplayFieldName = null;
            treeColumn1.HeaderText = "Column1";
            treeColumn1.Name = "Column1";
            this.tvDisplay.Columns.Add(treeColumn1);
            this.tvDisplay.Location = new System.Drawing.Point(12, 12);
            this.tvDisplay.Name = "tvDisplay";
            this.tvDisplay.Size = new System.Drawing.Size(212, 259);
            this.tvDisplay.TabIndex = 2;
            // 
            // tvChoose
            // 
            this.tvChoose.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvChoose.ButtonImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tvChoose.ButtonImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.tvChoose.ButtonImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.tvChoose.CheckImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tvChoose.CheckImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.tvChoose.CheckImageList.TransparentColor = System.Drawing.Color.Transparent;
            treeColumn2.DisplayFieldName = null;
            treeColumn2.HeaderText = "Column1";
            treeColumn2.Name = "Column1";
            this.tvChoose.Columns.Add(treeColumn2);
            this.tvChoose.Location = new System.Drawing.Point(230, 12);
            this.tvChoose.Name = "tvChoose";
            this.tvChoose.Size = new System.Drawing.Size(183, 259);
            this.tvChoose.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 280);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "ImageSize:";
            // 
            // numImageSize
            // 
            this.numImageSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numImageSize.Location = new System.Drawing.Point(77, 278);
            this.numImageSize.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.numImageSize.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numImageSize.Name = "numImageSize";
            this.numImageSize.Size = new System.Drawing.Size(58, 20);
            this.numImageSize.TabIndex = 5;
            this.numImageSize.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numImageSize.ValueChanged += new System.EventHandler(this.numImageSize_ValueChanged);
            // 
            // ImageListForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(425, 338);
            this.Controls.Add(this.numImageSize);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tvChoose);
            this.Controls.Add(this.tvDisplay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(441, 338);
            this.Name = "ImageListForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImageList Editor";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImageListForm_FormClosed);
            this.Load += new System.EventHandler(this.ImageListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tvDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvChoose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numImageSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}

namespace C1.Win.TreeView.Design
{
    /// <summary>
    /// Represents a form for editing CheckImageList.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class CheckImageListForm : ImageListForm
    {
        /// <summary>
        /// Control whose CheckImageList property is reported to the change service. It is assigned
        /// after the base constructor, so it is null while Initialize runs.
        /// </summary>
        private Control _ownerControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckImageListForm"/> class.
        /// </summary>
        public CheckImageListForm(C1TreeView tv, IComponentChangeService cs, Control ownerControl)
            : base(tv, cs)
        {
            this._ownerControl = ownerControl;
        }

        protected override void InitilizeNumeric()
        {
            // Minimum is raised first. Raising it lifts the designer value 8 to 13, and then the
            // owner's width, for example 16, is applied; both changes fire ValueChanged while the
            // guard is raised. The owner's width must lie within 13–200, or NumericUpDown rejects
            // it.
            this.ImageSize.Minimum = 13;
            this.ImageSize.Value = this.OwnerTree.CheckImageList.ImageSize.Width;
        }

        protected override ImageList DisplayImageList
        {
            get
            {
                // Redirects the base handlers to the check lists of both preview trees.
                return this.DisplayTree.CheckImageList;
            }
        }

        protected override ImageList ChooseImageList
        {
            get
            {
                return this.ChooseTree.CheckImageList;
            }
        }

        protected override void ClosedForm(IComponentChangeService cs)
        {
            // Cancel or the close box leaves the edited tree untouched.
            if (this.DialogResult == DialogResult.OK)
            {
                PropertyDescriptor sdesc = TypeDescriptor.GetProperties(this._ownerControl)["CheckImageList"];
                // The designer is told about the CheckImageList property through the change
                // service, before and after the list is rewritten, with the owner's list as the old
                // value and the display list as the new one, so it can record the change.
                cs.OnComponentChanging(this._ownerControl, sdesc);

                this.OwnerTree.BeginUpdate();
                // Only the size and images are copied; color depth and transparent color of the
                // owner's list are left as they are.
                this.OwnerTree.CheckImageList.ImageSize = this.DisplayImageList.ImageSize;
                this.OwnerTree.CheckImageList.Images.Clear();
                foreach (var key in this.DisplayImageList.Images.Keys)
                {
                    // Keys is enumerated as object here, so each key is cast back to string for
                    // the indexer.
                    this.OwnerTree.CheckImageList.Images.Add(key, this.DisplayImageList.Images[(string)key]);
                }
                this.OwnerTree.EndUpdate();
                cs.OnComponentChanged(this._ownerControl, sdesc, this.OwnerTree.CheckImageList, this.DisplayImageList);
            }
        }

        /// <summary>
        /// Sets control values.
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs first, so styles, handlers and the copied image lists exist before
            // the sample nodes are added.
            base.Initialize();

            // The display tree shows nine sample nodes: three node states, each with the three
            // check states.
            this.DisplayTree.HeaderCheckBox.Visible = true;
            this.DisplayTree.CheckBoxes = true;
            this.DisplayTree.SelectionMode = C1TreeViewSelectionMode.Multi;
            this.DisplayTree.AllowEditing = false;
            this.DisplayTree.IsFocusSynchronizedWithSelection = false;
            this.DisplayTree.SelectionModifier = SelectionModifier.Ctrl;
            this.DisplayTree.Columns[0].HeaderText = "CheckImageList images";
            // Each text ends in the check-state word that TreeViewDisplay_CheckStateChanged
            // rewrites when the check state changes.
            C1TreeNode node = new C1TreeNode("Default state - Checked");
            node.Checked = true;
            this.DisplayTree.Nodes.Add(node);
            node = new C1TreeNode("Default state - Unchecked");
            node.Checked = false;
            this.DisplayTree.Nodes.Add(node);
            node = new C1TreeNode("Default state - Indeterminate");
            node.CheckState = CheckState.Indeterminate;
            this.DisplayTree.Nodes.Add(node);

            node = new C1TreeNode("Selected state - Checked");
            node.Checked = true;
            node.Selected = true;
            this.DisplayTree.Nodes.Add(node);
            node = new C1TreeNode("Selected state - Unchecked");
            node.Checked = false;
            node.Selected = true;
            this.DisplayTree.Nodes.Add(node);

            node = new C1TreeNode("Selected state - Indeterminate");
            node.CheckState = CheckState.Indeterminate;
            node.Selected = true;
            this.DisplayTree.Nodes.Add(node);

            node = new C1TreeNode("Disabled state - Checked");
            node.Checked = true;
            node.Enabled = false;
            this.DisplayTree.Nodes.Add(node);
            node = new C1TreeNode("Disabled state - Unchecked");
            node.Checked = false;
            node.Enabled = false;
            this.DisplayTree.Nodes.Add(node);
            node = new C1TreeNode("Disabled state - Indeterminate");
            node.CheckState = CheckState.Indeterminate;
            node.Enabled = false;
            this.DisplayTree.Nodes.Add(node);
            // Every selection change is cancelled, so the Selected flags set on the sample nodes
            // stay fixed and the user can only toggle checks.
            this.DisplayTree.SelectionChanging += new C1TreeViewCancelEventHandler((object s, C1TreeViewCancelEventArgs e) => { e.Cancel = true; });

            // Choose nodes use the check presenter, and selection is turned off so clicks go to
            // the add and remove buttons.
            this.ChooseTree.Columns[0].CustomContentPresenter = new ChooseCheckImageNodeView();
            this.ChooseTree.SelectionMode = C1TreeViewSelectionMode.None;

            // One node per CheckBoxState name, such as "CheckedNormal"; each name is the key under
            // which that state's image is stored in the check list.
            foreach (string name in Enum.GetNames(typeof(CheckBoxState)))
            {
                this.ChooseTree.Nodes.Add(name);
            }
        }

        #region CheckChooseTreeView Custom element

        /// <summary>
        /// Presenter that edits the owning tree's CheckImageList. That tree is the choose tree,
        /// whose check list Initialize filled from the edited tree.
        /// </summary>
        private class ChooseCheckImageNodeView : ChooseImageNodeView
        {
            public ChooseCheckImageNodeView()
            {
            }

            protected override ImageList ImageList
            {
                get
                {
                    return this.Owner.CheckImageList;
                }
            }
        }

        #endregion CheckChooseTreeView Custom element
    }
}
