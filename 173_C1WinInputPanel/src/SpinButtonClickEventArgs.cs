using System;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents the method that will handle the <see cref="InputPanel.SpinButtonUpClick"/> event.
	/// </summary>
	public class SpinButtonClickEventArgs : EventArgs
	{
		/// <summary>
		/// Fixed when the object is built; a handler reads it but cannot change the step.
		/// </summary>
		private int _delta;
		/// <summary>
		/// Starts false, so the panel applies the delta itself unless a handler sets this to true.
		/// </summary>
		private bool _handled;
		
			/// <summary>
		/// Initializes a new instance of the <see cref="SpinButtonClickEventArgs" /> class.
		/// </summary>
		/// <param name="delta">The delta is calculated based on the <see cref="InputPanel.SpinButtonsStep"/> and <see cref="InputPanel.ScrollBarStep"/> property value.</param>
		public SpinButtonClickEventArgs(int delta)
		{
			this._delta = delta;
		}

		/// <summary>
		/// Gets the delta.
		/// </summary>
		/// <value>
		/// The delta. 
		/// </value>
		public int Delta
		{
			get
			{
				return this._delta;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance handles the event.
		/// </summary>
		/// <value>
		///   <c>true</c> if handled; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>If event is not handled explicitly, it will be handled inside InputPanel
		/// depending on the <see cref="InputPanel.AutoUpdate"/> property setting.
		/// </remarks>
		/// <conditionalFeature>Feature_ADONETSchema | Feature_EntityFramework6 | Feature_EntityFrameworkCore</conditionalFeature>
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				// Shared by all handlers; the value left after the last one runs decides whether
				// the panel acts.
				_handled = value;
			}
		}
	}
	}
