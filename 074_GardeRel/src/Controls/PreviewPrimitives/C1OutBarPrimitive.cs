/*
 * Provides a preview control with no child controls of its own. Construction sets a 266 by 572
 * size and then localizes the control from the shared strings table. Theme changes are handled
 * entirely by the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Themes;
using C1.Win.Input;

namespace GardeRel.Controls.PreviewPrimitives
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), global::SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1OutBarPrimitive : PreviewPrimitiveUserControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Layout is set up before localization, so LocalizeControl works on the sized control.
        /// </summary>
        public C1OutBarPrimitive()
        {
            this.InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), this, typeof(C1OutBarPrimitive));
        }

        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);
        }
        #region Event Handler
        private void copContacts_Resize(object sender, System.EventArgs e)
        {
            Control ctlContainer = (Control)sender;
            Size szContainerSize = ctlContainer.ClientSize;
            Control ctlCenteredObject = ctlContainer.Controls[0];
            ctlCenteredObject.Location = new Point((szContainerSize.Width - ctlCenteredObject.Width) / 2,
                                                   (szContainerSize.Height - ctlCenteredObject.Height) / 2);
        }
        #endregion
        #region LifeCycle

        /// <summary>
        /// InitializeComponent creates the components container, so an explicit Dispose also
        /// releases everything registered in it before the base cleanup.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OutBarPrimitive));
            this.SuspendLayout();
            // 
            // C1OutBarPrimitive
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "C1OutBarPrimitive";
            this.Size = new System.Drawing.Size(266, 572);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
