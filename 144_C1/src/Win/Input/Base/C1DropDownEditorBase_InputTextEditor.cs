using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.Input.Base.Editors;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Formating;
using C1.Win.Input.Utils;
using C1.Win.Input.Validation;

namespace C1.Win.Input.Base
{
	/// <summary>
	///	Represents the abstract class for input controls.
	/// </summary>
	public abstract partial class C1DropDownEditorBase
	{
		/// <summary>
		/// Initialize control with design time <see cref="ISupportInitialize.BeginInit"/> call.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="attrs">The attributes.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Initialize(object value, IDictionary attrs)
		{
			// The text box is parented to this control only if it has no parent yet, so an
			// existing parent is left in place.
			if (TextBox.Parent == null)
				TextBox.Parent = this;

			// Explicit horizontal and vertical alignments are applied first. A ContentAlignment
			// entry, applied below, overwrites both.
			if (attrs.Contains("HorizontalAlignment"))
				TextAlign = (HorizontalAlignment)attrs["HorizontalAlignment"];

			if (attrs.Contains("VerticalAlignment"))
				VerticalAlign = (VerticalAlignment)attrs["VerticalAlignment"];

			if (attrs.Contains("ContentAlignment"))
			{
				// ContentAlignment is split into a horizontal and a vertical part. For example,
				// MiddleRight gives Right alignment horizontally and Middle vertically.
				var cont = Utils.Util.ConvertFromContentAlignment((System.Drawing.ContentAlignment)attrs["ContentAlignment"]);
				TextAlign = cont.Item1;
				VerticalAlign = cont.Item2;
			}

			if (attrs.Contains("Margins"))
			{
				// The Margins entry may be either a printing Margins object or a Padding. Each
				// form is checked separately and only the one that matches is applied.
				System.Drawing.Printing.Margins mInt = attrs["Margins"] as System.Drawing.Printing.Margins;
				if (mInt != null)
				{
					SetMargin(new Padding(mInt.Left, mInt.Top, mInt.Right, mInt.Bottom));
				}

				object m = attrs["Margins"];

				// A boxed Padding is a value type, so it is matched with 'is' rather than 'as'.
				if (m is Padding)
				{
					Padding mPad = (Padding)m;
					SetMargin(mPad);
				}
			}
			// The inner editor is initialized last, after alignment and margins are set on this
			// control, using the same value and attributes.
			InternalTextBox.Initialize(value, attrs);
		}

		/// <summary>
		/// Sets the bounds.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBounds(Rectangle bounds)
		{
			Bounds = bounds;
		}

		/// <summary>
		/// Determines whether current control passes validation (both pre and post).
		/// </summary>
		/// <returns>True if value is valid, False otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsValueValid()
		{
			// Post-validation runs only if re-parsing the current text succeeds. A parse failure
			// returns false without evaluating PostValidation.
			return UpdateValueWithCurrentText() && PostValidation.Validate(Value, ErrorInfo);
		}

		/// <summary>
		/// Gets the current Value.
		/// </summary>
		/// <returns>Current Value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetValue()
		{
			return Value;
		}

		/// <summary>
		/// Sets the Value.
		/// </summary>
		/// <param name="value">The value to be set.</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object SetValue(object value)
		{
			// The assignment expression yields the argument passed in, not a value read back from
			// Value after any conversion.
			return Value = value;
		}

		/// <summary>
		/// Determines if current key data need to be lost focus or not.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		/// <returns>true if current key data need to be lost focus and propagate "Return" key to parent control; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HandleFinishEdit(KeyEventArgs e)
		{
			return InternalTextBox.HandleFinishEdit(e);
		}

		/// <summary>
		/// Sets the format string.
		/// </summary>
		/// <param name="format">The format string.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFormat(string format)
		{
			// FormatType is switched to CustomFormat first so the custom string takes effect. Only
			// EditFormat receives the string.
			FormatType = FormatType.CustomFormat;
			EditFormat.CustomFormat = format;
		}

		/// <summary>
		/// Retrieves the editing style of the Edit method.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Drawing.Design.UITypeEditorEditStyle GetEditStyle()
		{
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.TabIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnTabIndexChanged(EventArgs e)
		{
			base.OnTabIndexChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// The base handles the visibility change first, then the editor is told to refresh its
			// own visible state. The check covers the period before the editor exists.
			base.OnVisibleChanged(e);
			if (InternalTextBox != null)
				InternalTextBox.VisibleStateUpdated();
		}

		/// <summary>
		/// Determines whether message should be handled by control.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"/> to process.</param>
		protected virtual void InternalWndProc(ref Message m)
		{
			// Messages are forwarded to the inner editor. This method does not call any base
			// window procedure itself.
			InternalTextBox.RaiseWndProc(ref m);
		}
	}
}
