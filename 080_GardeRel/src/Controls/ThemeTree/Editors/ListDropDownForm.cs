/*
 * A drop-down editor form with two tabs: one holds a list box supplied from outside for choosing a
 * plain value, the other a tree for choosing a theme item as a reference. Each time the form is
 * shown, it loads the owner's current value into the list. It opens the reference tab only when
 * the owner holds a non-null reference and references are allowed; otherwise it opens the value
 * tab. A mouse-up in the list, or a selection in the reference tree, calls CloseDropDown(true).
 * When changes are posted, the tab that is showing decides whether the owner gets SetRef or
 * SetValue. Value and Items return null until a list box is assigned through ListBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.GaldaZo;
using C1.Win.C1Themes;
using GardeRel.Classes;
using C1.Win.Localization;

namespace GardeRel.Controls.ThemeTree.Editors
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class ListDropDownForm : ThemeTreeDropDownForm
    {
        private DropDownListBox _listBox;

        private IContainer components = null;
        private C1DockingTab dtMain;
        private C1DockingTabPage dtpValue;
        private C1DockingTabPage dtpReference;
        private ReferenceDropDownControl rddcMain;

        public ListDropDownForm()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ListDropDownForm));
            Options = DropDownFormOptionsFlags.AutoResize |
                DropDownFormOptionsFlags.AlwaysPostChanges |
                DropDownFormOptionsFlags.FixedWidth;
        }
        
        protected virtual void ListBoxMouseUp(object sender, MouseEventArgs e)
        {
            // A mouse-up anywhere on the list box closes the drop-down with true, just as choosing
            // a reference does.
            CloseDropDown(true);
        }

        protected override void OnPostChanges(EventArgs e)
        {
            base.OnPostChanges(e);
            // Only the visible tab is written back. From the reference tab the owner gets
            // rddcMain.Reference, which is null after "Remove reference"; from the value tab it
            // gets the list's Value.
            if (dtMain.SelectedTab == dtpReference)
            {
                OwnerControl.SetRef(rddcMain.Reference);
            }
            else
            {
                OwnerControl.SetValue(Value);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
               // If there is no value info, or it holds no value, the list selection is cleared to
               // null.
               if (OwnerControl.ThemeValueInfo != null && OwnerControl.ThemeValueInfo.HasValue)
                    Value = OwnerControl.ThemeValueInfo.Value;
                else
                    Value = null;
                // All four checks must pass. For example, with AllowReference false, the value tab
                // opens even when the owner holds a Ref.
                if (AllowReference && 
                    OwnerControl.ThemeValueInfo != null &&
                    OwnerControl.ThemeValueInfo.ValueType == ThemeValueType.Ref &&
                    OwnerControl.ThemeValueInfo.Ref != null)
                {
                    dtMain.SelectedTab = dtpReference;
                    FocusControl = rddcMain;
                }
                else
                {
                    dtMain.SelectedTab = dtpValue;
                    // With no list box assigned, FocusControl keeps whatever it held before.
                    if (_listBox != null)
                    {
                        FocusControl = _listBox;
                    }
                }
            }

        }

        #region Properties
        protected override ReferenceDropDownControl ReferenceControl
        {
            get { return rddcMain; }
        }

        protected override C1DockingTab DockingTab
        {
            get { return dtMain; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownListBox ListBox
        {
            get
            {
                return _listBox;
            }
            set
            {
                // Assigning the instance already held does nothing, so it is not disposed and then
                // reattached.
                if (_listBox == value) return;
                if (_listBox != null)
                {
                    // The form owns its list box: a replaced one is unhooked and disposed, so
                    // callers must not keep using it.
                    _listBox.MouseUp -= ListBoxMouseUp;
                    _listBox.Dispose();
                }
                _listBox = value;
                if (_listBox != null)
                {
                    _listBox.MouseUp += ListBoxMouseUp;
                    _listBox.Dock = DockStyle.Fill;
                    _listBox.Visible = true;
                    // Parenting to dtpValue puts the list on the value tab, where it fills the
                    // page.
                    _listBox.Parent = dtpValue;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            // With no list box, reading gives null and writing is ignored.
            get { return _listBox == null ? null : _listBox.Value; }
            set { if (_listBox != null) _listBox.Value = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ListBox.ObjectCollection Items
        {
            get { return _listBox == null ? null : _listBox.Items; }
        }
 
        #endregion

        private void rddcMain_ReferenceSelected(object sender, EventArgs e)
        {
            CloseDropDown(true);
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
            this.dtMain = new C1DockingTab();
            this.dtpValue = new C1DockingTabPage();
            this.dtpReference = new C1DockingTabPage();
            this.rddcMain = new ReferenceDropDownControl();
            ((ISupportInitialize)this.dtMain).BeginInit();
            this.dtMain.SuspendLayout();
            this.dtpReference.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtMain
            // 
            this.dtMain.Controls.Add(this.dtpValue);
            this.dtMain.Controls.Add(this.dtpReference);
            this.dtMain.Dock = DockStyle.Fill;
            this.dtMain.Location = new Point(0, 0);
            this.dtMain.Name = "dtMain";
            this.dtMain.SelectedIndex = 3;
            this.dtMain.Size = new Size(300, 380);
            this.dtMain.TabIndex = 2;
            this.dtMain.TabsCanFocus = false;
            this.dtMain.TabsSpacing = 0;
            this.dtMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.System;
            // 
            // dtpValue
            // 
            this.dtpValue.Location = new Point(2, 25);
            this.dtpValue.Name = "dtpValue";
            this.dtpValue.Size = new Size(294, 351);
            this.dtpValue.TabIndex = 0;
            this.dtpValue.Text = "Value";
            // 
            // dtpReference
            // 
            this.dtpReference.Controls.Add(this.rddcMain);
            this.dtpReference.Location = new Point(2, 25);
            this.dtpReference.Name = "dtpReference";
            this.dtpReference.Size = new Size(294, 351);
            this.dtpReference.TabIndex = 3;
            this.dtpReference.Text = "Reference";
            // 
            // rddcMain
            // 
            this.rddcMain.BackColor = Color.AliceBlue;
            this.rddcMain.Dock = DockStyle.Fill;
            this.rddcMain.Location = new Point(0, 0);
            this.rddcMain.Name = "rddcMain";
            this.rddcMain.Size = new Size(294, 351);
            this.rddcMain.TabIndex = 0;
            this.rddcMain.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
            this.rddcMain.ReferenceSelected += new EventHandler(this.rddcMain_ReferenceSelected);
            // 
            // ListDropDownForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(300, 380);
            this.Controls.Add(this.dtMain);
            this.Name = "ListDropDownForm";
            this.Text = "EnumDropDownForm";
            ((ISupportInitialize)this.dtMain).EndInit();
            this.dtMain.ResumeLayout(false);
            this.dtpReference.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
