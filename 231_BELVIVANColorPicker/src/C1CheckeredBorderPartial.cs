using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Xaml;
using BELVIVAN;
using BELVIVAN.Core;
using System.Windows.Controls;
using IEditableObject = System.ComponentModel.IEditableObject;
using BELVIVAN.Input;
using BELVIVAN.TabControl;
using System.Runtime.Versioning;
using System.Windows.Markup;
using C1.Util.Licensing;
using C1.CodeGeneration;
using System.Windows.Media.Effects;

namespace BELVIVAN.ColorPicker
{
	public partial class C1CheckeredBorder
	{
		/// <summary>
		/// Field declarations marked for the dependency property generator. The live values are
		/// held by the registered dependency properties, and these initial values match their
		/// defaults.
		/// </summary>
		[C1DependencyProperty]
		private Brush _squareBrush = new SolidColorBrush(Color.FromArgb(255, 215, 215, 215));

		[C1DependencyProperty]
		private Brush _alternatingSquareBrush = new SolidColorBrush(Colors.White);

		[C1DependencyProperty]
		private double _squareWidth = 4;

		/// <summary>
		/// An interface to the Theme defining the visual elements properies.
		/// </summary>
		internal ThemeEx Theme { get; set; }

		private bool IsUIInitialized { get; set; }

		#region Initialization

		/// <summary>
		/// The theme is resolved and the license checked on every instance, before any template
		/// exists.
		/// </summary>
		public C1CheckeredBorder()
		{
			this.Theme = ThemeEx.ForContext(this);
			
			LicenseHelper.Validate(typeof(C1CheckeredBorder), this);
		}

		/// <summary>
		/// The template can be applied more than once. Each time, the Background part is looked up
		/// again and the tile rebuilt.
		/// </summary>
		public override void OnApplyTemplate()
		{	
			bool _ = this.IsUIInitialized;
		
			base.OnApplyTemplate();
	
            this.IsUIInitialized = true;
			// A missing or non-Canvas part leaves this null, and UpdateSquares then does nothing.
			_elementBackground = this.GetTemplateChild("Background") as Canvas;
			InitializeUI();
		}
		#endregion Initialization

		#region IDisposable

		public bool IsDisposed { get; private set; }
		public event EventHandler Disposed;

		public ISite Site { get; set; }

		/// <summary>
		/// Only clears the initialized flag and raises Disposed. IsDisposed is not set and the
		/// template part is kept.
		/// </summary>
		public void Dispose()
		{
			if (this.IsUIInitialized)
			{
				this.IsUIInitialized = false;
			}

			if (Disposed != null) { Disposed(this, new EventArgs()); }
		}

		#endregion IDisposable

		#region UI

		private void InitializeUI()
		{
			UpdateSquares();
		}
		#endregion UI

		#region SquareBrush property.

		/// <summary>
		/// Gets or sets the brush of the squares in the checkered pattern of the control.
		/// </summary>
		public Brush SquareBrush
		{
			get { return (Brush)GetValue(SquareBrushProperty); }
			set { SetValue(SquareBrushProperty, value); }
		}

		private void OnSquareBrushChanged()
		{
			UpdateSquares();
		}
		#endregion SquareBrush property.

		#region AlternatingSquareBrush property.

		/// <summary>
		/// Gets or sets the brush of the alternating squares in the checkered pattern of the control.
		/// </summary>
		public Brush AlternatingSquareBrush
		{
			get { return (Brush)GetValue(AlternatingSquareBrushProperty); }
			set { SetValue(AlternatingSquareBrushProperty, value); }
		}

		private void OnAlternatingSquareBrushChanged()
		{
			UpdateSquares();
		}
		#endregion AlternatingSquareBrush property.

		#region SquareWidth property.

		/// <summary>
		/// Gets or sets the width of the squares in the checkered pattern of the control.
		/// </summary>
		public double SquareWidth
		{
			get { return (double)GetValue(SquareWidthProperty); }
			set { SetValue(SquareWidthProperty, value); }
		}

		/// <summary>
		/// Zero, negative or NaN widths fail the check and are replaced by 4. Setting the property
		/// again re-enters this handler with a valid value, and that call draws the squares.
		/// </summary>
		private void OnSquareWidthChanged()
		{
			if (SquareWidth > 0)
			{
				UpdateSquares();
			}
			else
			{
				SquareWidth = 4;
			}
		}
		#endregion SquareWidth property.
	}
}
