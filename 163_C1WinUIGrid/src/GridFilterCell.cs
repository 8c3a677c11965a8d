/*
 * A filter cell that wraps an auto-complete text box taken from its template. Placeholder and Text
 * are pushed into the text box whenever they change, and once more when the template is applied,
 * because changes made before that find no text box and are dropped. When the text box completes,
 * the cell copies the completed text into Text and re-raises AutoComplete with the same arguments,
 * so listeners on the cell see the updated Text.
 */
using C1.CodeGeneration;
using C1.WinUI.Core;
using C1.WinUI.Input;
using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;

namespace C1.WinUI.Grid
{
	[C1Control(CheckLicense = false)]
	[C1TemplatePart(Name = "TextBox", Type = typeof(C1AutoCompleteTextBox))]
	[TemplatePart(Name = "TextBox", Type = typeof(C1AutoCompleteTextBox))]
	public class GridFilterCell : C1View, IDependencyObject, IComponent, IDisposable
	{
		#region static properties

		/// <summary>
		/// Every change is forwarded to the inner text box through OnPlaceholderChanged.
		/// </summary>
		public static readonly DependencyProperty PlaceholderProperty = DependencyPropertyEx.Register<GridFilterCell, string>(nameof(Placeholder), null, null, (GridFilterCell c, string o, string n) => c.OnPlaceholderChanged());

		/// <summary>
		/// Every change is forwarded to the inner text box through OnTextChanged.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<GridFilterCell, string>(nameof(Text), null, null, (GridFilterCell c, string o, string n) => c.OnTextChanged());

		/// <summary>
		/// The change callback does nothing, so Delay is only a stored value for code that reads
		/// it.
		/// </summary>
		public static readonly DependencyProperty DelayProperty = DependencyPropertyEx.Register<GridFilterCell, TimeSpan>(nameof(Delay), default(TimeSpan), null, (GridFilterCell c, TimeSpan o, TimeSpan n) => { });
		#endregion static properties

		#region events
		public event EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete;
		#endregion events

		#region event callback methods

		/// <summary>
		/// Raises AutoComplete with the text box's own event arguments, passed on unchanged.
		/// </summary>
		protected internal void OnAutoComplete(TextBoxAutoCompleteEventArgs e)
		{
			AutoComplete?.Invoke(this, e);
		}
		#endregion event callback methods

		#region properties

		[C1DependencyProperty]
		private string _placeholder;

		[C1DependencyProperty]
		private string _text;

		[C1DependencyProperty]
		private TimeSpan _delay;

		public GridColumn Column { get; set; }
		#endregion properties

		/// <summary>
		/// The empty override stops the base class's padding handling from running for this cell.
		/// </summary>
		protected override void OnPaddingChanged()
		{
		}

		#region elements

		/// <summary>
		/// Stays null until the template is applied, and after that if the template has no TextBox
		/// part of this type.
		/// </summary>
		private C1AutoCompleteTextBox _elementTextBox;

		#endregion

		#region Initialize

		private bool IsUIInitialized { get; set; }

		internal ThemeEx Theme { get; set; }

		public GridFilterCell()
		{
			Theme = ThemeEx.ForContext(this);
			DefaultStyleKey = typeof(GridFilterCell);
		}

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;
			// The cast through as gives null rather than throwing when the part is missing or of
			// another type.
			_elementTextBox = GetTemplateChild("TextBox") as C1AutoCompleteTextBox;
			InitializeUI();
		}
		#endregion

		#region Dispose

		public bool IsDisposed { get; private set; }

		public ISite Site { get; set; }

		public event EventHandler Disposed;

		/// <summary>
		/// Clears the initialized flag and raises Disposed.
		/// </summary>
		public void Dispose()
		{
			if (IsUIInitialized)
			{
				IsUIInitialized = false;
			}
			Disposed?.Invoke(this, new EventArgs());
		}
		#endregion Dispose

		#region initialize UI

		private void InitializeUI()
		{
			// Setting Text first runs OnTextChanged, which writes the same text back into the box;
			// only then are the cell's listeners told.
			_elementTextBox.AutoComplete += (s, e) =>
			{
				Text = e.Text;
				OnAutoComplete(e);
			};
			_elementTextBox.BorderThickness = ThicknessEx.Create(0);
			// Pushes values that were set before the template existed, when the change callbacks
			// had no text box to update.
			OnTextChanged();
			OnPlaceholderChanged();
		}
		#endregion initialize UI

		#region public properties

		public string Placeholder
		{
			get { return (string)GetValue(PlaceholderProperty); }
			set { SetValue(PlaceholderProperty, value); }
		}

		#endregion public properties

		private void OnPlaceholderChanged()
		{
			if (_elementTextBox != null)
				_elementTextBox.Placeholder = Placeholder;
		}

		#region public properties

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		#endregion public properties
		private void OnTextChanged()
		{
			if (_elementTextBox != null)
				_elementTextBox.Text = Text;
		}

		#region public properties

		public TimeSpan Delay
		{
			get { return (TimeSpan)GetValue(DelayProperty); }
			set { SetValue(DelayProperty, value); }
		}

		#endregion public properties
	}
}
