using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Globalization;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Represents a selectable item in a <see cref="BELVIVAN.Input.C1CheckList"/> control.
	/// </summary>
	[TemplatePart(Name = ContentElementName, Type = typeof(CheckBox))]
	[TemplateVisualState(Name = "Show", GroupName = "ShowCheckBoxStateStates")]
	[TemplateVisualState(Name = "Hide", GroupName = "ShowCheckBoxStateStates")]
	public class C1CheckListItem : ListBoxItem
	{
		// Private fields.
		internal bool _isLoaded;
		// Elements.
		
		internal CheckBox _elementContent;
		/// <summary>
		/// The template must supply a CheckBox under this part name; OnApplyTemplate treats a
		/// missing or differently typed part as an error.
		/// </summary>
		internal const string ContentElementName = "Content";

		/// <summary>Identifies the <see cref="ShowCheckBox"/> dependency property.</summary>
		///
		/// <returns>
		/// The identifier for the <see cref="ShowCheckBox"/> dependency property.
		/// </returns>
		public static readonly DependencyProperty ShowCheckBoxProperty =
			DependencyProperty.Register("ShowCheckBox", typeof(bool), typeof(C1CheckListItem),
			    new PropertyMetadata(true, OnShowCheckBoxPropertyChanged));

		/// <summary>Identifies the <see cref="SelectedBackground"/> dependency property.</summary>
		/// <returns>
		/// The identifier for the <see cref="SelectedBackground"/> dependency property.
		/// </returns>
		public static readonly DependencyProperty SelectedBackgroundProperty =
			DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1CheckListItem), null);

		/// <summary>Identifies the <see cref="MouseOverBrush"/> dependency property.</summary>
		/// <returns>
		/// The identifier for the <see cref="MouseOverBrush"/> dependency property.
		/// </returns>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1CheckListItem), null);

		/// <summary>
		/// Overriding DefaultStyleKey makes WPF look up this type's own default style, not the
		/// ListBoxItem one.
		/// </summary>
		static C1CheckListItem()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CheckListItem), 
				new FrameworkPropertyMetadata(typeof(C1CheckListItem)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CheckListItem"/> class.
		/// </summary>
		public C1CheckListItem()
		{
			// Re-applies the Show or Hide state without animation on load; it does nothing until
			// the template part has been found.
			Loaded += (s, args) => ChangeVisualStateShowCheckBoxState(false);
		}

		/// <summary>
		/// Builds the visual tree for the item when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Collects verification messages for missing or wrongly typed parts; an empty string
			// means the template is usable.
			string errors = string.Empty;
			base.OnApplyTemplate();
			// Set before the part lookup and cleared again if the lookup reports errors.
			_isLoaded = true;
			_elementContent = GetTemplateChild<CheckBox>(ContentElementName, true, ref errors);
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				// With no template there is nothing to verify, so the method returns quietly
				// instead of throwing.
				if (Template == null)
				{
					return;
				}
				// In a designer a broken template is tolerated so the design surface keeps
				// rendering; at run time the collected details are thrown.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						"Template cannot be applied to C1CheckListItem.\nDetails: {0}", errors));
				}
			}
			else
			{
				// The first state is set without transitions so the check box does not animate in
				// on first display.
				ChangeVisualStateShowCheckBoxState(false);
				// Selection handlers are wired only when all required parts were found.
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Routes every part lookup through the same verification; returns null when the part is
		/// absent or of another type.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		void OnAfterApplyTemplate()
	    {
	        Selected += C1CheckListItem_SelectedChanged;
			Unselected += C1CheckListItem_SelectedChanged;
	    }
	    
		///<summary>Change ShowCheckBoxState Visual State.</summary>
		protected void ChangeVisualStateShowCheckBoxState(bool useTransitions)
		{
			// Without the template part the call does nothing; the state is set again on load or
			// on template application.
			if (_elementContent != null)
			{
				if (ShowCheckBox)
				{
					VisualStateHelper.GoToState(_elementContent, "Show", useTransitions);
				}
				else
				{
					VisualStateHelper.GoToState(_elementContent, "Hide", useTransitions);
				}
			}
		}

		/// <summary>
		/// Selected and NotSelected switch instantly, without transitions.
		/// </summary>
		internal void ChangedSelectedVisualState(bool isSelected)
		{
			if (isSelected)
			{
				VisualStateHelper.GoToState(this, "Selected", false);
			}
			else
			{
				VisualStateHelper.GoToState(this, "NotSelected", false);
			}
		}

		/// <summary>
		/// Navigation states use transitions, unlike the selection states.
		/// </summary>
		internal void ChangeNavigationVisualState(bool navigating)
		{
			if (navigating)
			{
				VisualStateHelper.GoToState(this, "Navigating", true);
			}
		    else
			{
				VisualStateHelper.GoToState(this, "Navigated", true);
			}
		}

        void OnShowCheckBoxChanged(bool oldValue)
		{
			ChangeVisualStateShowCheckBoxState(true);
		}

		///<summary>Selected event handler.</summary>
		private void C1CheckListItem_SelectedChanged(object sender, RoutedEventArgs e)
		{
			// IsSelected is read when the event is handled, so one handler serves both Selected
			// and Unselected.
			ChangedSelectedVisualState(IsSelected);
		}

		///<summary>This method is called when mouse enter event is to be raised on this object.</summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// For stylus the MouseOver state is causing troubles.
			if(GaldaZoEventArgs.GetPointerType(e) != C1PointerDeviceType.Stylus)
				VisualStateHelper.GoToState(this, "PointerOver", true);
		}

		///<summary>This method is called when mouse leave event is to be raised on this object.</summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// For stylus the MouseOver state is causing troubles.
			if (GaldaZoEventArgs.GetPointerType(e) != C1PointerDeviceType.Stylus)
				VisualStateHelper.GoToState(this, "Normal", true);
		}

        #region public		
		/// <summary>
		/// Indicating whether to display check box on the 
		/// left side of <see cref="BELVIVAN.Input.C1CheckListItem"/> object.
		/// Default value is True.
		/// </summary>
		public bool ShowCheckBox
		{
			get { return (bool)GetValue(ShowCheckBoxProperty); }
			set { SetValue(ShowCheckBoxProperty, value); }
		}
		/// <summary>
		/// Runs on every ShowCheckBox change and animates the switch between Show and Hide.
		/// </summary>
		private static void OnShowCheckBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = d as C1CheckListItem;
			bool oldValue = (bool)e.OldValue;
			item.OnShowCheckBoxChanged(oldValue);
			item.ChangeVisualStateShowCheckBoxState(true);
		}

		/// <summary>
		/// When IsSelected = True, then SelectedBackground = SelectedBackground of Host C1CheckList.
		/// </summary>
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// When pointer over Item, then MouseOverBrush = MouseOverBrush of Host C1CheckList.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}
		#endregion public
	}
}
