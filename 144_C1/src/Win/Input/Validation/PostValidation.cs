using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using C1.Win.Input.Utils;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Represents the post-validation functionality.
	/// </summary>
	[TypeConverter(typeof (GenericInheritConverter))]
	public class PostValidation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PostValidation"/> class.
		/// </summary>
		/// <param name="holder">Instance of <see cref="IPostValidationHolder"/> holder.</param>
		internal PostValidation(IPostValidationHolder holder)
		{
			_holder = holder;
			// Intervals start as string items, which matches the initial ItemType.
			Intervals = new ValueIntervalCollection(_holder, typeof(string));
		}

		#region Fields

		private readonly IPostValidationHolder _holder;
		/// <summary>
		/// These three dictionaries keep the Values, ValuesExcluded and Intervals collections for
		/// each item type. Switching the type away and back later restores what was entered for
		/// that type.
		/// </summary>
		private readonly Dictionary<Type, IList> _valuesHash = new Dictionary<Type, IList>();
		private readonly Dictionary<Type, IList> _valuesExcludedHash = new Dictionary<Type, IList>();
		private readonly Dictionary<Type, IList> _intervalsHash = new Dictionary<Type, IList>();

		/// <summary>
		/// Type of the items stored in the <see cref="ValuesExcluded"/> and <see cref="Values"/> collections. Default value is <see cref="String"/> type.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Type ItemType { get; private set; } = typeof(string);

		[C1.Win.Input.Localization.C1Description(
			"PostValidation.AllowDbNull",
			"Determines whether it is possible to enter DbNull value in the control.")]
        [System.ComponentModel.DefaultValue(true)]
		public bool AllowDbNull { get; set; } = true;

		private bool _caseSensitive;

		/// <summary>
		/// Gets or sets value indicating type of inheritance.
		/// </summary>
		[DefaultValue(PostValidationInheritProperties.All)]
		[Browsable(false)]
		public PostValidationInheritProperties Inherit { get; set; } = PostValidationInheritProperties.All;

		/// <summary>
		/// The collection of predefined values used for matching the input value.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"PostValidation.Values",
			"The collection of predefined values used for matching the input value.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design.Core", typeof(UITypeEditor))]
		public IList Values { get; set; } = new List<string>();

		/// <summary>
		/// The collection of values that are not permitted as input value.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"PostValidation.ValuesExcluded",
			"The collection of values that are not permitted as input value.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design.Core", typeof(UITypeEditor))]
		public IList ValuesExcluded { get; set; } = new List<string>();

		#endregion

		#region Public
		/// <summary>
		/// Indicates the validation method.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"PostValidation.Validation",
			"Indicates the validation method.")]
		[DefaultValue(PostValidationType.ValuesAndIntervals)]
		public PostValidationType Validation { get; set; }

		/// <summary>
		/// Indicates whether string comparisons are case-sensitive; otherwise, False.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"PostValidation.CaseSensitive",
			"Indicates whether string comparisons are case-sensitive; otherwise, False.")]
		public bool CaseSensitive
		{
			get
			{
				// If value is not overridden, return value from _holder, elsewhere return local value
				return (Inherit & PostValidationInheritProperties.CaseSensitive) != 0
						   ? _holder.CaseSensitive
						   : _caseSensitive;
			}
			set
			{
				// Resetting overridden flag.
				_caseSensitive = value;
				// Any assignment counts as an override, even when it assigns the holder's current
				// value.
				Inherit &= ~PostValidationInheritProperties.CaseSensitive;
			}
		}

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Serialize only when value is overridden and not equal to _holder value.
			return ((Inherit & PostValidationInheritProperties.CaseSensitive) == 0)
				   && _caseSensitive != _holder.CaseSensitive;
		}

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			// The holder value is copied so that the local field matches what the getter will
			// return while the value is inherited.
			_caseSensitive = _holder.CaseSensitive;
			Inherit |= PostValidationInheritProperties.CaseSensitive;
		}

		private string _errorMessage = "";

		/// <summary>
		/// Error message shown in the standard message box and/or in the exception.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"ErrorInfo.ErrorMessage",
			"Error message shown in the standard message box and/or in the exception.")]
		public string ErrorMessage
		{
			get
			{
				// If value is not overridden, return value from _holder, elsewhere return local value
				return (Inherit & PostValidationInheritProperties.ErrorMessage) != 0
						   ? _holder.GetErrorMessage()
						   : _errorMessage;
			}
			set
			{
				// Resetting overridden flag.
				_errorMessage = value ?? "";
				Inherit &= ~PostValidationInheritProperties.ErrorMessage;
			}
		}

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected bool ShouldSerializeErrorMessage()
		{
			// Serialize only when value is overridden and not empty.
			// Do not rely on _holder value - it can be overridden itself and can contains property selectors.
			return ((Inherit & PostValidationInheritProperties.ErrorMessage) == 0)
				   && !string.IsNullOrEmpty(_errorMessage);
		}

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			Inherit |= PostValidationInheritProperties.ErrorMessage;
		}

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected bool ShouldSerializeValues()
		{
			return Values.Count > 0;
		}

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected bool ShouldSerializeValuesExcluded()
		{
			return ValuesExcluded.Count > 0;
		}

		/// <summary>
		/// Collection of intervals. The input value must belong to one of these intervals.
		/// </summary>
        [C1.Win.Input.Localization.C1Description(
            "PostValidation.Intervals",
            "Collection of intervals. The input value must belong to one of these intervals.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		 ]
		public ValueIntervalCollection Intervals { get; private set; }

		/// <summary>
		/// Designer support only.
		/// </summary>
		protected bool ShouldSerializeIntervals()
		{
			return Intervals.Count > 0;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when programmatic typed value validating.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"C1TextBox.PostValidating",
			"Occurs when programmatic typed value validating.")]
		public event EventHandler<PostValidationEventArgs> Validating;

		/// <summary>
		/// Raises the PostValidating event.
		/// </summary>
		/// <param name="e">A PostValidationEventArgs that contains the event data.</param>
		protected virtual void OnValidating(PostValidationEventArgs e)
		{
			Validating?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs after the typed value has been validated.
		/// </summary>
		[C1.Win.Input.Localization.C1Description(
			"C1TextBox.PostValidated",
			"Occurs after the typed value has been validated.")]
		public event EventHandler<PostValidationEventArgs> Validated;

		/// <summary>
		/// Raises the PostValidated event.
		/// </summary>
		/// <param name="e">A PostValidationEventArgs that contains the event data.</param>
		protected virtual void OnValidated(PostValidationEventArgs e)
		{
			Validated?.Invoke(this, e);
		}
		#endregion

		#region Internal methods.
		/// <summary>
		/// Sets the type of the items stored in the <see cref="ValuesExcluded"/> and <see cref="Values"/> collections.
		/// </summary>
		/// <param name="itemType">Type of the items or generic type of the collection.</param>
		/// <param name="initStage">Indicate whether the call is made during initialization.</param>
		internal void SetItemType(Type itemType, bool initStage)
		{
			if (itemType != ItemType)
			{
				if (!initStage)
				{
					// The current collections are stored under the old type before being replaced.
					// This is why a later switch back to the old type finds them again.
					_valuesHash[ItemType] = Values;
					_valuesExcludedHash[ItemType] = ValuesExcluded;
					_intervalsHash[ItemType] = Intervals;

					if (_valuesHash.ContainsKey(itemType))
					{
						Values = _valuesHash[itemType];
					}
					else
					{
						Values = null;
					}

					// This builds a List<T> of the new type, so items added through the designer
					// or code get that element type.
					if (Values == null)
					{
						// Create an instance of List<T> as we can not set T explicitly.
						var listType = typeof(List<>).MakeGenericType(itemType);

						// Create an instance of List type, but access creation method using IList interface declaration because the instance is IList.
						Values = (IList)Activator.CreateInstance(listType);
					}

					if (_valuesExcludedHash.ContainsKey(itemType))
					{
						ValuesExcluded = _valuesExcludedHash[itemType];
					}
					else
					{
						ValuesExcluded = null;
					}

					if (ValuesExcluded == null)
					{
						// Create an instance of List<T> as we can not set T explicitly.
						var listType = typeof(List<>).MakeGenericType(itemType);

						// Create an instance of List type, but access creation method using IList interface declaration because the instance is IList.
						ValuesExcluded = (IList)Activator.CreateInstance(listType);
					}

					if (Intervals != null)
					{
						try
						{
							// If the current intervals cannot take on the new type, the set stored
							// for that type is used instead. That set can be null, and the check
							// below covers that case.
							Intervals.SetNewItemType(itemType);
						}
						catch
						{
							Intervals = _intervalsHash.ContainsKey(itemType) ? _intervalsHash[itemType] as ValueIntervalCollection : null;
						}
					}
					else
					{
						// Indexing the dictionary throws KeyNotFoundException when no intervals
						// were ever stored for itemType.
						Intervals = _intervalsHash[itemType] as ValueIntervalCollection;
					}

					if (Intervals == null)
					{
						Intervals = new ValueIntervalCollection(_holder, itemType);
					}
				}
				else
				{
					// We need to always reinitialize the Values, ValuesExcluded and Intervals collections
					// after changing the content of the InputMask string to prevent having the collections
					// of the items of different types.
					if (Values.Count == 0)
					{
						// Create an instance of List<T> as we can not set T explicitly.
						var listType = typeof(List<>).MakeGenericType(itemType);

						// Create an instance of List type, but access creation method using IList interface declaration because the instance is IList.
						Values = (IList)Activator.CreateInstance(listType);
					}

					if (ValuesExcluded.Count == 0)
					{
						// Create an instance of List<T> as we can not set T explicitly.
						var listType = typeof(List<>).MakeGenericType(itemType);

						// Create an instance of List type, but access creation method using IList interface declaration because the instance is IList.
						ValuesExcluded = (IList)Activator.CreateInstance(listType);
					}

					Intervals.SetNewItemType(itemType);
				}

				// ItemType is updated last, so the lines above can still use the old type as the
				// dictionary key.
				ItemType = itemType;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reset all non-default settings to default values.
		/// </summary>
		public void Reset()
		{
			// Delete all custom values and values, because using them, it doesn't make sense
			Inherit = PostValidationInheritProperties.All;
			AllowDbNull = true;
			Validation = PostValidationType.ValuesAndIntervals;
			Values = new List<string>();
			ValuesExcluded = new List<string>();
			// Intervals is cleared in place rather than replaced, because it may keep its
			// non-string item type even though Values and ValuesExcluded go back to string lists.
			Intervals.Clear();
			_errorMessage = "";
			_caseSensitive = false;
		}

		/// <summary>
		/// Validates the value.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="errorInfo">The <see cref="ErrorInfo"/> instance.</param>
		/// <returns>Valid or not.</returns>
		public bool ValidateValuesAndIntervals(object value, ErrorInfo errorInfo)
		{
            if (Utils.Util.IsObjectDbNull(value))  // Processing DBNull
			{
                // The error message is only filled in when empty, so the first error recorded
                // wins. The same rule applies throughout this method.
                if (!AllowDbNull
                    && errorInfo != null
                    && string.IsNullOrEmpty(errorInfo.ErrorMessage))
                {
                    errorInfo.ErrorMessage = Localization.Strings.Errors.DbNullNotAllowed;
                }

                return AllowDbNull;
            }

			IComparable comparableValue = null;
			string stringValue = null;
			var options = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
			CompareInfo compareInfo = null;

			// Perform numeric comparison when the type is not string.
			// String comparison is used when the type is string and the type has the IComparable interface (String type implements the IComparable interface).
			// If the type does not support the comparison then ignore it.
			if (ItemType != typeof(string))
			{
				// Determine whether the type supports the IComparable interface.
				// If so, then perform the comparison.
				if (ItemType.GetInterface(nameof(IComparable)) == null)
				{
					// A type that cannot be compared passes only when no values or intervals are
					// set at all. Otherwise it always fails.
					return
						Values.Count == 0 &&
						ValuesExcluded.Count == 0 &&
						Intervals.Count == 0;
				}

				try
				{
					// Conversion uses the holder's culture. Only FormatException is caught; an
					// InvalidCastException or OverflowException goes to the caller.
					comparableValue = (IComparable)Convert.ChangeType(value, ItemType, _holder.CultureInfo);
				}
				catch (FormatException)
				{
					if (errorInfo != null
						&& string.IsNullOrEmpty(errorInfo.ErrorMessage))
					{
						errorInfo.ErrorMessage = Localization.Strings.Errors.ValuesIntervalsError;
					}
					return false;
				}
			}
			else
			{
				// Strings are compared with the holder culture's CompareInfo. For example, with
				// CaseSensitive off, "abc" matches an excluded "ABC".
				stringValue = value.ToString();
				compareInfo = _holder.CultureInfo.CompareInfo;
			}

			// Excluded values.
			var isForbidden = false;
			// The excluded list is checked first, so a value that is both allowed and excluded is
			// rejected.
			var count = ValuesExcluded.Count;
			object val;
			if (ItemType != typeof(string))
			{
				for (var i = 0; i < count; i++)
				{
					val = ValuesExcluded[i];
                    // DBNull entries in these lists never match and are skipped.
                    if (Utils.Util.IsObjectDbNull(val)) continue;
                    if (comparableValue.CompareTo(val) == 0)
					{
						isForbidden = true;
						break;
                    }
                }
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					val = ValuesExcluded[i];
                    if (Utils.Util.IsObjectDbNull(val)) continue;
                    if (compareInfo.Compare(stringValue, (string)val, options) == 0)
					{
						isForbidden = true;
						break;
					}
				}
			}

			if (isForbidden)
			{
				if (errorInfo != null
					&& string.IsNullOrEmpty(errorInfo.ErrorMessage))
				{
					errorInfo.ErrorMessage = Localization.Strings.Errors.ForbiddenValue;
				}
				return false;
			}

			// Compare with values or Intervals.
			count = Values.Count;
			// When there are no allowed values and no intervals, any value that is not excluded
			// passes.
			if (count == 0 && Intervals.Count == 0)
			{
				return true;
			}

			if (ItemType != typeof(string))
			{
				for (var i = 0; i < count; i++)
				{
					val = Values[i];
                    if (Utils.Util.IsObjectDbNull(val)) continue;
                    if (comparableValue.CompareTo(val) == 0)
					{
						return true;
					}
                }

                // A value passes when it is inside any one interval. A bound is checked only when
                // its Use flag is set. For example, Min=1 with IncludeMin off and Max=5 with
                // IncludeMax on accepts 5 and rejects 1.
                for (var i = 0; i < Intervals.Count; i++)
				{
					var interval = Intervals[i];
					if (interval.UseMinValue)
					{
						if (interval.IncludeMin)
						{
							if (comparableValue.CompareTo(interval.MinValue) < 0)
								continue;
						}
						else if (comparableValue.CompareTo(interval.MinValue) <= 0)
							continue;
					}

					if (interval.UseMaxValue)
					{
						if (interval.IncludeMax)
						{
							if (comparableValue.CompareTo(interval.MaxValue) > 0)
								continue;
						}
						else if (comparableValue.CompareTo(interval.MaxValue) >= 0)
							continue;
					}
					return true;
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					val = Values[i];
                    if (Utils.Util.IsObjectDbNull(val)) continue;
                    if (compareInfo.Compare(stringValue, (string)val, options) == 0)
					{
						return true;
					}
                }

                for (var i = 0; i < Intervals.Count; i++)
				{
					var interval = Intervals[i];
					int result;
					if (interval.UseMinValue)
					{
						// The bounds are cast to string, so string-typed intervals must hold
						// string bounds or this throws InvalidCastException.
						result = compareInfo.Compare(stringValue, (string)interval.MinValue, options);
						if (result < 0)
							continue;
						if (!interval.IncludeMin && result == 0)
							continue;
					}

					if (interval.UseMaxValue)
					{
						result = compareInfo.Compare(stringValue, (string)interval.MaxValue, options);
						if (result > 0)
							continue;
						if (!interval.IncludeMax && result == 0)
							continue;
					}

					return true;
				}
			}

			if (errorInfo != null
				&& string.IsNullOrEmpty(errorInfo.ErrorMessage))
			{
				errorInfo.ErrorMessage = Localization.Strings.Errors.ValuesIntervalsError;
			}
			return false;
		}

		/// <summary>
		/// Validates the value.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		/// <param name="errorInfo">The <see cref="ErrorInfo"/> instance.</param>
		/// <returns>Valid or not.</returns>
		public bool Validate(object value, ErrorInfo errorInfo)
		{
			var validated = false;
			switch (Validation)
			{
				case PostValidationType.ValuesAndIntervals:
					validated = ValidateValuesAndIntervals(value, errorInfo);
					break;

				case PostValidationType.PostValidatingEvent:
					var eventArgs = new PostValidationEventArgs(value, this, errorInfo);
					// A rejected DBNull still goes to the Validating handler, which sees Succeeded
					// already false and may set it back to true.
					if (value is DBNull && !AllowDbNull)
					{
						if (errorInfo != null
							&& string.IsNullOrEmpty(errorInfo.ErrorMessage))
						{
							errorInfo.ErrorMessage = Localization.Strings.Errors.DbNullNotAllowed;
						}
						eventArgs.Succeeded = false;
					}

					OnValidating(eventArgs);
					// Validated is raised only on success. A failure gets the generic message
					// unless an earlier step already set one.
					if (eventArgs.Succeeded)
					{
						OnValidated(eventArgs);
					}
					else if (errorInfo != null
							 && string.IsNullOrEmpty(errorInfo.ErrorMessage))
					{
						errorInfo.ErrorMessage = Localization.Strings.Errors.PostValidationError;
					}
					return eventArgs.Succeeded;

				case PostValidationType.Decimal:
					// A number goes to the Validated handlers, which may still refuse it (Succeeded).
					if (value is DBNull ? AllowDbNull : decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out _))
					{
						var decimalArgs = new PostValidationEventArgs(value, this, errorInfo);
						OnValidated(decimalArgs);
						return decimalArgs.Succeeded;
					}
					break;
			}

			// Only the ValuesAndIntervals path (and a Decimal value that is no number) reaches
			// this point, because the event path has already returned. An unknown Validation value leaves validated false.
			if (validated)
			{
				OnValidated(new PostValidationEventArgs(value, this, errorInfo));
			}
			else if (errorInfo != null
					 && string.IsNullOrEmpty(errorInfo.ErrorMessage))
			{
				errorInfo.ErrorMessage = Localization.Strings.Errors.PostValidationError;
			}
			return validated;
		}
		#endregion
	}
}
