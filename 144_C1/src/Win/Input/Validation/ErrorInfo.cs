using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Win.SuperTooltip;

namespace C1.Win.Input.Validation
{
#pragma warning disable CA1416 // Validate platform compatibility

	/// <summary>
	/// Encapsulates information about error state on an input control.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ErrorInfo
	{
    	/// <summary>
    	/// Error state and reporting settings for one input control, which must implement
    	/// IErrorInfoHolder.
    	/// </summary>
    	private readonly Control _control;
        private readonly IErrorInfoHolder _holder;

        private string _errorMessage = "";
        private string _errorMessageCaption = "";
    	/// <summary>
    	/// DBNull.Value means no fallback value is set; it also controls
    	/// ShouldSerializeValueOnError.
    	/// </summary>
    	private object _valueOnError = System.DBNull.Value;

        internal ErrorProviderWrapper ErrorProviderWrapper { get; } = new ErrorProviderWrapper();

        internal ErrorInfo(Control control)
    	{
    		_control = control;
    		// The cast throws InvalidCastException when the control does not implement
    		// IErrorInfoHolder.
    		_holder = (IErrorInfoHolder)control;
    	}

        /// <summary>
        /// Gets or sets a value indicating whether the standard error message will be shown.
        /// </summary>
        [C1Description("ErrorInfo.ShowErrorMessage", "Indicates whether the standard error message will be shown.")]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool ShowErrorMessage { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the control beeps signaling an error.
        /// </summary>
        [C1Description("ErrorInfo.BeepOnError", "Indicates whether the control beeps signaling an error.")]
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool BeepOnError { get; set; }

        /// <summary>
        /// Gets or sets the error message shown in the standard message box and/or in the exception.
        /// </summary>
        [C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                _errorMessage = value ?? "";
            }
        }

        /// <summary>
        /// Gets or sets the text to display in the title bar of the error message box.
        /// </summary>
        [C1Description("ErrorInfo.ErrorMessageCaption", "The text to display in the title bar of the error message box.")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string ErrorMessageCaption
        {
            get
            {
                return _errorMessageCaption;
            }
            set
            {
                _errorMessageCaption = value ?? "";
            }
        }

        /// <summary>
        /// Enumerated value that determines what action is performed on the control value when an error occurs.
        /// </summary>
        [C1Description("ErrorInfo.ErrorAction", "Enumerated value that determines what action is performed on the control value when an error occurs.")]
        [DefaultValue(ErrorAction.None)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ErrorAction ErrorAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the control is allowed to lose focus after the error. Works only if the ErrorAction is set to SetValueOnError or ResetValue.
        /// </summary>
        [C1Description("ErrorInfo.CanLoseFocus", "Determines whether or not the control is allowed to lose focus after the error. Works only if the ErrorAction is set to SetValueOnError or ResetValue.")]
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool CanLoseFocus { get; set; }

        /// <summary>
        /// Gets or sets the value used to reset the control if ErrorAction = SetValueOnError.
        /// </summary>
        [C1Description("ErrorInfo.ValueOnError", "The value used to reset the control if ErrorAction = SetValueOnError.")]
        [TypeConverter(typeof(MultitypeValueConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public object ValueOnError
        {
            get
            {
                return _valueOnError;
            }
            set
            {
                // Reference comparison, so boxed values that are equal but separate still go
                // through conversion.
                if (value != _valueOnError)
                {
                    if (!Utils.Util.IsObjectDbNull(value))
                    {
                        // The stored value always matches DataType unless DataType is object; a
                        // failed conversion throws and leaves the old value.
                        if (value.GetType().Equals(DataType) || DataType.Equals(typeof(object)))
                        {
                            _valueOnError = value;
                        }
                        else
                        {
                            // Converts using the control's culture, e.g. the string "1,5" can
                            // become a decimal under a comma-decimal culture.
                            _valueOnError = ObjectEx.ChangeType(value, DataType, _holder.CultureInfo);
                        }
                    }
                    else
                    {
                        _valueOnError = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Used by reflection through model to determine when entities are supposed to be serialized, 
        /// </summary>
		protected bool ShouldSerializeValueOnError()
		{
			return !Utils.Util.IsObjectDbNull(_valueOnError);
		}

        /// <summary>
        /// Gets or sets the boolean property used to set ValueOnError to <see cref="System.DBNull"/> (only necessary at design time).
		/// </summary>
        [C1Description("ErrorInfo.ValueOnErrorIsDbNull", "The boolean property used to set ValueOnError to DbNull (only necessary at design time).")]
        [DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool ValueOnErrorIsDbNull
		{
			get
			{
				return Utils.Util.IsObjectDbNull(_valueOnError);
			}
			set
			{
				// Setting false does nothing; it is only a way to clear the value to DBNull.
				if(value)
				{
					_valueOnError = System.DBNull.Value;
				}
			}
		}

        // ErrorProvider property
        /// <summary>
        /// Gets or sets the ErrorProvider object used to indicate error state of the control.
        /// </summary>
        [C1Description("ErrorInfo.ErrorProvider", "ErrorProvider object used to indicate error state of the control.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ErrorProvider ErrorProvider
        {
            get
            {
                // Reading the provider also attaches it to the control's grandparent container
                // when it has none yet.
                return ErrorProviderWrapper.GetErrorProvider(_control);
            }
            set
            {
                ErrorProviderWrapper.SetErrorProvider(value);
            }
        }

		// SuperErrorProvider property
		/// <summary>
		/// Gets or sets the C1SuperErrorProvider object used to indicate error state of the control.
		/// </summary>
		[C1Description("ErrorInfo.SuperErrorProvider", "C1SuperErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		public ISuperErrorProvider C1SuperErrorProvider
		{
			get
			{
				return ErrorProviderWrapper.GetSuperErrorProvider(_control);
			}
			set
			{
				ErrorProviderWrapper.SetSuperErrorProvider(value);
			}
		}

		/// <summary>
		/// Type that ValueOnError is converted to; only SetDataType or Clone change it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Type DataType { get; private set; } = typeof(string);

        /// <summary>
        /// Resets all properties of the object to their default values.
        /// </summary>
        public void Reset()
        {
            BeepOnError = false;
            ShowErrorMessage = true;
            ErrorMessage = "";
            ErrorMessageCaption = "";
            ErrorAction = ErrorAction.None;
            CanLoseFocus = false;
            // Goes through the setter, which stores DBNull without conversion.
            ValueOnError = System.DBNull.Value;
            ErrorProvider = null;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Exception InnerException { get; internal set; }

    	internal void SetDataType(System.Type dataType)
        {
        	if(dataType != DataType)
        	{
				// A DBNull fallback has nothing to convert, and object DataType accepts any value
				// as it is.
				if(!Utils.Util.IsObjectDbNull(_valueOnError) && !dataType.Equals(typeof(object)))
				{
					try
					{
						// If the conversion fails, the fallback is cleared and the user gets a
						// warning instead of an exception.
						_valueOnError = _valueOnError == null ? null : ObjectEx.ChangeType(_valueOnError, dataType, _holder.CultureInfo);
					}
					catch(System.Exception)
					{
						_valueOnError = System.DBNull.Value;
						MessageBox.Show(Strings.ExceptionMessages.ValueOnErrorSetToDbNull,
							Strings.ExceptionMessages.ValueOnErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				// Assigned after conversion so a failure still switches the type, leaving the
				// fallback as DBNull.
				DataType = dataType;
        	}
        }

        internal ErrorInfo Clone()
        {
            // The fallback is copied into the field directly, so it keeps its value and type
            // without passing through the ValueOnError setter's conversion.
            return new ErrorInfo(_control)
            {
                BeepOnError = this.BeepOnError,
                ShowErrorMessage = this.ShowErrorMessage,
                ErrorMessage = this._errorMessage,
                ErrorMessageCaption = this._errorMessageCaption,
                ErrorAction = this.ErrorAction,
                CanLoseFocus = this.CanLoseFocus,
                _valueOnError = this._valueOnError,
                ErrorProvider = this.ErrorProvider,
                DataType = this.DataType
            };
        }
	}

	/// <summary>
	/// Keeps either a standard ErrorProvider or a C1SuperErrorProvider; the standard one takes
	/// priority when both are set.
	/// </summary>
	internal class ErrorProviderWrapper
	{
		private ErrorProvider _errorProvider;
		private ISuperErrorProvider _superErrorProvider;

		internal ErrorProvider GetErrorProvider(Control control)
		{
			UpdateContainerControl(control);
			return _errorProvider;
		}

		internal void SetErrorProvider(ErrorProvider errorProvider)
		{
			_errorProvider = errorProvider;
		}

		internal ISuperErrorProvider GetSuperErrorProvider(Control control)
		{
			UpdateContainerControl(control);
			return _superErrorProvider;
		}

		internal void SetSuperErrorProvider(ISuperErrorProvider errorProvider)
		{
			_superErrorProvider = errorProvider;
		}

		/// <summary>
		/// True when at least one provider is set.
		/// </summary>
		internal bool Assigned => _errorProvider != null || _superErrorProvider != null;

		internal void SetError(Control c, string message)
		{
			if (_errorProvider != null)
			{
				_errorProvider.SetError(c, message);
			}
			else if (_superErrorProvider != null)
			{
				_superErrorProvider.SetError(c, message);
			}
		}

		private void UpdateContainerControl(Control control)
		{
			// Looked up on each read because the control may have been placed in a container after
			// the provider was assigned.
			ContainerControl = control.GetGrandParent();
		}

		private ContainerControl ContainerControl
		{
			set
			{
				// Only fills in a missing container; a container already set is never replaced.
				if (_errorProvider != null && _errorProvider.Container == null)
				{
					_errorProvider.ContainerControl = value;
				}
				if (_superErrorProvider != null && _superErrorProvider.ContainerControl == null)
				{
					_superErrorProvider.ContainerControl = value;
				}
			}
		}
	}
#pragma warning restore CA1416
}
