/*
 * Edits a gradient rule condition through three point editors, for the minimum, center and
 * maximum, each placed under its own label. UpdateWith loads points from a rule's gradient
 * background points into the editors. ApplyTo writes the edited points back into the rule's
 * background, histogram and icon point arrays. Edits in any point editor are passed on as a single
 * "Condition" property change. A nesting update counter, shared by these methods, stops loading
 * and writing from raising that event or re-entering each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using static C1.Win.RulesManager.Util;

namespace C1.Win.RulesManager.View
{
	/// <summary>
	/// <see cref="ConditionElement"/>中的自定義項目。
	/// </summary>
	internal class GradientConditionElement : BaseColumnPanel, IConditionElement, IRuleHandler, IUpdatable, INotifyPropertyChanged, IAccessibleElement, IDisposable
	{
		LabelElement _lblMin;
		GradientPointElement _minPoint;

		LabelElement _lblCenter;
		GradientPointElement _midPoint;

		LabelElement _lblMax;
		GradientPointElement _maxPoint;

		const int c_childSpacing = 4;

		AccessibleObject _accObject;

		int _update;

		/// <summary>
		/// 建構一個新的 <see cref="GradientConditionElement"/> 實例。
		/// </summary>
		public GradientConditionElement()
		{
			// Each list's first item is what Reset selects, so the minimum editor starts at
			// MinValue, the center at NotSelected and the maximum at MaxValue.
			var minPointItems = new KeyValuePair<GradientPointType, string>[]
			{
				new KeyValuePair<GradientPointType, string>(GradientPointType.MinValue, Strings.GradientPointType.MinValue),
				new KeyValuePair<GradientPointType, string>(GradientPointType.Numeric, Strings.GradientPointType.Numeric),
				new KeyValuePair<GradientPointType, string>(GradientPointType.Percent, Strings.GradientPointType.Percent)
			};

			var midPointItems = new KeyValuePair<GradientPointType, string>[]
			{
				new KeyValuePair<GradientPointType, string>(GradientPointType.NotSelected, Strings.GradientPointType.NotSelected),
				new KeyValuePair<GradientPointType, string>((GradientPointType)255, "-"),
				new KeyValuePair<GradientPointType, string>(GradientPointType.Numeric, Strings.GradientPointType.Numeric),
				new KeyValuePair<GradientPointType, string>(GradientPointType.Percent, Strings.GradientPointType.Percent)
			};

			var maxPointItems = new KeyValuePair<GradientPointType, string>[]
			{
				new KeyValuePair<GradientPointType, string>(GradientPointType.MaxValue, Strings.GradientPointType.MaxValue),
				new KeyValuePair<GradientPointType, string>(GradientPointType.Numeric, Strings.GradientPointType.Numeric),
				new KeyValuePair<GradientPointType, string>(GradientPointType.Percent, Strings.GradientPointType.Percent)
			};

			_lblMin = new LabelElement(Strings.MinPoint);
			_minPoint = new GradientPointElement(minPointItems) { Name = "MinPoint" };
			_minPoint.Picker.ToolTipText = Strings.ToolTip.MinPointButton;

			_lblCenter = new LabelElement(Strings.CenterPoint);
			_midPoint = new GradientPointElement(midPointItems) { Name = "MidPoint" };
			_midPoint.Picker.ToolTipText = Strings.ToolTip.MidPointButton;

			_lblMax = new LabelElement(Strings.MaxPoint);
			_maxPoint = new GradientPointElement(maxPointItems) { Name = "MaxPoint" };
			_maxPoint.Picker.ToolTipText = Strings.ToolTip.MaxPointButton;

			// All three editors feed one handler, so an edit in any point raises this element's
			// own change event.
			_minPoint.PropertyChanged += OnPropertyChanged;
			_midPoint.PropertyChanged += OnPropertyChanged;
			_maxPoint.PropertyChanged += OnPropertyChanged;

			Style = new Style()
			{
				ChildSpacing = HighDpi.GetSize(c_childSpacing)
			};

			// The order of adding sets the layout order, with each label directly before its point
			// editor.
			Children.Add(_lblMin);
			Children.Add(_minPoint);
			Children.Add(_lblCenter);
			Children.Add(_midPoint);
			Children.Add(_lblMax);
			Children.Add(_maxPoint);
		}

		#region IConditionElement

		/// <inheritdoc/>
		public List<Element> GetFocusableElements()
		{
			// Collects focus targets in min, center, max order. A point that is hidden or disabled
			// adds nothing, and each point filters its own button, editor and picker the same way.
			var elements = new List<Element>();

			if (_minPoint.IsVisible && _minPoint.IsEnabled)
			{
				elements.AddRange(_minPoint.GetFocusableElements());
			}

			if (_midPoint.IsVisible && _midPoint.IsEnabled)
			{
				elements.AddRange(_midPoint.GetFocusableElements());
			}

			if (_maxPoint.IsVisible	&& _maxPoint.IsEnabled)
			{
				elements.AddRange(_maxPoint.GetFocusableElements());
			}

			return elements;
		}

		/// <inheritdoc/>
		public void UpdateWith(IRule rule)
		{
			// Does nothing while hidden or while an update is already running, so a nested call
			// made during another load or ApplyTo leaves the editors alone.
			if (IsVisible && !IsUpdating)
			{
				// Holding the counter mutes OnPropertyChanged, so filling the editors is not
				// reported back as a user edit.
				BeginUpdate();

				// A missing rule or missing style resets all three points to their first items.
				if (rule?.Style is null)
				{
					_minPoint.Reset();
					_midPoint.Reset();
					_maxPoint.Reset();
				}
				else
				{
					// A missing gradient or a null point array counts as zero points.
					var backgroundCount = rule.Style.Gradient?.BackgroundPoints is null ? 0 : rule.Style.Gradient.BackgroundPoints.Length;

					if (backgroundCount > 0)
					{
						_minPoint.Point = rule.Style.Gradient.BackgroundPoints[0];
					}
					else
					{
						// With no gradient points, the rule's flat BackColor is shown in the
						// minimum editor. Color is only written when the picker is visible and
						// enabled.
						_minPoint.Reset();
						_minPoint.Color = rule.Style.BackColor;
					}

					if (backgroundCount > 1)
					{
						// The last point is the maximum and the point at index count/2 is the
						// center. With three points, index 2 is the maximum and index 1 is the
						// center.
						var maxPoint = rule.Style.Gradient.BackgroundPoints[backgroundCount - 1];
						var midPoint = rule.Style.Gradient.BackgroundPoints[backgroundCount / 2];

						_maxPoint.Point = maxPoint;

						// With two points, count/2 is 1, the same element as the maximum, so the
						// center is reset to NotSelected instead of repeating the maximum.
						if (!object.Equals(maxPoint, midPoint))
						{
							_midPoint.Point = midPoint;
						}
						else
						{
							_midPoint.Reset();
						}
					}
					else
					{
						// A single point fills only the minimum, and the other two go back to
						// their defaults.
						_midPoint.Reset();
						_maxPoint.Reset();
					}
				}

				EndUpdate();
			}
		}

		/// <inheritdoc/>
		public void ApplyTo(IRule rule)
		{
			if (IsVisible && !IsUpdating && rule != null)
			{
				BeginUpdate();

				// A gradient rule is always written with the fixed expression "=true", whatever it
				// held before.
				rule.Expression = "=true";

				if (rule.Style is null)
				{
					rule.Style = new ItemStyle();
				}

				// Clearing the flat back color pairs with UpdateWith, which reads BackColor only
				// when there are no gradient points.
				rule.Style.BackColor = Color.Empty;

				if (rule.Style.Gradient is null)
				{
					rule.Style.Gradient = new GradientSettings();
				}

				// All three points are always written, even a center set to NotSelected. Reading
				// Point builds a new GradientPoint each time, so the three arrays hold separate
				// instances.
				rule.Style.Gradient.BackgroundPoints = new GradientPoint[]
				{
					_minPoint.Point,
					_midPoint.Point,
					_maxPoint.Point
				};

				rule.Style.Gradient.HistogramPoints = new GradientPoint[]
				{
					_minPoint.Point,
					_midPoint.Point,
					_maxPoint.Point
				};

				rule.Style.Gradient.IconPoints = new GradientPoint[]
				{
					_minPoint.Point,
					_midPoint.Point,
					_maxPoint.Point
				};

				EndUpdate();
			}
		}

		/// <inheritdoc/>
		public void UpdateVisibility(IViewOptions options)
		{
			if (options != null)
			{
				// The element shows only when conditions are visible and the Gradient flag is set
				// in AllowedRules. Null options leave both visibility and placement unchanged.
				Visible = options.IsConditionVisible && (options.AllowedRules & RuleTypes.Gradient) == RuleTypes.Gradient;

				// The same popup placement goes to all three type buttons.
				_minPoint.PopupPlacement = _midPoint.PopupPlacement = _maxPoint.PopupPlacement = options.PopupPlacement;
			}
		}

		/// <inheritdoc/>
		public string GetRuleName()
		{
			return Strings.Gradient;
		}

		#endregion

		/// <summary>
		/// 取得一個值，它表示此執行個體目前是否正在執行更新。
		/// </summary>
		public bool IsUpdating => _update != 0;

		/// <summary>
		/// 開始執行更新。
		/// </summary>
		public void BeginUpdate()
		{
			// Calls nest, so each BeginUpdate needs a matching EndUpdate before events flow again.
			_update++;
		}

		/// <summary>
		/// 完成執行更新。
		/// </summary>
		public void EndUpdate()
		{
			// Clamps at zero, so an extra EndUpdate cannot push the counter negative and leave
			// IsUpdating stuck at true.
			if (--_update <= 0)
			{
				_update = 0;
			}
		}

		/// <summary>
		/// 在屬性值變更時發生。
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 引發 <see cref="PropertyChanged"/> 事件。
		/// </summary>
		protected void OnPropertyChanged()
		{
			// Hidden elements and running loads or writes raise nothing. The property name is
			// always "Condition", whichever child changed.
			if (IsVisible && !IsUpdating)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Condition"));
			}
		}

		/// <summary>
		/// 引發 <see cref="PropertyChanged"/> 事件。
		/// </summary>
		protected void OnPropertyChanged(object sender, EventArgs e)
		{
			// Adapter for the child editors' events. The sender and args are dropped.
			OnPropertyChanged();
		}

		#region IAccessibleElement

		Element IAccessibleElement.Element => this;

		string IAccessibleElement.DefaultAction => string.Empty;

		void IAccessibleElement.Focus()
		{
		}

		AccessibleRole IAccessibleElement.Role
		{
			get { return AccessibleRole.Pane; }
		}

		ArrayList IAccessibleElement.Children
		{
			// Builds a new list on each call, holding only the three point editors. The labels are
			// not exposed.
			get { return new ArrayList { _minPoint, _midPoint, _maxPoint }; ; }
		}

		/// <summary>
		/// Created on first request and cached for later calls.
		/// </summary>
		AccessibleObject IAccessibleElement.AccessibleObject => _accObject ?? (_accObject = new ElementAccessibleObject(this));

		string IAccessibleElement.Name => "GradientRuleCondition";

		string IAccessibleElement.Value { get => string.Empty; set { } }

		AccessibleStates IAccessibleElement.State
		{
			get
			{
				var states = AccessibleStates.None;

				// Reported as unavailable when disabled or hidden; otherwise no state flags are
				// set.
				if (!IsEnabled || !IsVisible)
				{
					states |= AccessibleStates.Unavailable;
				}

				return states;
			}
		}

		void IAccessibleElement.DoDefaultAction()
		{
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// 釋放由 <see cref="GradientConditionElement"/> 使用的任何資源。
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 釋放由 <see cref="GradientConditionElement"/> 使用的任何資源。
		/// </summary>
		/// <param name="disposing">指示是否已叫用 <see cref="GradientConditionElement.Dispose()"/>。</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Each point is unhooked before it is disposed, so a late change event from it
				// cannot reach this element.
				if (_minPoint != null)
				{
					_minPoint.PropertyChanged -= OnPropertyChanged;
					_minPoint.Dispose();
				}

				if (_midPoint != null)
				{
					_midPoint.PropertyChanged -= OnPropertyChanged;
					_midPoint.Dispose();
				}

				if (_maxPoint != null)
				{
					_maxPoint.PropertyChanged -= OnPropertyChanged;
					_maxPoint.Dispose();
				}
			}
		}

		#endregion

		#region Hidden IConditionElement
#pragma warning disable IDE1006 // 命名樣式

		/// <inheritdoc/>
		bool IConditionElement.Visible
		{
			// Maps the interface's Visible onto the base panel's Visible.
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		#endregion Hidden IConditionElement
#pragma warning restore IDE1006 // 命名樣式

	}
}
