/*
 * Shows a ControlUI as the drop-down editor for a property in a property grid. EditValue creates
 * that control, or reuses it when caching is on, through the Editor type. It then runs the
 * control's Start, show, read Value and End sequence, and returns the result.
 */
namespace C1.Win.TouchToolKit
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    internal class BaseUIDropEditor : UITypeEditor
    {
        private ControlUI _UIEditor;
        protected object _instance;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The edited object is kept so the drop-down control can reach it through Instance.
            this._instance = context.Instance;

            if (provider != null)
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    if (!this.ControlUICacheEnabled || this._UIEditor == null)
                    {
                        // create an instance of .NET Class UIEditor
                        this._UIEditor = (ControlUI)Activator.CreateInstance(this.Editor, new object[] { this });

                    }

                    ControlUI UIEditor = this._UIEditor;
                    if (UIEditor != null)
                    {
                        // DropDownControl returns only after the drop-down closes. Value must be
                        // read before End, because End clears it.
                        UIEditor.Start(editorService, context, value);
                        editorService.DropDownControl(UIEditor);
                        value = UIEditor.Value;
                        UIEditor.End();
                    }
                }
            }

            // Without a provider or an editor service, the original value comes back unchanged.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public virtual Type Editor
        {
            get
            {
                return typeof(object);
            }
        }

        public virtual bool ControlUICacheEnabled
        {
            get
            {
                return true;
            }
        }

        public virtual object Instance
        {
            get
            {
                return this._instance;
            }
        }
    }
}
