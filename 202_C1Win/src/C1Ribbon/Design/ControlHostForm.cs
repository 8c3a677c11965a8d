/*
 * Provides a modal dialog for choosing a type derived from RibbonControlHost by its full name. The
 * constructor fills the combo box with every loaded subclass that has a public parameterless
 * constructor. When the dialog is closed with OK, the FormClosing handler checks the name,
 * resolves it through the designer's ITypeResolutionService, stores the type and constructor, and,
 * unless only the type was requested, creates the component through the designer host. A failed
 * check shows a message and cancels the close, so the dialog stays open.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
    internal class ControlHostForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used to get the type resolution service and to create the chosen component. Only the
        /// two-argument constructor sets it.
        /// </summary>
        private IDesignerHost _designerHost;
        private RibbonControlHost _result;
        private Type _resultType;
        private ConstructorInfo _ci;
        /// <summary>
        /// When true, closing with OK stops after finding the constructor and Result stays null.
        /// </summary>
        private bool _getTypeOnly;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox classesComboBox;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        #region Initializing
        public ControlHostForm()
        {
            InitializeComponent();
            label1.Text = DesignStrings.MiscStrings.ClassNameOfControlHost;
            btnOK.Text = DesignStrings.MiscStrings.Ok;
            btnCancel.Text = DesignStrings.MiscStrings.Cancel;
            this.Text = DesignStrings.MiscStrings.AddingControlHost;
        }

        internal ControlHostForm(IDesignerHost designerHost, bool getTypeOnly) : this()
        {
            _designerHost = designerHost;
            _getTypeOnly = getTypeOnly;
            this.Font = SystemFonts.MessageBoxFont;
            ComboBox.ObjectCollection cbi = classesComboBox.Items;
            // Scans every assembly loaded in the current application domain.
            Assembly[] ass = Thread.GetDomain().GetAssemblies();
            for (int i = 0; i < ass.Length; i++)
            {
                // An assembly whose GetTypes throws is skipped, including any types it could have
                // listed.
                try
                {
                    Type[] tt = ass[i].GetTypes();
                    foreach(Type t in tt)
                    {
                        if(t.IsSubclassOf(typeof(RibbonControlHost)))
                        {
                            ConstructorInfo ci = t.GetConstructor(Type.EmptyTypes);
                            // ToString gives the namespace-qualified name, which passes the
                            // namespace check on OK. The Contains test keeps each name listed
                            // once.
                            string s = t.ToString();
                            if (ci != null && !cbi.Contains(s))
                            {
                                cbi.Add(s);
                            }
                        }
                    }
                }
                catch {}
            }
        }
        #endregion

        #region result properties
        /// <summary>
        /// Null unless OK was accepted with getTypeOnly false and CreateComponent succeeded.
        /// </summary>
        internal RibbonControlHost Result
        {
            get { return _result; }

        }

        internal Type ResultType
        {
            get { return _resultType; }

        }

        internal ConstructorInfo ConstructorInfo
        {
            get { return _ci;}
        }
        #endregion

        #region Event handlers
        private void ControlHostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only OK is validated. Cancel or closing the window skips every check.
            if (this.DialogResult == DialogResult.OK)
            {
                string className = classesComboBox.Text;

                if (className.Length == 0)
                {
                    Msg(e, DesignStrings.MiscStrings.ClassNameCantBeEmpty);
                    return;
                }

                // A name without a dot, such as "MyHost", is rejected before any lookup.
                if (className.IndexOf('.') < 0)
                {
                    Msg(e, DesignStrings.MiscStrings.ClassNameMustIncludeNamespace);
                    return;
                }

                ITypeResolutionService trs = (ITypeResolutionService)_designerHost.GetService(typeof(ITypeResolutionService));
                if (trs == null)
                {
                    Msg(e, DesignStrings.MiscStrings.TypeResolutionNotAvailable);
                    return;
                }

                // A case-sensitive lookup is tried first, then a case-insensitive one.
                _resultType = trs.GetType(className, false, false);
                if (_resultType == null)
                {
                    _resultType = trs.GetType(className, false, true);
                }
                if (_resultType == null)
                {
                    Msg(e, string.Format(DesignStrings.MiscStrings.TypeNotFound, className));
                    return;
                }

                if (!_resultType.IsSubclassOf(typeof(RibbonControlHost)))
                {
                    Msg(e, DesignStrings.MiscStrings.TypeDoesntDeriveFromControlHost);
                    return;
                }

                // The public parameterless constructor is stored for callers even when no
                // component is created.
                _ci = _resultType.GetConstructor(Type.EmptyTypes);
                if (_ci == null)
                {
                    Msg(e, DesignStrings.MiscStrings.NoCtorWithoutParameters);
                    return;
                }

                if (!_getTypeOnly)
                {
                    try
                    {
                        // A failure during creation is swallowed. The dialog still closes with OK
                        // and Result stays null.
                        _result = (RibbonControlHost)_designerHost.CreateComponent(_resultType);
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Setting Cancel keeps the dialog open so the user can correct the name.
        /// </summary>
        private void Msg(FormClosingEventArgs e, string text)
        {
            System.Windows.Forms.MessageBox.Show(text, DesignStrings.MiscStrings.AddingControlHost, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            e.Cancel = true;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.classesComboBox = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(254, 13);
            this.label1.TabIndex = 0;
            // 
            // classesComboBox
            // 
            this.classesComboBox.FormattingEnabled = true;
            this.classesComboBox.Location = new System.Drawing.Point(12, 38);
            this.classesComboBox.Name = "classesComboBox";
            this.classesComboBox.Size = new System.Drawing.Size(333, 21);
            this.classesComboBox.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(189, 76);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(270, 76);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ControlHostForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(357, 111);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.classesComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlHostForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ControlHostForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
