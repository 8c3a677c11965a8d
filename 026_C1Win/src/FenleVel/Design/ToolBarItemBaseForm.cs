/*
 * Drop-down designer form that edits one print preview toolbar item, _itemInfo.Item, by reading
 * and writing its properties through TypeDescriptor. Editors call _setPropertyValue, which writes
 * only when the value really changes. On the first change, _setDirty opens a change section on the
 * whole preview control. The write itself runs inside a per-property change section, and then the
 * controls are refreshed. That outer section stays in _ccs until the form closes, when _commit
 * disposes it, so every edit made in one drop-down session is grouped together. Derived forms set
 * _itemInfo and override ResetToDefault, RefreshControlsValues and RefreshControlsState.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1PrintPreview;
using System.Reflection;
using C1.Util.Design;

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
  internal partial class ToolBarItemBaseForm : DropDownFormBase
    {
        /// <summary>
        /// Assigned by derived constructors. While it or its Item is null, the property helpers
        /// below do nothing and report that a property should be serialized.
        /// </summary>
        protected C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _itemInfo;
        /// <summary>
        /// Outer change section for the control. It is created by the first successful _setDirty
        /// and disposed by _commit when the form closes.
        /// </summary>
        private ChangeComponentSection _ccs;

        public ToolBarItemBaseForm()
        {
			InitializeComponent();
		}

        public new C1PrintPreviewControl Control
        {
            get
            {
                return (C1PrintPreviewControl)base.Control;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Controls are filled inside a BeginUpdate/EndUpdate pair. _setPropertyValue and
            // _setDirty both skip their work while UpdateLocked is set.
            BeginUpdate();
            base.OnLoad(e);

            RefreshControlsValues();

            m_lblResetToDefault.LinkClicked += new LinkLabelLinkClickedEventHandler(m_lblResetToDefault_LinkClicked);
            EndUpdate();
        }

        protected virtual void ResetToDefault()
        {
            ((ToolStripItemGlyph)Glyph).Reset();
        }

        /// <summary>
        /// Returns true unless the descriptor says the value is at its default. An unknown name
        /// gives a null descriptor, and the resulting exception is swallowed, so that case also
        /// yields true.
        /// </summary>
        protected bool _shouldSerializeProperty(string propName)
        {
            if (_itemInfo == null || _itemInfo.Item == null)
                return true;

            try
            {
                return TypeDescriptor.GetProperties(_itemInfo.Item)[propName].ShouldSerializeValue(_itemInfo.Item);
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Unknown names and failures from ResetValue are ignored silently.
        /// </summary>
        protected void _resetProperty(string propName)
        {
            if (_itemInfo == null || _itemInfo.Item == null)
                return;

            try
            {
                TypeDescriptor.GetProperties(_itemInfo.Item)[propName].ResetValue(_itemInfo.Item);
            }
            catch
            {
            }
        }

        protected void _setPropertyValue(string name, object value)
        {
            if (_itemInfo == null || _itemInfo.Item == null)
                return;

            if (UpdateLocked) return;

            PropertyDescriptor descr = null;
            object oldValue = null;
            try
            {
                descr = TypeDescriptor.GetProperties(_itemInfo.Item)[name];
                oldValue = descr.GetValue(_itemInfo.Item);
            }
            catch
            {				
            }
            if(descr != null)
            {
                bool valueChanged;

                // For strings, null and empty count as equal. For example, old "" with new null is
                // unchanged, while old "Print" with new "" is changed.
                if(descr.PropertyType == typeof(string))
                    valueChanged = string.IsNullOrEmpty(value as string) ? !string.IsNullOrEmpty(oldValue as string) : !value.Equals(oldValue);
                else if(value == null)
                    valueChanged = oldValue != null;
                else
                    valueChanged = !value.Equals(oldValue);


                // The outer section must exist before writing; if _setDirty fails, nothing is
                // written.
                if(valueChanged && _setDirty())
                {
                    try
                    {
                        using(Designer.CreateChangePropertySection(_itemInfo.Item, name, null))
                        {							
                            descr.SetValue(_itemInfo.Item, value);
                        }
                        // Values are re-read and link states recomputed so the editors show what
                        // was actually stored.
                        BeginUpdate();
                        RefreshControlsValues();
                        RefreshControlsState();
                        EndUpdate();
                    }
                    catch(Exception ex)
                    {
						// Write errors are shown to the user instead of being propagated.
						MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        private void _commit()
        {			
            if (_ccs != null)
            {
                _ccs.Dispose();
                _ccs = null;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _commit();
        }

        protected override void RefreshControlsState()
        {
            base.RefreshControlsState();
        }
        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();
        }

        /// <summary>
        /// Returns false only when creating the section throws. It returns true when a section
        /// already exists, and also while updates are locked, without creating one.
        /// </summary>
        protected bool _setDirty()
        {
            if (UpdateLocked == false && _ccs == null)
            {
                try
                {
                    // The section is named after the item's PreviewAction.
                    _ccs = Designer.CreateChangeComponentSection(Control, string.Format(DesignStrings.PrintPreviewControl.ChangeToolbarTransactionFmt, _itemInfo.PreviewAction.ToString()));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }

            return true;
        }

        protected void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The reset runs only once the control-level change section is open.
            if (_setDirty() == false) return;
            ResetToDefault();
            FullRefresh();
        }

        /// <summary>
        /// The clicked entry's Tag holds the new value. If the owner button was showing the old
        /// string value, its text switches to the new value's text. Any exception, such as a
        /// missing property, is swallowed.
        /// </summary>
        protected void EnumValue_DropDownItemClicked(ToolStripItem clickedItem, string name)
        {
            try
            {
                object oldValue = TypeDescriptor.GetProperties(_itemInfo.Item)[name].GetValue(_itemInfo.Item);

                _setPropertyValue(name, clickedItem.Tag);

                //if the old value is the value displayed into the button and the new value is in datasource... set the Text property to the desired value. 
                if (clickedItem.OwnerItem.Text == oldValue as string)
                    clickedItem.OwnerItem.Text = clickedItem.Tag.ToString();
            }
            catch { }
        }

        /// <summary>
        /// Both overloads pass the edited item to the inherited overload, so _itemInfo must already
        /// be set.
        /// </summary>
        protected void EnumValue_ComboInit(ToolStripComboBox combo, Type enumType, string name)
        {
            EnumValue_ComboInit(_itemInfo.Item, combo, enumType, name);
        }


        protected void EnumValue_ComboInit(ComboBox combo, Type enumType, string name)
        {
            EnumValue_ComboInit(_itemInfo.Item, combo, enumType, name);
        }
    }
}
