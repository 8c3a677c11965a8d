using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input;
using C1.Win.Themes.Utils;

namespace GardeRel.Controls.ThemeTree.Editors
{
	/// <summary>
	/// Editor for Boolean value type.
	/// </summary>
    public class BoolEditor : ThemeTreeEditor
	{
        /// <summary>
		/// Stores the items of the drop down.
		/// </summary>
        private List<DropDownListBox.Item> _items;
        
        #region Constructor

		/// <summary>
		/// Typed input is limited to the characters of the localized True and False words, and the
		/// drop-down lists the same two words.
		/// </summary>
		public BoolEditor()
			: base()
		{
            ButtonsSettings.DropDownButton.Visible = true;

            // The allowed set is emptied first, so only characters from the two localized strings
            // remain.
            m_AllowedChars = String.Empty;
            AddAllowedChars(Strings.True);
            AddAllowedChars(Strings.False);

            // Each item carries its bool, listed True first and False second.
            _items = new List<DropDownListBox.Item>();
            _items.Add(new DropDownListBox.Item(Strings.True, true));
            _items.Add(new DropDownListBox.Item(Strings.False, false));
		}

		#endregion

        #region Overrides

        /// <summary>
		/// Create the actual drop down form.
		/// </summary>
		/// <returns></returns>
		protected override IDropDownForm CreateDropDownForm()
		{
            DropDownListBox ddl = new DropDownListBox();
			return new ListDropDownForm(this, _items, ddl);
		}

		/// <summary>
		/// Hook to convert the input text to Value.
		/// </summary>
		/// <param name="e">Contains information for TextToValue event.</param>
		/// <returns>TextToValue event should be handled.</returns>
		protected override bool TextToValue(ref TextToValueArgs e)
		{
			// Empty text becomes an empty value only when CanBeEmpty is set; otherwise returning
			// false leaves the text unhandled.
			if (String.IsNullOrEmpty(e.Text))
			{
                if (this.CanBeEmpty)
                {
                    e.EmptyValue = true;
                    return true;
                }
                else
                {
                    return false;
                }
			}

			// The comparison ignores case, so any casing of the localized word is accepted. Any
			// other text returns false.
			if (String.Compare(e.Text, Strings.True, true) == 0)
			{
				e.Value = true;
				return true;
			}
			else if (String.Compare(e.Text, Strings.False, true) == 0)
			{
				e.Value = false; 
				return true;
			}

			return false;
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
            // The cast assumes a non-null bool here.
            if ((bool)e.Value)
            {
                e.Text = Strings.True;
            }
            else
            {
                e.Text = Strings.False;
            }
		}
		
		/// <summary>
		/// DoMouseDoubleClick always returns true, so the base double-click handling never runs.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (!DoMouseDoubleClick())
				base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Override to handle the mouse double click event.
		/// </summary>
		/// <returns>True if the event has been handled; otherwise - false.</returns>
		public override bool DoMouseDoubleClick()
		{
			// A double-click on a null value gives true, true gives false, and false gives true.
			object val = Value;
			if (C1.Win.Themes.Utils.Utils.IsNull(val))
			{
				Value = true;
			}
			else
			{
				if ((bool)val)
                    Value = false;
				else
                    Value = true;
			}
			return true;
		}


		#endregion

		#region Options

        /// <summary>
        /// Gets the value of the editor.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool? Value
        {
            get
            {
                if (ThemeValueInfo == null || !ThemeValueInfo.HasValue) { return null; }
                return (bool)ThemeValueInfo.Value;
            }
            set
            {   
                // A non-null value stores its bool; null clears the value.
                if (value != null) {
                    SetValue((object)value.Value);
                    return;
                }
                else
                {
                    SetValue(null);
                }
            }
        }

		#endregion

	}
}
