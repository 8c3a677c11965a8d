// The drop-down form base of the later edition's tree editors (074's ColorDropDownForm, FontNameDropDownForm,
// Blend/ColorBlend/Background drop-downs), in no part, written from those callers: they derive from their edition's
// ThemeTreeDropDownForm (read here as this class, GardeRel.csproj), are made by their editor with the editor as
// owner, and lay their value controls and the reference picker out in one docking tab (_editorDockingTab: value
// pages by index, the reference page last) that they show as the form's Control.
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Input.Base;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public class TabbedThemeTreeDropDownForm : ThemeTreeDropDownForm
    {
        private Control _control;

        /// <summary>The value pages and the reference page.</summary>
        protected readonly EditorDockingTab _editorDockingTab;

        public TabbedThemeTreeDropDownForm(C1DropDownControlBase dropDownOwner)
            : base()
        {
            SetOwner(dropDownOwner as C1DropDownControl);
            _editorDockingTab = new EditorDockingTab();
            _editorDockingTab.Name = "_editorDockingTab";
        }

        /// <summary>The control the form shows, filling it; the form takes its size.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control == value) return;
                if (_control != null)
                    Controls.Remove(_control);
                _control = value;
                if (_control != null)
                {
                    ClientSize = _control.Size;
                    _control.Dock = DockStyle.Fill;
                    Controls.Add(_control);
                }
            }
        }

        protected override C1DockingTab DockingTab
        {
            get { return _editorDockingTab; }
        }

        protected override ReferenceDropDownControl ReferenceControl
        {
            get { return _editorDockingTab == null ? null : _editorDockingTab.ReferenceControl; }
        }
    }

    /// <summary>
    /// The docking tab of a <see cref="TabbedThemeTreeDropDownForm"/>: the editor's value pages, each holding one
    /// control, then the page of the reference picker.
    /// </summary>
    [ToolboxItem(false)]
    public class EditorDockingTab : C1DockingTab
    {
        private readonly C1DockingTabPage _referenceTab;
        private readonly ReferenceDropDownControl _referenceControl;

        public EditorDockingTab()
        {
            Size = new System.Drawing.Size(300, 380);
            _referenceControl = new ReferenceDropDownControl();
            _referenceControl.Dock = DockStyle.Fill;
            _referenceControl.Name = "referenceControl";
            _referenceTab = new C1DockingTabPage();
            _referenceTab.Name = "referenceTab";
            _referenceTab.Text = "Reference";
            _referenceTab.Controls.Add(_referenceControl);
            TabPages.Add(_referenceTab);
        }

        /// <summary>The page of the reference picker.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DockingTabPage ReferenceTab
        {
            get { return _referenceTab; }
        }

        /// <summary>The reference picker.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReferenceDropDownControl ReferenceControl
        {
            get { return _referenceControl; }
        }

        /// <summary>The first value page (made empty if the editor set none).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DockingTabPage ValueTab
        {
            get { return GetValuePage(0); }
        }

        /// <summary>Puts the control on the index-th value page, captioned so, filling it.</summary>
        public void SetCustomControl(Control control, int index, string caption)
        {
            C1DockingTabPage page = GetValuePage(index);
            page.Text = caption;
            page.Controls.Clear();
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
        }

        /// <summary>The index-th value page; missing value pages up to it are added before the reference page.</summary>
        private C1DockingTabPage GetValuePage(int index)
        {
            int valueCount = TabPages.Contains(_referenceTab) ? TabPages.Count - 1 : TabPages.Count;
            while (valueCount <= index)
            {
                var page = new C1DockingTabPage();
                page.Name = "valueTab" + valueCount;
                TabPages.Insert(valueCount, page);
                valueCount++;
            }
            return TabPages[index];
        }
    }
}
