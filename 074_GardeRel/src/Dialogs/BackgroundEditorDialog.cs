/*
 * Shows a BackgroundEditor control that fills a modal form so a BackgroundProp can be edited.
 * DoEdit reuses a single static instance, and Edit initializes the editor for each call. The
 * editor's ClickOk and ClickCancel events set DialogResult, which closes the form. Edit returns
 * true only on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Themes;

using C1.Win.Input;
using C1.Win.Localization;
using GardeRel.Classes;
using SmartAssembly.Attributes;
using GardeRel.Utils;
namespace GardeRel.Dialogs 
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BackgroundEditorDialog : Forms.BaseForm
    {
        /// <summary>
        /// Created when the class is first used and shared by every DoEdit call, so state comes
        /// only from the Init call in Edit.
        /// </summary>
        static BackgroundEditorDialog s_Instance = new BackgroundEditorDialog();

        private IContainer components = null;
        private Controls.BackgroundEditor.BackgroundEditor beMain;

        public BackgroundEditorDialog()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, GetType());
            // Escape and Enter are mapped to the editor's own Cancel and OK buttons.
            CancelButton = beMain.btnCancel;
            AcceptButton = beMain.btnOk;
        }

        public bool Edit(IWin32Window owner, ThemeHandler themeHandler, BackgroundProp backgroundProp)
        {
            beMain.Init(themeHandler, backgroundProp);
            // Blocks until an editor event or the Escape or Enter keys set DialogResult.
            return DialogResult.OK == ShowDialog(owner);
        }
        public static bool DoEdit(IWin32Window owner, ThemeHandler themeHandler, BackgroundProp backgroundProp)
        {
            return s_Instance.Edit(owner, themeHandler, backgroundProp);
        }

        private void beMain_ClickOk(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void beMain_ClickCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.beMain = new Controls.BackgroundEditor.BackgroundEditor();
            this.SuspendLayout();
            // 
            // beMain
            // 
            this.beMain.BackColor = Color.AliceBlue;
            this.beMain.Dock = DockStyle.Fill;
            this.beMain.Location = new Point(0, 0);
            this.beMain.Name = "beMain";
            this.beMain.Size = new Size(347, 523);
            this.beMain.TabIndex = 0;
            this.beMain.VisualStyle = VisualStyle.Office2007Blue;
            this.beMain.ClickOk += new EventHandler(this.beMain_ClickOk);
            this.beMain.ClickCancel += new EventHandler(this.beMain_ClickCancel);
            // 
            // BackgroundEditorDialog
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(347, 523);
            this.Controls.Add(this.beMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundEditorDialog";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Background";
            this.ResumeLayout(false);
        }
    }
}
