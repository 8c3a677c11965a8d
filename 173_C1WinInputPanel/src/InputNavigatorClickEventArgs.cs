using System;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents the method that handles the <see cref="InputPanel.InputNavigatorButtonClick"/> event.
	/// </summary>
	public class InputNavigatorClickEventArgs : EventArgs
	{
		/// <summary>
		/// Fixed when the object is built; only Handled can change afterwards.
		/// </summary>
		private InputNavigatorButton _button;
		/// <summary>
		/// Starts false, so if no handler sets it the panel does its own work for the button.
		/// </summary>
		private bool _handled;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputNavigatorClickEventArgs" /> class.
		/// </summary>
		/// <param name="button">The button.</param>
		public InputNavigatorClickEventArgs(InputNavigatorButton button)
		{
			this._button = button;
		}

		/// <summary>
		/// Gets the button that performs click.
		/// </summary>
		/// <value>
		/// The button.
		/// </value>
		public InputNavigatorButton Button
		{
			get
			{
				return this._button;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance handles the event.
		/// </summary>
		/// <value>
		///   <c>true</c> if handled; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If event is not handled explicitly, it will be handled inside InputPanel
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
				// Every handler shares this one instance, so a later handler can see or undo what
				// an earlier one set.
				_handled = value;
			}
		}
	}
}
