/*
 * Edits a boolean parameter with Yes and No radio buttons. For a nullable parameter the header
 * becomes a checkbox whose unchecked state means null and disables both radios. Loading sets the
 * radios under _innerChange so their Checked events don't re-validate, while a user click clears
 * the error and runs the base change flow.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.Viewer
{
    internal class BooleanParamSection : BaseParamSection
    {
        #region Fields
        private C1CheckBox _chkBox;
        private RadioButton _rbYes;
        private RadioButton _rbNo;
        /// <summary>
        /// Raised while InternalCopyValueToSection sets the radios, so Radio_Checked ignores those
        /// programmatic checks.
        /// </summary>
        private bool _innerChange;
        #endregion

        #region Protected
        /// <summary>
        /// Focuses the null checkbox when it is unchecked; otherwise focuses the checked radio,
        /// choosing No whenever Yes isn't checked.
        /// </summary>
        internal override void Focus()
        {
            if(this._p.Nullable)
            {
                if (!this._chkBox.IsChecked.Value)
                {
                    this._chkBox.Focus();
                    return;
                }
            }

            if(this._rbYes.IsChecked.Value)
            {
                this._rbYes.Focus();
            }
            else
            {
                this._rbNo.Focus();
            }
        }

        internal override UIElement CreateHeader()
        {
            //For nullable create checkbox to control their logic
            if (!this._p.Nullable)
            {
                return base.CreateHeader();
            }

            C1CheckBox chk = new C1CheckBox()
            {
                Style = (System.Windows.Style)this._pView.Resources["rpNullablePromptText"],
                Content = this._p.Prompt ?? this._p.Name
            };

            // These handlers refer to the radios, which CreateInputElement creates after this
            // header; they fire only later, once both radios exist.
            chk.Unchecked += delegate (object sender, System.Windows.RoutedEventArgs e)
            {
                this._rbYes.IsEnabled = false;
                this._rbNo.IsEnabled = false;
            };

            chk.Checked += delegate (object sender, System.Windows.RoutedEventArgs e)
            {
                this._rbYes.IsEnabled = true;
                this._rbNo.IsEnabled = true;
            };

            this._chkBox = chk;
            return this._chkBox;
        }

        internal override System.Windows.FrameworkElement CreateInputElement()
        {
            //Create container
            StackPanel container = new  StackPanel();
            container.Orientation = Orientation.Horizontal;

            //Add "Yes" option
            this._rbYes = new C1RadioButton();
            this._rbYes.Style = (System.Windows.Style)this._pView.Resources["rpBoolYesRadio"];
            this._rbYes.Checked += this.Radio_Checked;
            container.Children.Add(this._rbYes);

            //Add "No" option
            this._rbNo = new C1RadioButton();
            this._rbNo.Style = (System.Windows.Style)this._pView.Resources["rpBoolNoRadio"];
            this._rbNo.Checked += this.Radio_Checked;
            container.Children.Add(this._rbNo);

            return container;
        }

        private void Radio_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this._innerChange)
            {
                this.HideErrText();
                this.OnValueChanged();
            }
        }

        internal override void InternalCopyValueToSection()
        {
            bool isNull = false;

            // Any value that isn't a bool, null included, counts as null; for a non-nullable
            // parameter the radios then keep whatever state they had.
            if (this._p.Value is bool)
            {
                this._innerChange = true;

                if ((bool)this._p.Value)
                {
                    this._rbYes.IsChecked = true;
                    this._rbNo.IsChecked = false;
                }
                else
                {
                    this._rbNo.IsChecked = true;
                    this._rbYes.IsChecked = false;
                }

                this._innerChange = false;
            }
            else
            {
                isNull = true;
            }

            if (this._p.Nullable)
            {
                this._chkBox.IsChecked = !isNull;

                this._rbYes.IsEnabled = !isNull;
                this._rbNo.IsEnabled = !isNull;
            }
        }

        /// <summary>
        /// A non-nullable parameter is never null.
        /// </summary>
        internal override bool IsNull { get { return this._p.Nullable ? !this._chkBox.IsChecked.Value : false; } }

        /// <summary>
        /// Any radio state is acceptable, so no error is ever reported.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            return true;
        }

        internal override void CopyValueToParameter()
        {
            if(this.IsNull)
            {
                this._p.Value = null;
                return;
            }

            // With neither radio checked this writes false.
            this._p.Value = this._rbYes.IsChecked.Value ? true : false;
        }
        #endregion
    }
}
