/*
 * Supplies GardeRel's modal Windows Forms dialogs, a base user control and datasets filled from
 * embedded XML resources. RemoveItemsWarningDialog lists theme items in two tabs, drops any tab
 * whose list is empty, and returns true only on OK. UnhandledExceptionDialog shows an exception
 * object in a property grid, can copy its details to the clipboard, and ends the process once it
 * closes. Each dialog has a static helper that creates, shows and disposes one instance. The
 * dataset classes pass a resource name to EmbeddedDataSet, which reads either plain XML or
 * deflate-compressed XML from the assembly's embedded resources.
 */
using C1.Win.C1Themes;
using C1.Win.Localization;
using GardeRel.Classes;
using GardeRel.Forms;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
namespace GardeRel.Dialogs
{
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class RemoveItemsWarningDialog : BaseForm
    {
        private IContainer components;

        private TabControl tcMain;

        [EndUserLocalizeOptions(true)]
        private TabPage tpNotRemoved;

        [EndUserLocalizeOptions(true)]
        private TabPage tpLinked;

        private Button btnOK;

        private Button btnCancel;

        private TextBox tbNotRemoved;

        private TextBox tbLinked;

        private Label label1;

        private Label label2;

        public RemoveItemsWarningDialog()
        {
            InitializeComponent();
            // Localization runs after InitializeComponent, so it can replace the designer texts
            // before ShowWarning sets the tab captions.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(RemoveItemsWarningDialog));
        }

        /// <summary>
        /// Fills each tab with one display name per line, then shows the dialog modally; OK or
        /// Enter gives true, while Cancel, Esc or closing the window gives false.
        /// </summary>
        public bool ShowWarning(IWin32Window dialogOwner, ThemeHandler themeHandler, List<ThemeItem> notRemovedItems, List<ThemeItem> linkedItems)
        {
            if (notRemovedItems.Count > 0)
            {
                // The caption carries the item count, e.g. a list of 3 items fills the format's
                // placeholder with 3.
                tpNotRemoved.Text = string.Format(Strings.RemoveItemsWarningDialog.NotRemovedCaptionFmt, notRemovedItems.Count);
                foreach (ThemeItem notRemovedItem in notRemovedItems)
                {
                    // AppendText adds to what is already there, so each name ends with CRLF to
                    // keep one name per line in the multiline box.
                    tbNotRemoved.AppendText(Utils.Utils.GetItemFullDisplayName(notRemovedItem) + "\r\n");
                }
            }
            else
            {
                // An empty list drops its whole tab, so the tab control shows only lists that have
                // entries.
                tcMain.TabPages.Remove(tpNotRemoved);
            }
            if (linkedItems.Count > 0)
            {
                tpLinked.Text = string.Format(Strings.RemoveItemsWarningDialog.LinkedCaptionFmt, linkedItems.Count);
                foreach (ThemeItem linkedItem in linkedItems)
                {
                    tbLinked.AppendText(Utils.Utils.GetItemFullDisplayName(linkedItem) + "\r\n");
                }
            }
            else
            {
                tcMain.TabPages.Remove(tpLinked);
            }
            return ShowDialog(dialogOwner) == DialogResult.OK;
        }

        public static bool DoShowWarning(IWin32Window dialogOwner, ThemeHandler themeHandler, List<ThemeItem> notRemovedItems, List<ThemeItem> linkedItems)
        {
            // The using block disposes the form after the modal call has returned its result.
            using (RemoveItemsWarningDialog removeItemsWarningDialog = new RemoveItemsWarningDialog())
            {
                return removeItemsWarningDialog.ShowWarning(dialogOwner, themeHandler, notRemovedItems, linkedItems);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the tab captions set here are overwritten in ShowWarning whenever
        /// their list has items.
        /// </summary>
        private void InitializeComponent()
        {
            tcMain = new TabControl();
            tpNotRemoved = new TabPage();
            tbNotRemoved = new TextBox();
            label1 = new Label();
            tpLinked = new TabPage();
            tbLinked = new TextBox();
            label2 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            tcMain.SuspendLayout();
            tpNotRemoved.SuspendLayout();
            tpLinked.SuspendLayout();
            this.SuspendLayout();
            tcMain.Controls.Add(tpNotRemoved);
            tcMain.Controls.Add(tpLinked);
            tcMain.Location = new System.Drawing.Point(12, 12);
            tcMain.Name = "tcMain";
            tcMain.SelectedIndex = 0;
            tcMain.Size = new System.Drawing.Size(500, 219);
            tcMain.TabIndex = 1;
            tpNotRemoved.Controls.Add(tbNotRemoved);
            tpNotRemoved.Controls.Add(label1);
            tpNotRemoved.Location = new System.Drawing.Point(4, 22);
            tpNotRemoved.Name = "tpNotRemoved";
            tpNotRemoved.Padding = new Padding(3);
            tpNotRemoved.Size = new System.Drawing.Size(492, 193);
            tpNotRemoved.TabIndex = 0;
            tpNotRemoved.Text = "Cannot be removed xxx";
            tpNotRemoved.UseVisualStyleBackColor = true;
            tbNotRemoved.Dock = DockStyle.Fill;
            tbNotRemoved.Location = new System.Drawing.Point(3, 26);
            tbNotRemoved.Multiline = true;
            tbNotRemoved.Name = "tbNotRemoved";
            tbNotRemoved.ScrollBars = ScrollBars.Both;
            tbNotRemoved.Size = new System.Drawing.Size(486, 164);
            tbNotRemoved.TabIndex = 0;
            tbNotRemoved.WordWrap = false;
            label1.Dock = DockStyle.Top;
            label1.Location = new System.Drawing.Point(3, 3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(486, 23);
            label1.TabIndex = 1;
            label1.Text = "The following items cannot be removed because their parent has static structure:";
            tpLinked.Controls.Add(tbLinked);
            tpLinked.Controls.Add(label2);
            tpLinked.Location = new System.Drawing.Point(4, 22);
            tpLinked.Name = "tpLinked";
            tpLinked.Padding = new Padding(3);
            tpLinked.Size = new System.Drawing.Size(492, 193);
            tpLinked.TabIndex = 1;
            tpLinked.Text = "Linked (0)xxx";
            tpLinked.UseVisualStyleBackColor = true;
            tbLinked.Dock = DockStyle.Fill;
            tbLinked.Location = new System.Drawing.Point(3, 26);
            tbLinked.Multiline = true;
            tbLinked.Name = "tbLinked";
            tbLinked.ScrollBars = ScrollBars.Both;
            tbLinked.Size = new System.Drawing.Size(486, 164);
            tbLinked.TabIndex = 1;
            tbLinked.WordWrap = false;
            label2.Dock = DockStyle.Top;
            label2.Location = new System.Drawing.Point(3, 3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(486, 23);
            label2.TabIndex = 2;
            label2.Text = "The following items are linked with items which will be removed:";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(356, 237);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 2;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(437, 237);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = btnCancel;
            base.ClientSize = new System.Drawing.Size(524, 272);
            base.Controls.Add(btnCancel);
            base.Controls.Add(btnOK);
            base.Controls.Add(tcMain);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            base.Name = "RemoveItemsWarningDialog";
            StartPosition = FormStartPosition.Manual;
            Text = "Warning";
            tcMain.ResumeLayout(false);
            tpNotRemoved.ResumeLayout(false);
            tpNotRemoved.PerformLayout();
            tpLinked.ResumeLayout(false);
            tpLinked.PerformLayout();
            ResumeLayout(false);
        }
    }
    /// <summary>
    /// Modal report shown for an unhandled exception, with the path of a saved theme file and the
    /// exception's properties.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class UnhandledExceptionDialog : BaseForm
    {
        private IContainer components;

        private Label label1;

        private PictureBox pictureBox1;

        private TextBox tbFileName;

        private Label label2;

        private PropertyGrid pgException;

        private Button btnCloseApplication;

        private Button btnCopyDetails;

        public UnhandledExceptionDialog()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(UnhandledExceptionDialog));
        }

        /// <summary>
        /// Hides the property grid's description pane by finding its child control by type name; if
        /// no child has that name, nothing is hidden.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            pictureBox1.Image = SystemIcons.Error.ToBitmap();
            foreach (Control control in pgException.Controls)
            {
                if (control.GetType().Name == "DocComment")
                {
                    control.Visible = false;
                    break;
                }
            }
            base.OnLoad(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Ends the process with exit code 1 as soon as the dialog closes, so ShowDialog in
            // ShowException does not return to its caller.
            Environment.Exit(1);
        }

        /// <summary>
        /// Builds a plain-text report of type, help link, target site, message and stack trace, and
        /// puts it on the clipboard.
        /// </summary>
        protected void CopyToClipboard()
        {
            // The copy button is enabled only when the selected object is an Exception, so when it
            // is reached from that button the cast yields a non-null value.
            Exception ex = pgException.SelectedObject as Exception;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"Exception type: {ex.GetType().FullName}\r\n");
            stringBuilder.Append($"HelpLink      : {ex.HelpLink}\r\n");
            // TargetSite can be null, so the literal "<null>" keeps the line present in the
            // report.
            stringBuilder.Append($"TargetSite    : {((ex.TargetSite == null) ? "<null>" : ex.TargetSite.ToString())}\r\n");
            stringBuilder.Append($"Message:\r\n");
            stringBuilder.Append($"--------\r\n");
            stringBuilder.Append(ex.Message);
            stringBuilder.Append("\r\n");
            stringBuilder.Append("\r\n");
            stringBuilder.Append($"Stack trace:\r\n");
            stringBuilder.Append($"------------\r\n");
            stringBuilder.Append(ex.StackTrace);
            Clipboard.SetText(stringBuilder.ToString());
        }

        public void ShowException(IWin32Window owner, object exceptionObject, string fileName)
        {
            // Only Exception instances can be formatted by CopyToClipboard, so any other object
            // leaves the button disabled.
            btnCopyDetails.Enabled = exceptionObject is Exception;
            tbFileName.Text = fileName;
            // The property grid lists the object's public properties alphabetically, with its
            // toolbar hidden.
            pgException.SelectedObject = exceptionObject;
            ActiveControl = pgException;
            ShowDialog();
        }

        public static void DoShowException(IWin32Window owner, object exceptionObject, string fileName)
        {
            // The using block disposes the dialog, though in practice closing it exits the process
            // in OnClosed.
            using (UnhandledExceptionDialog unhandledExceptionDialog = new UnhandledExceptionDialog())
            {
                unhandledExceptionDialog.ShowException(owner, exceptionObject, fileName);
            }
        }

        private void btnCopyDetails_Click(object sender, EventArgs e)
        {
            CopyToClipboard();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            pictureBox1 = new PictureBox();
            tbFileName = new TextBox();
            label2 = new Label();
            pgException = new PropertyGrid();
            btnCloseApplication = new Button();
            btnCopyDetails = new Button();
            ((ISupportInitialize)pictureBox1).BeginInit();
            this.SuspendLayout();
            label1.Location = new System.Drawing.Point(50, 12);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(403, 26);
            label1.TabIndex = 0;
            label1.Text = "An unhandled exception occurred in GardeRel, current theme was saved to file:";
            pictureBox1.Location = new System.Drawing.Point(12, 16);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(32, 32);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            tbFileName.BorderStyle = BorderStyle.None;
            tbFileName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            tbFileName.Location = new System.Drawing.Point(53, 41);
            tbFileName.Name = "tbFileName";
            tbFileName.ReadOnly = true;
            tbFileName.Size = new System.Drawing.Size(400, 13);
            tbFileName.TabIndex = 1;
            tbFileName.Text = "FileName.c1theme";
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 64);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(90, 13);
            label2.TabIndex = 2;
            label2.Text = "Exception details:";
            pgException.Location = new System.Drawing.Point(15, 80);
            pgException.Name = "pgException";
            pgException.PropertySort = PropertySort.Alphabetical;
            pgException.Size = new System.Drawing.Size(438, 177);
            pgException.TabIndex = 3;
            pgException.ToolbarVisible = false;
            btnCloseApplication.DialogResult = DialogResult.Cancel;
            btnCloseApplication.Location = new System.Drawing.Point(345, 276);
            btnCloseApplication.Name = "btnCloseApplication";
            btnCloseApplication.Size = new System.Drawing.Size(108, 23);
            btnCloseApplication.TabIndex = 4;
            btnCloseApplication.Text = "Close application";
            btnCloseApplication.UseVisualStyleBackColor = true;
            btnCopyDetails.Location = new System.Drawing.Point(142, 276);
            btnCopyDetails.Name = "btnCopyDetails";
            btnCopyDetails.Size = new System.Drawing.Size(197, 23);
            btnCopyDetails.TabIndex = 5;
            btnCopyDetails.Text = "Copy exception details to clipboard";
            btnCopyDetails.UseVisualStyleBackColor = true;
            btnCopyDetails.Click += new EventHandler(btnCopyDetails_Click);
            AcceptButton = btnCloseApplication;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = btnCloseApplication;
            base.ClientSize = new System.Drawing.Size(465, 311);
            ControlBox = false;
            base.Controls.Add(btnCopyDetails);
            base.Controls.Add(btnCloseApplication);
            base.Controls.Add(pgException);
            base.Controls.Add(label2);
            base.Controls.Add(tbFileName);
            base.Controls.Add(pictureBox1);
            base.Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            base.Name = "UnhandledExceptionDialog";
            StartPosition = FormStartPosition.Manual;
            Text = "Unhandled Exception";
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
namespace GardeRel.Controls
{
    /// <summary>
    /// Base for GardeRel user controls: a visual style property that raises VisualStyleChanged,
    /// plus a nesting counter that derived controls use to suppress work during batched changes.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        private const VisualStyle c_DefVisualStyle = VisualStyle.Office2010Blue;

        private int _updateCount;

        private IContainer components;

        /// <summary>
        /// Initial value matches the DefaultValue attribute, so the designer does not serialize the
        /// property while it holds this value.
        /// </summary>
        private VisualStyle _visualStyle = VisualStyle.Office2010Blue;

        [DefaultValue(VisualStyle.Office2010Blue)]
        public VisualStyle VisualStyle
        {
            get
            {
                return _visualStyle;
            }
            set
            {
                // Assigning the current value again raises no event.
                if (value != _visualStyle)
                {
                    _visualStyle = value;
                    OnVisualStyleChanged();
                }
            }
        }

        /// <summary>
        /// True while BeginUpdate calls outnumber EndUpdate calls; e.g. Begin, Begin, End leaves
        /// the count at 1, so it stays locked.
        /// </summary>
        protected bool UpdateLocked => _updateCount != 0;

        public event EventHandler VisualStyleChanged;

        public BaseUserControl()
        {
            InitializeComponent();
            VisualStyle = VisualStyle.Office2007Blue;
        }

        /// <summary>
        /// Each call must be paired with one EndUpdate; nested pairs are allowed.
        /// </summary>
        protected void BeginUpdate()
        {
            _updateCount++;
        }

        protected void EndUpdate()
        {
            _updateCount--;
        }

        protected void OnVisualStyleChanged()
        {
            this.VisualStyleChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Inherit;
            base.BackColor = Color.AliceBlue;
            base.Name = "BaseUserControl";
            this.ResumeLayout(false);
        }
    }
}
namespace GardeRel.Data
{
    /// <summary>
    /// Each property looks its table up by name in the loaded XML; the DataTableCollection indexer
    /// returns null when no table has that name.
    /// </summary>
    public class C1NWINDDataSet : EmbeddedDataSet
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable Categories => base.Tables["Categories"];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Customers => base.Tables["Customers"];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Employees => base.Tables["Employees"];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Order_Details => base.Tables["Order_Details"];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Orders => base.Tables["Orders"];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Products => base.Tables["Products"];

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable Shippers => base.Tables["Shippers"];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Suppliers => base.Tables["Suppliers"];

        /// <summary>
        /// The ".cmp" suffix sends this resource through the deflate path in EmbeddedDataSet.
        /// </summary>
        public C1NWINDDataSet()
            : base("C1NWIND.xml.cmp")
        {
        }
    }
    public class CategoriesDataSet : EmbeddedDataSet
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable Categories => base.Tables["Categories"];

        /// <summary>
        /// Ends in "xml", so this resource is read directly without decompression.
        /// </summary>
        public CategoriesDataSet()
            : base("Categories.xml")
        {
        }
    }
    /// <summary>
    /// Loads its tables from a resource named "GardeRel.Resources." plus the given name.
    /// </summary>
    public abstract class EmbeddedDataSet : DataSet
    {
        protected EmbeddedDataSet(string resourceName)
        {
            // Only names ending in "xml" count as plain; "Categories.xml" takes this branch, while
            // "Employees.xml.cmp" ends in "cmp" and goes on to decompression.
            if (resourceName.EndsWith("xml"))
            {
                // The full resource name is the fixed prefix plus the argument, e.g.
                // "GardeRel.Resources.Products.xml".
                using (Stream stream = Utils.Utils.GardeRelAssembly.GetManifestResourceStream("GardeRel.Resources." + resourceName))
                {
                    ReadXml(stream);
                }
                return;
            }
            // Every other name is treated as raw deflate data that decompresses to XML.
            using (Stream stream2 = Utils.Utils.GardeRelAssembly.GetManifestResourceStream("GardeRel.Resources." + resourceName))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // leaveOpen is true, so the resource stream is disposed by its own using block
                // rather than by the DeflateStream.
                using (DeflateStream deflateStream = new DeflateStream(stream2, CompressionMode.Decompress, leaveOpen: true))
                {
                    byte[] array = new byte[4096];
                    int num;
                    // Copies in 4096-byte chunks until Read returns 0 at the end of the compressed
                    // data.
                    while ((num = deflateStream.Read(array, 0, array.Length)) > 0)
                    {
                        memoryStream.Write(array, 0, num);
                    }
                }
                // Writing left the position at the end; without rewinding, ReadXml would find
                // nothing to read.
                memoryStream.Seek(0L, SeekOrigin.Begin);
                ReadXml(memoryStream);
            }
        }
    }
    public class EmployeesDataSet : EmbeddedDataSet
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Employees => base.Tables["Employees"];

        /// <summary>
        /// Compressed resource, decompressed into memory before ReadXml.
        /// </summary>
        public EmployeesDataSet()
            : base("Employees.xml.cmp")
        {
        }
    }
    public class ProductsDataSet : EmbeddedDataSet
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataTable Products => base.Tables["Products"];

        public ProductsDataSet()
            : base("Products.xml")
        {
        }
    }
}
