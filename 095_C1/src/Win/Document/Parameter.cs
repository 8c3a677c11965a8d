/*
 * Defines report parameters and how they are stored. A parameter holds a value, a data type, a
 * prompt, a maximum length, four boolean options packed into one bit field, and an optional list
 * of allowed values with labels. Each setter stores only real changes and then calls the
 * OnPropertyChanged hook. A static table of named properties reads and writes each one.
 * SelectAllValues can ask the owning document source to validate parameters so that the allowed
 * values get filled in, then copies them all into Value.
 */
using System;
using System.ComponentModel;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.Document
{
	/// <summary>
	/// Pairs a value with its display label. Both are set only by the constructor, so an instance
	/// never changes afterwards.
	/// </summary>
	public class LabeledValue
	{
		public LabeledValue(object value, string label)
		{
			_value = value;
			_label = label;
		}
		private object _value;
		private string _label;
		public object Value { get { return _value; } }
		public string Label { get { return _label; } }
	}

	/// <summary>
	/// A read-only view over the list passed in, used for a parameter's allowed values.
	/// </summary>
	public class LabeledValues : System.Collections.ObjectModel.ReadOnlyCollection<LabeledValue>
	{
		public LabeledValues(System.Collections.Generic.IList<LabeledValue> items) : base(items) { }
		/// <summary>
		/// A single shared instance with no items, for callers that need an empty list instead of
		/// null.
		/// </summary>
		public static readonly LabeledValues Empty = new LabeledValues(new LabeledValue[0]);
		/// <summary>
		/// Scans in order and returns the index of the first item whose Value matches by
		/// Utils.AreObjectsEqual, or -1 if none does; for values {1, 2, 2}, searching for 2 gives
		/// 1.
		/// </summary>
		public int IndexOfValue(object value)
		{
			for (int i = 0; i < Count; i++)
				if (Utils.AreObjectsEqual(this[i].Value, value))
					return i;
			return -1;
		}
	}

	public class Parameter : NamedObject, IC1Serializable
	{
		/// <summary>
		/// Each constant is a distinct bit in _flags; each boolean property reads and writes only
		/// its own bit through Utils.GetFlag and Utils.SetFlag.
		/// </summary>
		private const int c_flgNullable = 0x0001;
		private const int c_flgAllowBlank = 0x0002;
		private const int c_flgMultiValue = 0x0004;
		private const int c_flgHidden = 0x0008;
		private const int c_flgHasOutstandingDependencies = 0x0010;

		/// <summary>
		/// These defaults feed both the DefaultValue attributes and the default arguments of the
		/// writer calls, so the two agree on what a default parameter looks like.
		/// </summary>
		private const bool c_DefNullable = default;
		private const bool c_DefAllowBlank = default;
		private const bool c_DefMultiValue = default;
		private const bool c_DefHidden = default;
		private const ParameterType c_DefDataType = ParameterType.String;
		private const int c_DefMaxLength = default;
		private const int c_DefFlags = default;

		private object _value;
		private int _flags;
		private string _prompt;
		private int _maxLength;
		private LabeledValues _allowedValues;
		/// <summary>
		/// Starts as String to match c_DefDataType, so a new parameter already has the default
		/// type.
		/// </summary>
		private ParameterType _dataType = ParameterType.String;
		#region Serialization
		/// <summary>
		/// Built once and shared by every Parameter; each entry pairs a property name with a write
		/// delegate and a read delegate.
		/// </summary>
		private static readonly PropsTable<Parameter> s_PropsTable = new PropsTable<Parameter>();
		private const string c_Name = "Name";
		private const string c_Value = "Value";
		private const string c_Values = "Values";
		private const string c_DefaultValue = "DefaultValue";
		private const string c_Nullable = "Nullable";
		private const string c_AllowBlank = "AllowBlank";
		private const string c_MultiValue = "MultiValue";
		private const string c_Hidden = "Hidden";
		private const string c_Prompt = "Prompt";
		private const string c_ParameterType = "ParameterType";
		private const string c_MaxLength = "MaxLength";

		/// <summary>
		/// The generic parameter lets a table for a derived parameter type register its own extra
		/// properties on top of the ones registered here.
		/// </summary>
		protected class PropsTable<T> : C1PropsTable<T> where T : Parameter
		{
			public PropsTable()
			{
				RegisterProp(c_Name,
					delegate(C1WriterBase w, T o)
						{
							w.WriteIfNotNullOrEmpty(c_Name, o.Name);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.Name = r.ReadString();
						});

				RegisterProp(c_Value,
					delegate(C1WriterBase w, T o)
						{
							// A list value is skipped here because the Values entry writes it, so
							// a non-null value ends up under exactly one of the two names.
							if (!Utils.IsNull(o.Value) && !(o.Value is System.Collections.IList))
								w.WriteObject(c_Value, o.Value);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.Value = r.ReadObject();
						});

				RegisterProp(c_Values,
					delegate(C1WriterBase w, T o)
						{
							if (o.Value is System.Collections.IList)
								w.WriteCollection(c_Values, (System.Collections.ICollection)o.Value);
						},
					delegate(C1ReaderBase r, T o)
						{
							// Whatever list type was written, reading it back always gives an
							// object array.
							System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
							r.ReadCollection(list);
							o.Value = list.ToArray();
						});

				RegisterProp(c_Nullable,
					delegate(C1WriterBase w, T o)
						{
							w.WriteBool(c_Nullable, o.Nullable, c_DefNullable);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.Nullable = r.ReadBool();
						});

				RegisterProp(c_AllowBlank,
					delegate(C1WriterBase w, T o)
						{
							w.WriteBool(c_AllowBlank, o.AllowBlank, c_DefAllowBlank);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.AllowBlank = r.ReadBool();
						});

				RegisterProp(c_MultiValue,
					delegate(C1WriterBase w, T o)
						{
							w.WriteBool(c_MultiValue, o.MultiValue, c_DefMultiValue);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.MultiValue = r.ReadBool();
						});

				RegisterProp(c_Hidden,
					delegate(C1WriterBase w, T o)
						{
							w.WriteBool(c_Hidden, o.Hidden, c_DefHidden);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.Hidden = r.ReadBool();
						});

				RegisterProp(c_Prompt,
					delegate(C1WriterBase w, T o)
						{
							w.WriteIfNotNullOrEmpty(c_Prompt, o.Prompt);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.Prompt = r.ReadString();
						});

				RegisterProp(c_ParameterType,
					 delegate(C1WriterBase w, T o)
						 {
							 w.WriteEnum<ParameterType>(c_ParameterType, o.DataType, c_DefDataType);
						 },
					 delegate(C1ReaderBase r, T o)
						 {
							 o.DataType = r.ReadEnum<ParameterType>();
						 });

				RegisterProp(c_MaxLength,
					delegate(C1WriterBase w, T o)
						{
							w.WriteInt(c_MaxLength, o.MaxLength, c_DefMaxLength);
						},
					delegate(C1ReaderBase r, T o)
						{
							o.MaxLength = r.ReadInt();
						});
			}
		}
		/// <summary>
		/// Virtual, so a derived class can return a table with more properties; Serialize and
		/// Deserialize both go through it.
		/// </summary>
		protected virtual IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		public Parameter()
		{
		}

		/// <summary>
		/// Called after every real property change; it does nothing here and is for derived classes
		/// to override.
		/// </summary>
		protected virtual void OnPropertyChanged()
		{
		}

		public new ParameterCollection Owner
		{
			get { return (ParameterCollection)base.Owner; }
		}

		/// <summary>
		/// Looks two levels up the ownership chain and gives null if there is no owning collection
		/// or if that collection's owner is not a C1DocumentSource.
		/// </summary>
		public C1DocumentSource DocumentSource
		{
			get { return Owner != null ? Owner.Owner as C1DocumentSource : null; }
		}

		/// <summary>
		/// Indicates whether the parameter can be null. If true, the parameter will be optional in the UI prompting the user for parameter values.
		/// </summary>
		[C1Category("Behavior"), C1Description("Parameter.Nullable", "Indicates whether the parameter can be null. If true, the parameter will be optional in the UI prompting the user for parameter values.")]
		[DefaultValue(c_DefNullable)]
		public bool Nullable
		{
			get { return Utils.GetFlag(_flags, c_flgNullable); }
			set
			{
				// The early return skips the change hook when the value is assigned again
				// unchanged; every setter below follows the same pattern.
				if (Nullable == value) return;
				Utils.SetFlag(ref _flags, c_flgNullable, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether the parameter can be an empty string. Used only if the DataType of the parameter is String.
		/// </summary>
		[C1Category("Behavior"), C1Description("Parameter.AllowBlank", "Indicates whether the parameter can be an empty string. Used only if the DataType of the parameter is String.")]
		[DefaultValue(c_DefAllowBlank)]
		public bool AllowBlank
		{
			get { return Utils.GetFlag(_flags, c_flgAllowBlank); }
			set
			{
				if (AllowBlank == value) return;
				Utils.SetFlag(ref _flags, c_flgAllowBlank, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether this parameter can be used to pass multiple values.
		/// </summary>
		[C1Category("Behavior"), C1Description("Parameter.MultiValue", "Indicates whether this parameter can be used to pass multiple values.")]
		[DefaultValue(c_DefMultiValue)]
		public bool MultiValue
		{
			get { return Utils.GetFlag(_flags, c_flgMultiValue); }
			set
			{
				if (MultiValue == value) return;
				Utils.SetFlag(ref _flags, c_flgMultiValue, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether this parameter should be hidden from user interface.
		/// </summary>
		[C1Category("Behavior"), C1Description("Parameter.Hidden", "Indicates whether this parameter should be hidden from user interface.")]
		[DefaultValue(c_DefHidden)]
		public bool Hidden
		{
			get { return Utils.GetFlag(_flags, c_flgHidden); }
			set
			{
				if (Hidden == value) return;
				Utils.SetFlag(ref _flags, c_flgHidden, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The prompt shown to the user when asking to enter a value for the parameter.
		/// </summary>
		[C1Category("Appearance"), C1Description("Parameter.Prompt", "The prompt shown to the user when asking to enter a value for the parameter.")]
		[DefaultValue(null)]
		public string Prompt
		{
			get { return _prompt; }
			set
			{
				if (_prompt == value) return;
				_prompt = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the allowed values for the parameter.
		/// </summary>
		public LabeledValues AllowedValues
		{
			get { return _allowedValues; }
			[System.Reflection.Obfuscation(Exclude = true)]
			[DoNotObfuscate]
			internal set { _allowedValues = value; }
		}

		/// <summary>
		/// The value of the parameter.
		/// </summary>
		[C1Category("Data"), C1Description("Parameter.Value", "The value of the parameter.")]
		[DefaultValue(null)]
		public object Value
		{
			get { return _value; }
			set
			{
				// Whether the assignment is a no-op is decided by Utils.AreObjectsEqual, not by
				// reference identity.
				if (Utils.AreObjectsEqual(_value, value)) return;
				_value = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The data type of the parameter.
		/// </summary>
		[C1Category("Data"), C1Description("Parameter.DataType", "The data type of the parameter.")]
		[DefaultValue(c_DefDataType)]
		public ParameterType DataType
		{
			get { return _dataType; }
			set
			{
				if (_dataType == value) return;
				_dataType = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If DataType is set to ParameterType.String, specifies the maximum length of the string parameter value (0 means unlimited).
		/// </summary>
		[C1Category("Appearance"), C1Description("Parameter.MaxLength", "Specifies the maximum length of a string parameter (0 means unlimited length).")]
		[DefaultValue(c_DefMaxLength)]
		public int MaxLength
		{
			get { return _maxLength; }
			set
			{
				if (_maxLength == value) return;
				_maxLength = value;
				OnPropertyChanged();
			}
		}

		#region OwnedObject overrides
		public override object CreateSame()
		{
			return new Parameter();
		}

		/// <summary>
		/// Copies the fields directly and not through the setters, so OnPropertyChanged is not
		/// raised. Name is not copied, and the allowed-values list and any array value end up
		/// shared with the source.
		/// </summary>
		public override void AssignFrom(object source)
		{
			Parameter src = source as Parameter;
			if (src != null)
			{
				_value = src._value;
				_dataType = src._dataType;
				_flags = src._flags;
				_prompt = src._prompt;
				_allowedValues = src._allowedValues;
				_maxLength = src._maxLength;
			}
		}
		#endregion

		/// <summary>
		/// If the allowed values are not yet known, asks the owning document source to validate
		/// parameters, which may fill them in. Without an owner, or if they are still unknown
		/// afterwards, Value is left unchanged.
		/// </summary>
		public void SelectAllValues()
		{
			if (AllowedValues == null)
				DocumentSource?.ValidateParameters();
			if (AllowedValues == null)
				return;
			// For allowed values (1, "A") and (2, "B"), Value becomes the new array {1, 2}; the
			// labels are dropped.
			object[] allowedValues = new object[AllowedValues.Count];
			for (int i = 0; i < AllowedValues.Count; i++)
				allowedValues[i] = AllowedValues[i].Value;
			// Goes through the setter, so the change hook runs whenever the new array is not equal
			// to the current value.
			Value = allowedValues;
		}
		#region IC1Serializable
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}
		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}
		/// <summary>
		/// Does nothing here; properties are read by Deserialize through the property table.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion
	}

	/// <summary>
	/// A named collection of parameters; it owns each Parameter, which reaches its document source
	/// through this collection's owner.
	/// </summary>
	public class ParameterCollection : NamedCollection<Parameter>
	{
		/// <summary>
		/// Returns true as soon as any parameter is not hidden; for an empty collection it returns
		/// false.
		/// </summary>
		public bool ContainsVisibleParameters()
		{
			foreach (Parameter p in this)
			{
				if (!p.Hidden)
					return true;
			}
			return false;
		}
	}
}
