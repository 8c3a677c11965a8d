using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input;
using GardeRel.Utils;
using SmartAssembly.Attributes;
using C1.Win.Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	/// <summary>
	/// Editor for ThemeBlend value type.
	/// </summary>
	public class BlendEditor : ThemeTreeEditor
	{
        #region Constructor

        /// <summary>
        /// Only the drop-down button is shown; there is no modal editor for blends.
        /// </summary>
        public BlendEditor() 
		  : base()
		{
            this.ButtonsSettings.DropDownButton.Visible = true;
		}

		#endregion

		#region Overrides

        /// <summary>
		/// Create the actual drop down form.
		/// </summary>
		/// <returns></returns>
        protected override IDropDownForm CreateDropDownForm()
		{
			return new BlendDropDownForm(this);
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = Utils.Utils.GetThemeBlendCaption((ThemeBlend)e.Value);
		}

        /// <summary>
        /// The value is cleared before base handling runs, so anything the base raises already sees
        /// null.
        /// </summary>
        protected override void OnCustomButtonClick(EventArgs e)
        {
            SetValue(null);
            base.OnCustomButtonClick(e);
        }

		#endregion

		#region Options

		/// <summary>
		/// Returns whether the control suppresses input text for its text editor.
		/// </summary>
		public override bool SuppressTextInput
		{
			get
			{
				// Don't allow user input text values, only drop down.
				return true;
			}
		}

		/// <summary>
		/// Gets the value of the editor.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ThemeBlend Value
		{
			get
			{
				// Null when there is no value info or no value. The cast throws if the stored
				// value is not a ThemeBlend, which the drop-down form catches.
				if (ThemeValueInfo == null || !ThemeValueInfo.HasValue) { return null; }
				return (ThemeBlend)ThemeValueInfo.Value;
			}
		}

		#endregion

	}
}
