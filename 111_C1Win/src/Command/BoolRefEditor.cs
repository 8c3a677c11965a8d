/*
 * A drop-down property-grid editor for a CalviNixMenu's boolean tooltip setting. It lists the
 * CalviNixMenu.ShowTooltipValues strings and preselects one based on whether the parent's setting
 * is in use and on the current value. Once the list closes, it resets the menu's setting, sets it
 * to true or false, or leaves it unchanged.
 */
#region Created by SmartAssembly 6.3.0.101

using global::System;
using global::System.Collections.Generic;
using global::System.Windows.Forms;
using global::System.Windows.Forms.Design;
using global::System.Drawing.Design;
using global::System.ComponentModel;
using global::System.ComponentModel.Design;
using global::System.Resources;
using SmartAssembly.Attributes;

#endregion

namespace C1.Win.Command
{
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class BoolRefEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// With no service provider, no editor service, or an instance that is not a
			// CalviNixMenu, the value comes back untouched and no drop-down appears.
			if (provider == null || context == null)
			{ 
				return value;
			}

			IWindowsFormsEditorService editorService =
				provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (editorService == null)
			{ 
				return value;
			}
            
			CalviNixMenu cCalviNixMenu = context.Instance as CalviNixMenu;
			if (cCalviNixMenu == null)
			{ 
				return value;
			}

			// The value must be a boxed bool; a null or any other type makes this cast throw.
			bool bValue = (bool)value;

            using (ListBox myList = new ListBox())
            {
                myList.Items.AddRange(CalviNixMenu.ShowTooltipValues);
                // Index 0 means the parent's setting is used, 1 means false and 2 means true. For
                // example, a value of true with no parent setting in use gives index 2.
                int initialIndex = myList.SelectedIndex = cCalviNixMenu.IsParentShowToolTipsUsed()
                    ? 0
                    : (bValue !=true) ? 1 : 2;
                myList.BorderStyle = BorderStyle.None;
                // Clicking an item closes the drop-down, which lets DropDownControl return.
                myList.Click += delegate { editorService.CloseDropDown(); };
                myList.Enter += delegate
                {
                    myList.Height = myList.PreferredHeight;
                };
                editorService.DropDownControl(myList);
                // An unchanged selection skips OnComponentChanged, so the designer sees no edit.
                if (myList.SelectedIndex == initialIndex)
                    return value;
                if (myList.SelectedIndex == 0)
                {
                    cCalviNixMenu.ResetShowToolTips();
                }
                else
                {
                    cCalviNixMenu.ShowToolTips = myList.SelectedIndex == 2;
                }

                context.OnComponentChanged();
                // The result is read back from the menu rather than taken from the index, because
                // choosing index 0 resets the setting instead of assigning it.
                return cCalviNixMenu.ShowToolTips;
            }
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return false;
            }
        }
	}
}
