using System;
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
	/// <summary>
	/// Represents a visual primitive.
	/// </summary>
	public abstract class VisualPrimitive : INotifyPropertyChanged, IC1Serializable, ICloneableObject, ICloneable
	{
		#region Utilities
		internal abstract IC1PropsTable GetPropsTable();

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract int GetHashCodeInt();

		public abstract VisualPrimitive CreateSame();

		public abstract void AssignFrom(VisualPrimitive source);

		/// <summary>
		/// Compares current primitive with the specified one.
		/// </summary>
		/// <param name="v">Primitive to compare.</param>
		/// <returns>Returns <c>true</c> if primitives are similar; otherwise returns <c>false</c>.</returns>
		public abstract bool Compare(VisualPrimitive v);

		internal virtual void Serialize(C1WriterBase writer)
		{
			// The subclass's props table decides which properties are written, so each subclass
			// must return a table for its own type.
			GetPropsTable().Serialize(writer, this);
		}

		internal virtual void Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}
        #endregion

		#region INotifyPropertyChanged
		/// <summary>
		/// Provides notification when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Changed property name.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region IC1Serializable Interface Implementation
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			Serialize(writer);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			Deserialize(reader);
		}

		/// <summary>
		/// Intentionally empty; properties are read through the props table in Deserialize.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion

		#region Interface Implementation
		/// <summary>
		/// Clones itself.
		/// </summary>
		/// <returns>Returns cloned object.</returns>
		public VisualPrimitive Clone()
		{
			// CreateSame must return an instance of the same type, or AssignFrom may drop the
			// values (Line ignores a non-Line source).
			VisualPrimitive clone = CreateSame();
			clone.AssignFrom(this);
			return clone;
		}

		/// <summary>
		/// Compares the specified primitives.
		/// </summary>
		/// <param name="x">First primitive to compare.</param>
		/// <param name="y">Second primitive to compare.</param>
		/// <returns>Returns <c>true</c> if primitives are similar; otherwise returns <c>false</c>.</returns>
		public static bool Compare(VisualPrimitive x, VisualPrimitive y)
		{
			// Reference equality also covers two nulls; if only one side is null the result is
			// false.
			if (x == y)
				return true;
			return x != null && y != null && x.Compare(y);
		}
		#endregion

		#region ICloneableObject Interface Implementation
		object ICloneableObject.CreateSame() { return CreateSame(); }
		/// <summary>
		/// The cast throws InvalidCastException when the source is not a VisualPrimitive.
		/// </summary>
		void ICloneableObject.AssignFrom(object source) { AssignFrom((VisualPrimitive)source); }
		#endregion

		#region ICloneable interface implementation
		object ICloneable.Clone() { return Clone(); }
		#endregion

		#region PropsTable

		/// <summary>
		/// Serializable properties table of <see cref="VisualPrimitive"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PropsTable<T> : C1PropsTable<T>
			where T : VisualPrimitive
		{
		}
		#endregion
	}
}
