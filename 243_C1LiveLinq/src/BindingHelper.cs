/*
 * Helpers that connect LiveLinq's change notifications to data binding. They turn SourceChangeType
 * and collection-changed events into PropertyChanged and ListChanged events, copy the main
 * settings of a WPF Binding, and keep a collection view's current item across an operation. The
 * handler-taking methods do nothing when the handler is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq
{
	[SmartAssembly.Attributes.DoNotObfuscateType,
	SmartAssembly.Attributes.DoNotPruneType]
	internal static class BindingHelper
	{
		/// <summary>
		/// Shared, immutable event arguments reused for every notification, so no new object is
		/// allocated per raise.
		/// </summary>
		private static readonly PropertyChangedEventArgs itemsChanged = new PropertyChangedEventArgs("Item[]");
		private static readonly PropertyChangedEventArgs countChanged = new PropertyChangedEventArgs("Count");

		public static void RaiseNotifyPropertyChanged(PropertyChangedEventHandler handler, object sender, SourceChangeType changeType)
		{
			if (handler == null)
				return;
			handler(sender, itemsChanged);
			// "Item[]" is always raised, because contents change with every change type; "Count"
			// is skipped only for Modify, which leaves the number of items unchanged.
			if (changeType != SourceChangeType.Modify)
				handler(sender, countChanged);
		}

		public static void RaiseNotifyPropertyChanged<T>(PropertyChangedEventHandler handler, object sender, SourceChangeEventArgs<T> e)
		{
			RaiseNotifyPropertyChanged(handler, sender, e.ChangeType);
		}

		public static void RaiseListChanged(ListChangedEventHandler handler, object sender, NotifyCollectionChangedEventArgs e)
		{
			if (handler == null)
				return;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Replace:
					// Items added or replaced are reported one event each, at consecutive indices
					// starting at NewStartingIndex.
					var index = e.NewStartingIndex;
					var changedType = e.Action==NotifyCollectionChangedAction.Add ? ListChangedType.ItemAdded : ListChangedType.ItemChanged;
					foreach (var newItem in e.NewItems)
						handler(sender, new ListChangedEventArgs(changedType, index++));
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (var oldItem in e.OldItems)
						handler(sender, new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex));
					break;
				case NotifyCollectionChangedAction.Move:
					var newStartingIndex = e.NewStartingIndex;
					var oldStartingIndex = e.OldStartingIndex;
					foreach (var oldItem in e.NewItems)
						handler(sender, new ListChangedEventArgs(ListChangedType.ItemMoved, newStartingIndex++, oldStartingIndex++));
					break;
				default:
					// Reset, and any other action, becomes a single Reset event with index -1.
					handler(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
					break;
			}
		}

		internal static ReadOnlyCollection<ItemPropertyInfo> ToItemPropertyInfos(this PropertyDescriptorCollection propertyDescriptors)
		{
			return propertyDescriptors.Cast<PropertyDescriptor>().Select(p => new ItemPropertyInfo(p.Name, p.PropertyType, p)).ToList().AsReadOnly();
		}

		internal static Binding CloneBinding(Binding binding)
		{
			// A binding without a path becomes a path-less Binding rather than one with an empty
			// path.
			var result = binding.Path == null ? new Binding() : new Binding(binding.Path.Path);
			result.Mode = binding.Mode;
			result.Converter = binding.Converter;
			// A missing culture is replaced with the culture current at clone time.
			result.ConverterCulture = binding.ConverterCulture ?? System.Globalization.CultureInfo.CurrentCulture;
			result.ConverterParameter = binding.ConverterParameter;
			result.NotifyOnValidationError = binding.NotifyOnValidationError;
			if (binding.Source != null)
				result.Source = binding.Source;
			result.ValidatesOnExceptions = binding.ValidatesOnExceptions;
			result.ValidatesOnDataErrors = binding.ValidatesOnDataErrors;
			result.UpdateSourceTrigger = binding.UpdateSourceTrigger;
			return result;
		}

		/// <summary>
		/// Preserves the current item, restores it by current position should it be lost.
		/// </summary>
		/// <param name="view"></param>
		/// <returns></returns>
		internal static IDisposable PreserveCurrentItem(this ICollectionView view)
		{
			// When there is no current item there is nothing to restore, so the returned object
			// does nothing on dispose.
			if (view.IsCurrentAfterLast || view.IsCurrentBeforeFirst)
				return Disposable.Empty;
			var item = view.CurrentItem;
			var pos = view.CurrentPosition;
			// On dispose the view goes back to the saved item if it is still present; otherwise,
			// or when the item was null, it moves to the saved position.
			return Disposable.Create(() =>
			{
				if (item != null)
					if (view.MoveCurrentTo(item))
						return;
				view.MoveCurrentToPosition(pos);
			});
		}
	}
}
