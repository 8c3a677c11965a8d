/*
 * Keeps one ExporterOptions object for each registered export provider whose PreferredOrdinal is
 * zero or more, plus a default format key, and exposes them to designer serialization and the
 * property grid. The constructor builds the list once; every lookup (by index, provider, provider
 * type or format key) then scans it in order and returns the first match. The Content property
 * saves only the options that report ShouldSerialize, and restoring merges saved entries back into
 * the existing objects by format key rather than replacing the list. The nested TypeConverter
 * builds the grid's property list with the default provider first and one descriptor per exporter
 * options, and DefaultProviderTypeConverter maps providers to and from their format key strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;

using C1.FenleVel.Export;

namespace C1.Win.FenleVel
{
	#region ExportOptions class
	/// <summary>
	/// The nested TypeConverter replaces the normal reflected properties with a default-provider
	/// entry followed by one entry per exporter.
	/// </summary>
	[TypeConverter(typeof(C1.Win.FenleVel.ExportOptions.TypeConverter))]
	public class ExportOptions
	{
		/// <summary>
		/// Filled only by the constructor among the shown members, so positions here are the
		/// indexes used by this[int], IndexByExportProvider and IndexByExportProviderFormatKey.
		/// </summary>
		private ArrayList _options = new ArrayList();
		/// <summary>
		/// An empty key means no default has been chosen; ShouldSerialize treats it as nothing to
		/// save.
		/// </summary>
		private string _defaultFormatKey = string.Empty;

		#region ctor
		//------------------------------------------------------------------------
		public ExportOptions()
		{
			// Null registry entries and providers with a negative PreferredOrdinal get no options
			// object; GetStandardValues applies the same filter, so the grid's choices match this
			// list.
			foreach (ExportProvider prototype in ExportProviders.RegisteredProviders)
			{
				if (prototype != null)
				{
					if (prototype.PreferredOrdinal >= 0)
						this._options.Add(new ExporterOptions(prototype));
				}
			}
		}
		//------------------------------------------------------------------------
		#endregion

		#region Children access
		//------------------------------------------------------------------------
		/// <summary>
		/// Saves form of options array that can be serialized.
		/// </summary>
		/// <returns></returns>
		private ExporterOptions[] SaveToSerializableArray()
		{
			// count of values that must be serialized
			int count = 0;
			// Two passes over the list: the first counts entries so the array can be sized
			// exactly, the second fills it, so ShouldSerialize must return the same answer in both
			// passes or the array is left short or overrun.
			for (int i = 0; i < this.Count; i++)
				if (this[i].ShouldSerialize())
					count++;
			ExporterOptions[] res = new ExporterOptions[count];
			// store data
			int pos = 0;
			for (int i = 0; i < this.Count; i++)
				if (this[i].ShouldSerialize())
					res[pos++] = this[i];
			return res;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Restore all options from supplied array.
		/// </summary>
		/// <param name="value"></param>
		private void RestoreFromSerializableArray(ExporterOptions[] value)
		{
			// Entries are matched by format key, not by position, so a change in provider
			// registration order does not put saved settings on the wrong exporter; value itself
			// must not be null.
			foreach (ExporterOptions o in value)
			{
				if (o.ExportProvider != null)
				{
					// Saved entries whose key matches no current option, for example a provider
					// that was filtered out or not registered, are dropped without notice.
					int pos = this.IndexByExportProviderFormatKey(o.ExportProvider.FormatKey);
					if (pos != -1)
						this[pos].AssignFrom(o);
				}
			}
		}
		//------------------------------------------------------------------------
		#endregion

		#region ShouldSerialize, Reset
		//------------------------------------------------------------------------
		/// <summary>
		/// Determines whether the object should persist its state.
		/// </summary>
		/// <returns>True if state must be persisted; otherwise false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool ShouldSerialize()
		{
			// A chosen default key on its own is enough to persist the object, even when every
			// exporter is still at its defaults.
			if (!string.IsNullOrEmpty(this.DefaultFormatKey))
				return true;
			foreach (object o in this._options)
				if (((ExporterOptions)o).ShouldSerialize())
					return true;
			return false;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Resets the option settings of all exporters to their default values.
		/// </summary>
		public void Reset()
		{
			// Only the per-exporter settings are reset; DefaultFormatKey keeps its value.
			foreach (object o in this._options)
				((ExporterOptions)o).Reset();
		}
		//------------------------------------------------------------------------
		#endregion

		#region Export options access
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the index of the speciied exporter options.
		/// </summary>
		/// <param name="exportProvider">
		///		The exportProvider value.
		///	</param>
		/// <returns></returns>
		public int IndexByExportProvider(ExportProvider exportProvider)
		{
			// Returns the position of the first option whose provider compares equal with ==, or
			// -1 when none does.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ExportProvider == exportProvider)
					return i;
			}
			return -1;
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the index of the exporter option.
		/// </summary>
		/// <param name="exportProviderFormatKey">
		///		The export providers format value.
		///	</param>
		/// <returns></returns>
		public int IndexByExportProviderFormatKey(string exportProviderFormatKey)
		{
			for (int i = 0; i < Count; i++)
			{
				// String == is an ordinal, case-sensitive comparison, so "PDF" does not match
				// "pdf"; if two options share a key, the first one wins.
				if (this[i].ExportProvider.FormatKey == exportProviderFormatKey)
					return i;
			}
			return -1;
		}
		//------------------------------------------------------------------------
		#endregion

		#region Properties
		//------------------------------------------------------------------------
		/// <summary>
		/// Gets/sets defalult export format key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue("")]
		public string DefaultFormatKey
		{
			get
			{
				return this._defaultFormatKey;
			}
			set
			{
				this._defaultFormatKey = value;
			}
		}
		//------------------------------------------------------------------------

		/// <summary>
		/// Gets/sets default export provider.
		/// </summary>
		[TypeConverter(typeof(C1.Win.FenleVel.ExportOptions.DefaultProviderTypeConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExportProvider DefaultProvider
		{
			get
			{
				// The key is resolved on every read, so a key that matches no option gives null
				// here even though DefaultFormatKey stays set.
				ExporterOptions o = this[this.DefaultFormatKey];
				return o != null ? o.ExportProvider : null;
			}
			set
			{
				// Only the provider's key is stored, so a provider outside the options list is
				// accepted; the getter then returns null for it.
				if (value != null)
					this.DefaultFormatKey = value.FormatKey;
				else
					this.DefaultFormatKey = string.Empty;
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the number of Exporter options.
		///	</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count
		{
			get
			{
				return this._options.Count;
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the Exporter options with the specified index.
		/// </summary>
		/// <param name="index">
		///		Index of the exporter options.
		///	</param>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExporterOptions this[int index]
		{
			get
			{
				return (ExporterOptions)this._options[index];
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the exporter options with the specified type.
		/// </summary>
		/// <param name="exportProviderType">
		///		The export provider type.
		///	</param>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExporterOptions this[Type exportProviderType]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					// IsInstanceOfType also matches subclasses, so asking for a base provider type
					// returns the first option whose provider derives from it.
					if (exportProviderType.IsInstanceOfType(this[i].ExportProvider))
						return this[i];
				}
				return null;
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the exporter options with the specified format key.
		/// </summary>
		/// <param name="exportProviderFormatKey">
		///		The export provider format key.
		///	</param>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExporterOptions this[String exportProviderFormatKey]
		{
			get
			{
				// Gives null instead of throwing when the key is unknown, so callers must check
				// the result.
				int pos = this.IndexByExportProviderFormatKey(exportProviderFormatKey);
				if (pos == -1)
					return null;
				return this[pos];
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Used for serialization.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Description("Used for serialization.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ExporterOptions[] Content
		{
			// The getter builds a new array on each read, and the setter changes the existing
			// option objects in place instead of replacing the list.
			get { return this.SaveToSerializableArray(); }
			set { this.RestoreFromSerializableArray(value); }
		}
		//------------------------------------------------------------------------
		#endregion

		#region Type Converters
		//------------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected class DefaultProviderTypeConverter : System.ComponentModel.TypeConverter
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsValid(ITypeDescriptorContext context, object o)
			{
				return o is ExportProvider;
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
					return true;
				return base.CanConvertFrom(context, type);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
					return true;
				return base.CanConvertTo(context, type);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object o)
			{
				// Looks the key up in the provider registry, not in this options list, so the
				// PreferredOrdinal filter used elsewhere is not applied on this path.
				if (o.GetType() == typeof(string))
				{
					string exportProv = (string)o;
					return ExportProviders.RegisteredProviders.FindExportProviderByFormatKey(exportProv);
				}
				return base.ConvertFrom(context, culture, o);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object o, Type type)
			{
				if (type == typeof(string))
				{
					// A null value, or one that is not an ExportProvider, becomes an empty string,
					// which is the same key that means no default.
					ExportProvider exportProv = o as ExportProvider;
					if (exportProv == null)
						return string.Empty;
					return exportProv.FormatKey;
				}
				return base.ConvertTo(context, culture, o, type);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// Applies the same null and PreferredOrdinal filter as the ExportOptions
				// constructor, so every offered provider has a matching options entry.
				List<ExportProvider> exportProviders = new List<ExportProvider>();
				foreach (ExportProvider exportProvider in ExportProviders.RegisteredProviders)
				{
					if (exportProvider != null)
						if (exportProvider.PreferredOrdinal >= 0)
							exportProviders.Add(exportProvider);
				}
				return new TypeConverter.StandardValuesCollection(exportProviders);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				// Exclusive standard values make the grid show a fixed drop-down list with no
				// free-text entry.
				return true;
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			//------------------------------------------------------------------------
		}
		//------------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : System.ComponentModel.TypeConverter
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				return base.ConvertTo(context, culture, value, type);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributeFilter)
			{
				// The array holds Count + 1 descriptors: slot 0 is the default provider and slots
				// 1..Count follow the options list order. attributeFilter is not applied. For
				// example, with three options the collection holds four descriptors.
				ExportOptions options = (ExportOptions)value;
				// loading properties' descriptors
				PropertyDescriptor[] pc = new PropertyDescriptor[options.Count + 1];
				// make default provider
				{
					System.Attribute[] attrs = new System.Attribute[2];
					attrs[0] = new TypeConverterAttribute(typeof(DefaultProviderTypeConverter));
					attrs[1] = new DescriptionAttribute(Strings.Export.DefaultProviderDesc);

					pc[0] = new DefaultProviderPropertyDescriptor(attrs, context);
				}
				// export options
				int pos = 1;
				for (int i = 0; i < options.Count; i++)
				{
					System.Attribute[] attrs = new System.Attribute[2];
					// The description is filled in from the provider's FormatName, while the
					// descriptor's name comes from its FormatKey.
					attrs[0] = new DescriptionAttribute(string.Format(Strings.Export.OptionsForExporterFmt, options[i].ExportProvider.FormatName));
					// RefreshProperties.All makes the grid query the whole property list again
					// after this entry changes.
					attrs[1] = new RefreshPropertiesAttribute(RefreshProperties.All);

					pc[pos++] = new ExporterOptionsPropertyDescriptor(options[i], attrs, context);
				}
				return new PropertyDescriptorCollection(pc);
			}
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			//------------------------------------------------------------------------
			#region DefaultProviderPropertyDescriptor
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected class DefaultProviderPropertyDescriptor : SimplePropertyDescriptor
			{
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public DefaultProviderPropertyDescriptor(Attribute[] attributes,
					ITypeDescriptorContext context)
					: base(typeof(ExportOptions), "\t" + "DefaultProvider", typeof(ExportProvider), attributes)
				{
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override bool CanResetValue(object component)
				{
					// Resetting sets DefaultProvider to null, which stores the empty key.
					return true;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override void ResetValue(object component)
				{
					((ExportOptions)component).DefaultProvider = null;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override bool ShouldSerializeValue(object component)
				{
					// Persisted only when the stored key resolves to an option, so a key naming a
					// provider that is not in the list is not written through this descriptor.
					return ((ExportOptions)component).DefaultProvider != null;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override object GetValue(object component)
				{
					return ((ExportOptions)component).DefaultProvider;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override void SetValue(object component, object value)
				{
					((ExportOptions)component).DefaultProvider = (ExportProvider)value;
				}
				//------------------------------------------------------------------------
			}
			//------------------------------------------------------------------------
			#endregion

			#region ExporterOptionsPropertyDescriptor
			//------------------------------------------------------------------------
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected class ExporterOptionsPropertyDescriptor : SimplePropertyDescriptor
			{
				/// <summary>
				/// Bound to one options object when the descriptor is built; Get, Reset and
				/// ShouldSerialize use it and ignore the component argument.
				/// </summary>
				private ExporterOptions _exporterOptions;
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public ExporterOptionsPropertyDescriptor(
					ExporterOptions exporterOptions,
					Attribute[] attributes,
					ITypeDescriptorContext context)
					: base(typeof(ExportOptions), exporterOptions.ExportProvider.FormatKey,
						typeof(ExporterOptions), attributes)
				{
					this._exporterOptions = exporterOptions;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override bool CanResetValue(object component)
				{
					return true;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override void ResetValue(object component)
				{
					// Resets only this exporter's settings and leaves the default provider as it
					// is.
					this._exporterOptions.Reset();
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override bool ShouldSerializeValue(object component)
				{
					// Defers to the options object, matching the per-item test used by
					// SaveToSerializableArray.
					return this._exporterOptions.ShouldSerialize();
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override object GetValue(object component)
				{
					// Returns the live options object, so edits made in the grid's expanded view
					// change it directly; SetValue does nothing, so assigning a whole object
					// through the grid has no effect.
					return this._exporterOptions;
				}
				//------------------------------------------------------------------------
				[EditorBrowsable(EditorBrowsableState.Never)]
				public override void SetValue(object component, object value)
				{
				}
				//------------------------------------------------------------------------
			}
			//------------------------------------------------------------------------
			#endregion
		}
		//------------------------------------------------------------------------
		#endregion
	}
	#endregion
}
