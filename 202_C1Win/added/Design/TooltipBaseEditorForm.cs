// The super tooltip's editor dialog base (the ribbon's ToolTipEditorForm derives from it), in no part,
// written from its caller: a modal form editing a tip's text (its HTML), with a button that inserts an
// image of the tip's image collection; the derived form supplies the owner tip, its images and a new
// image, and keeps the tip settings, which are put back when the dialog is cancelled.
namespace C1.Win.SuperTooltip.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal abstract class TooltipBaseEditorForm : Form
    {
        private TextBox _text;
        private Button _insertImage;
        private Button _ok;
        private Button _cancel;

        public abstract C1SuperTooltipBase OwnerTip { get; }

        public abstract ITypeDescriptorContext Context { get; }

        public abstract ImageCollection Images { get; }

        /// <summary>A new image for the tip; null when none was given.</summary>
        public abstract ImageEntry GetNewImage();

        /// <summary>Keeps the tip settings as they are when the dialog opens.</summary>
        protected abstract void SaveTooltipSettings();

        /// <summary>Puts back the settings SaveTooltipSettings kept.</summary>
        protected abstract void LoadTooltipSettings();

        /// <summary>The edited tip text (null clears the dialog).</summary>
        public object EditValue
        {
            get { return _text.Text; }
            set { _text.Text = value == null ? string.Empty : value.ToString(); }
        }

        /// <summary>Builds the dialog's controls; the derived form calls it from its constructor.</summary>
        protected void InitializeTooltipForm()
        {
            Text = "ToolTip Editor";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(420, 260);

            _text = new TextBox();
            _text.Multiline = true;
            _text.AcceptsReturn = true;
            _text.ScrollBars = ScrollBars.Both;
            _text.WordWrap = false;
            _text.Location = new Point(8, 8);
            _text.Size = new Size(404, 208);
            _text.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;

            _insertImage = new Button();
            _insertImage.Text = "Insert Image...";
            _insertImage.AutoSize = true;
            _insertImage.Location = new Point(8, 226);
            _insertImage.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            _insertImage.Click += new EventHandler(InsertImageClick);

            _ok = new Button();
            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            _ok.Location = new Point(256, 226);
            _ok.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.Location = new Point(337, 226);
            _cancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

            Controls.Add(_text);
            Controls.Add(_insertImage);
            Controls.Add(_ok);
            Controls.Add(_cancel);
            AcceptButton = _ok;
            CancelButton = _cancel;
        }

        /// <summary>Inserts the image reference of a new image at the caret.</summary>
        internal void InsertImage(ImageEntry entry)
        {
            if (entry != null)
            {
                _text.SelectedText = string.Format("<img src='res://{0}'>", entry.Key);
            }
        }

        private void InsertImageClick(object sender, EventArgs e)
        {
            InsertImage(GetNewImage());
        }

        protected override void OnLoad(EventArgs e)
        {
            SaveTooltipSettings();
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Images added while editing are dropped again when the edit is cancelled.
            if (DialogResult != DialogResult.OK)
            {
                LoadTooltipSettings();
            }
            base.OnFormClosed(e);
        }
    }
}

namespace C1.Win.Design
{
    using System;
    using System.ComponentModel.Design;
    using System.Reflection;

    internal static class DesignUtil
    {
        /// <summary>
        /// Whether Visual Studio is debugging (not designing): the debugger mode of the designed file's
        /// project, reached through EnvDTE by reflection; false where the host has no EnvDTE.
        /// </summary>
        internal static bool InDebugMode(IDesignerHost dh)
        {
            ITypeResolutionService tr = dh.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
            Assembly asm = tr == null ? null : tr.GetAssembly(new AssemblyName("EnvDTE"), false);
            if (asm == null)
            {
                return false;
            }
            Type projectItem = asm.GetType("EnvDTE.ProjectItem", false);
            Type project = asm.GetType("EnvDTE.Project", false);
            Type dte = asm.GetType("EnvDTE._DTE", false) ?? asm.GetType("EnvDTE.DTE", false);
            Type debugger = asm.GetType("EnvDTE.Debugger", false);
            Type mode = asm.GetType("EnvDTE.dbgDebugMode", false);
            object item = projectItem == null ? null : dh.GetService(projectItem);
            if (item == null || project == null || dte == null || debugger == null || mode == null)
            {
                return false;
            }
            object o = projectItem.GetProperty("ContainingProject").GetValue(item, null);
            o = project.GetProperty("DTE").GetValue(o, null);
            o = dte.GetProperty("Debugger").GetValue(o, null);
            o = debugger.GetProperty("CurrentMode").GetValue(o, null);
            return Enum.GetName(mode, o) != "dbgDesignMode";
        }
    }
}
