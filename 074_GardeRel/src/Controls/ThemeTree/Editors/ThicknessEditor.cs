/*
 * Edits a theme thickness value as a nullable Padding, both as typed text and through a drop-down
 * form. Text is parsed with TryPaddingFromString and written back with PaddingToString. Empty text
 * becomes an empty value only when CanBeEmpty allows it. The drop-down form is created on demand,
 * and UpdateDDForm pushes the linked ThicknessProp into it both when it is created and on every
 * link change, so neither order misses the update. On close, the form's Padding is copied into
 * Value.
 */
using System;
using C1.Win.InputPanel;
using C1.Win.Themes;
using GardeRel.Classes;
using C1.Win.Themes.Custom;
using C1.Win.Input;
using C1.Framework;
using System.ComponentModel;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public class ThicknessEditor : ThemeTreeEditor
    {
        private ThicknessDropDownForm _dropDownForm;

        public ThicknessEditor()
        {
            ButtonsSettings.DropDownButton.Visible = true;
            m_AllowedChars = "-0123456789";
        }

        protected override bool TextToValue(ref TextToValueArgs e)
        {
            // Empty text succeeds only as an empty value when CanBeEmpty is set; otherwise the
            // conversion fails.
            if (string.IsNullOrEmpty(e.Text))
            {
                if (CanBeEmpty)
                {
                    e.EmptyValue = true;
                    return true;
                }
                else
                {
                    return false;
                }

            }
            Padding padding = new Padding();
            // Text that does not parse rejects the input and leaves e.Value unassigned.
            if (!C1.Win.Themes.Utils.Utils.TryPaddingFromString(e.Text, out padding))
            {
                return false;
            }
            e.Value = padding;
            return true;
        }

        protected override void ValueToText(ref ValueToTextArgs e)
        {
            e.Text = C1.Win.Themes.Utils.Utils.PaddingToString((Padding)e.Value);
        }

        protected override void OnLinkChanged()
        {
            base.OnLinkChanged();
            // UpdateDDForm does nothing until the drop-down form exists, so calling it here is
            // harmless before the first drop-down.
            UpdateDDForm();
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            // A value of type Ref with a non-null Ref is not overwritten by the form's numbers.
            if (ThemeValueInfo.ValueType != ThemeValueType.Ref || ThemeValueInfo.Ref == null)
            {
                Padding newVal = _dropDownForm.Value;
                Padding? oldVal = Value;

                // Assign only when empty or changed: old (1,1,1,1) and new (1,1,1,1) set nothing.
                if(!oldVal.HasValue || newVal != oldVal.Value)
                {
                    Value = _dropDownForm.Value;
                }
            }
            base.OnDropDownClosed(e);
        }

        protected override IDropDownForm CreateDropDownForm()
        {
            _dropDownForm = new ThicknessDropDownForm(this);
            // The link may have been set before the form existed, so the limits are applied here
            // as well.
            UpdateDDForm();
            return _dropDownForm;
        }

        private void UpdateDDForm()
        {
            // Properties that are not a ThicknessProp leave the form's editors as they are.
            if (Link != null && _dropDownForm != null)
            {
                ThicknessProp tp = Link.ThemeProp as ThicknessProp;
                if (tp != null)
                {                    
                    _dropDownForm.UpdateEditors(tp);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Padding? Value
        {
            get
            {
                // Null means no value; the setter maps null back to SetEmpty.
                if(ThemeValueInfo == null || !ThemeValueInfo.HasValue)
                {
                    return null;
                }
                else
                {
                    return (Padding)ThemeValueInfo.Value;
                }
            }

            set
            {
                if(value.HasValue)
                {
                    SetValue(value.Value);
                } else
                {
                    SetEmpty();
                }
            }
        }
    }
}
