// The designer's main window in its shortest form. The full one (src/MainForm.cs) holds the theme
// tree, previews and start page, which wait for classes in no part (see GardeRel.csproj); this one
// keeps its file commands, caption, status text and command-line open.
using System;
using System.Windows.Forms;

using GardeRel.Classes;
using GardeRel.Forms;
using GardeRel.Utils;

namespace GardeRel
{
    public class MainForm : BaseForm
    {
        /// <summary>
        /// Singleton MainForm instance.
        /// </summary>
        public static MainForm Instance;

        private ToolStripStatusLabel rlblStatusText = new ToolStripStatusLabel();

        public MainForm()
        {
            ShowInTaskbar = true;
            Width = 800;
            Height = 600;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Open", null, (s, e) => ThemeHandler.OpenTheme(this));
            file.DropDownItems.Add("Save", null, (s, e) => ThemeHandler.SaveTheme(this));
            file.DropDownItems.Add("Save As", null, (s, e) => ThemeHandler.SaveThemeAs(this));
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            menu.Items.Add(file);
            StatusStrip sbMain = new StatusStrip();
            sbMain.Items.Add(rlblStatusText);
            Controls.Add(sbMain);
            Controls.Add(menu);
            MainMenuStrip = menu;

            Logger = new ThemeLogger();
            ThemeHandler.AfterThemeAction += OnAfterThemeAction;
            UpdateCaption();
            rlblStatusText.Text = Strings.Ready;
            Shown += MainForm_Shown;
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // A file given on the command line is opened with error dialogs enabled.
            if (DesignerData.ProgramParams != null &&
                !string.IsNullOrEmpty(DesignerData.ProgramParams.FileToOpen))
            {
                ThemeHandler.OpenTheme(this, DesignerData.ProgramParams.FileToOpen, true);
            }
        }

        public ThemeHandler ThemeHandler
        {
            get { return DesignerData.ThemeHandler; }
        }

        private ThemeLogger Logger { get; set; }

        public string StatusText
        {
            get { return IsDisposed ? string.Empty : rlblStatusText.Text; }
            set
            {
                if (!IsDisposed)
                    rlblStatusText.Text = value;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            e.Cancel = !ThemeHandler.CheckModified(this);
            if (!e.Cancel)
                Logger.SaveData();
        }

        protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        {
            UpdateCaption();
            Logger.OnAfterThemeAction(sender, e);
        }

        void UpdateCaption()
        {
            if (ThemeHandler == null || ThemeHandler.Theme == null)
                this.Text = Strings.ApplicationCaption;
            else
            {
                string s = string.IsNullOrEmpty(ThemeHandler.Theme.Name) ? Strings.UnnamedTheme : ThemeHandler.Theme.Name;

                if (!string.IsNullOrEmpty(ThemeHandler.FileName))
                    s = s + " (" + ThemeHandler.FileName + ")";
                if (ThemeHandler.Modified)
                    s += " *";

                this.Text = s;
            }
        }
    }
}
