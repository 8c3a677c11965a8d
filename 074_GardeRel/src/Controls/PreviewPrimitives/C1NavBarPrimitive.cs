/*
 * Builds a fixed-size preview control for a navigation bar. Construction creates a topic-bar
 * primitive and six labels with preset text and layout, then localizes the control from the shared
 * strings table. Theme changes flow through ApplyTheme: the base class handles the control itself,
 * then the same theme goes to each label and to the topic-bar primitive.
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
    public class C1NavBarPrimitive : PreviewPrimitiveUserControl
    {
        private System.ComponentModel.IContainer components;
        private C1.Win.Input.C1Label c1Label1;
        private C1TopicBarPrimitive c1TopicBarPrimitiveNew1;
        private C1Label c1Label2;
        private C1Label c1Label3;
        private C1Label c1Label4;
        private C1Label c1Label5;
        private C1Label c1Label6;

        /// <summary>
        /// The fields are created in InitializeComponent before localization runs, so
        /// LocalizeControl sees the finished control.
        /// </summary>
        public C1NavBarPrimitive()
        {
            this.InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), this, typeof(C1NavBarPrimitive));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// The base call comes first, so the control's own theming is applied before its children.
        /// The topic bar receives ApplyTheme rather than ThemeChanged because it is itself a
        /// preview primitive.
        /// </summary>
        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);
            this.c1Label1.ThemeChanged(theme);
            this.c1Label2.ThemeChanged(theme);
            this.c1Label3.ThemeChanged(theme);
            this.c1Label4.ThemeChanged(theme);
            this.c1Label5.ThemeChanged(theme);
            this.c1Label6.ThemeChanged(theme);
            c1TopicBarPrimitiveNew1.ApplyTheme(theme);
        }
        #region Event Handler
        private void cnbpContacts_Resize(object sender, System.EventArgs e)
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
        /// InitializeComponent here never creates the components container, so that field stays
        /// null and only the base cleanup runs.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1NavBarPrimitive));
            this.c1TopicBarPrimitiveNew1 = new GardeRel.Controls.PreviewPrimitives.C1TopicBarPrimitive();
            this.c1Label1 = new C1.Win.Input.C1Label();
            this.c1Label2 = new C1Label();
            this.c1Label3 = new C1Label();
            this.c1Label4 = new C1Label();
            this.c1Label5 = new C1Label();
            this.c1Label6 = new C1Label();
            this.SuspendLayout();
            // 
            // c1TopicBarPrimitiveNew1
            // 
            this.c1TopicBarPrimitiveNew1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TopicBarPrimitiveNew1.Location = new System.Drawing.Point(0, 0);
            this.c1TopicBarPrimitiveNew1.Name = "c1TopicBarPrimitiveNew1";
            this.c1TopicBarPrimitiveNew1.Size = new System.Drawing.Size(264, 238);
            this.c1TopicBarPrimitiveNew1.TabIndex = 0;
            // 
            // c1Label1
            // 
            this.c1Label1.Location = new System.Drawing.Point(48, 138);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(135, 33);
            this.c1Label1.TabIndex = 0;
            this.c1Label1.Tag = null;
            this.c1Label1.Text = "Empty C1NavBar Panel\r\nin a C1NavBar Container";
            this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label2
            // 
            this.c1Label2.Location = new System.Drawing.Point(65, 103);
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.Size = new System.Drawing.Size(135, 33);
            this.c1Label2.TabIndex = 1;
            this.c1Label2.Tag = null;
            this.c1Label2.Text = "Empty C1NavBar Panel\r\nin a C1NavBar Container";
            this.c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label3
            // 
            this.c1Label3.Location = new System.Drawing.Point(65, 103);
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.Size = new System.Drawing.Size(135, 33);
            this.c1Label3.TabIndex = 1;
            this.c1Label3.Tag = null;
            this.c1Label3.Text = "Empty C1NavBar Panel\r\nin a C1NavBar Container";
            this.c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label4
            // 
            this.c1Label4.Location = new System.Drawing.Point(65, 103);
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.Size = new System.Drawing.Size(135, 33);
            this.c1Label4.TabIndex = 1;
            this.c1Label4.Tag = null;
            this.c1Label4.Text = "Empty C1NavBar Panel\r\nin a C1NavBar Container";
            this.c1Label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label5
            // 
            this.c1Label5.Location = new System.Drawing.Point(65, 103);
            this.c1Label5.Name = "c1Label5";
            this.c1Label5.Size = new System.Drawing.Size(135, 33);
            this.c1Label5.TabIndex = 1;
            this.c1Label5.Tag = null;
            this.c1Label5.Text = "Empty C1NavBar Panel\r\nin a C1NavBar Container";
            this.c1Label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // c1Label6
            // 
            this.c1Label6.Location = new System.Drawing.Point(65, 103);
            this.c1Label6.Name = "c1Label6";
            this.c1Label6.Size = new System.Drawing.Size(135, 33);
            this.c1Label6.TabIndex = 1;
            this.c1Label6.Tag = null;
            this.c1Label6.Text = "Empty C1NavBar Panel\r\nin a C1NavBar Container";
            this.c1Label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // C1NavBarPrimitive
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Name = "C1NavBarPrimitive";
            this.Size = new System.Drawing.Size(266, 400);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
