#pragma warning disable CA1806 // Do not ignore method results

using System.Reflection;
using C1.TalreNex.Serialization;
using C1.TalreNex.NativeSerialization;
using System.Xml.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents the main part of a <see cref="C1PrintDocument"/>, containing the main contents of the document.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DocumentBody : ICollectionOwner, IC1NativeSerializable
	{
		#region Constructors

		/// <summary>
		/// Used only by deserialization; the document is then set from the parent object.
		/// </summary>
		private DocumentBody()
		{
		}

		internal DocumentBody(C1PrintDocument document)
		{
			_document = document;
		}
		
		#endregion
		
		#region Native Serialization

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidChildren = c_pidFirst;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// An empty or null collection writes nothing, and reads back as null children.
			writer.WriteListPropIfNotEmpty(c_pidChildren, _children, OwnedCollectionBaseSerializer.Instance, false);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// The parent object on reading must be the C1PrintDocument, or the cast throws.
			_document = (C1PrintDocument)reader.Serializer.ParentObject;
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidChildren:
					// The existing collection is passed so that reading can fill it in place
					// rather than replace it.
					_children = (RenderObjectCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(RenderObjectCollection));
					break;
			}
		}
		
		#endregion
		
		#region Data

		[C1ParentReference]
		private C1PrintDocument _document;

		[XmlElement("Children"), C1CollectionSerialization(false, true), C1TypeSerialization(C1TypeSerializationEnum.None)]
		private RenderObjectCollection _children;

		#endregion
		#region OM

		internal void Clear()
		{
			if (_children != null)
			{
				// Detaches the collection first so that its items no longer report this body as
				// owner.
				_children.Owner = null;
				_children = null;
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// Represents a <see cref="C1PrintDocument"/> object.
		/// </summary>
		public C1PrintDocument Document
		{
			get { return _document; }
		}

		/// <summary>
		/// Represents stacking algorithm for the document body.
		/// </summary>
		public StackingRulesEnum Stacking
		{
			// Throws if the body has no document, as with the parameterless constructor before
			// deserialization.
			get { return _document.Stacking; }
		}

		/// <summary>
		/// Represents whether the output window has <see cref="RenderObjectCollection"/> object or not.
		/// </summary>
		public bool HasChildren
		{
			// Checks the field so that asking never creates an empty collection.
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>
		/// Represents output window object collection.
		/// </summary>
		public RenderObjectCollection Children
		{
			get
			{
				// Created on first access with this body as owner, so inserts raise OnInsert here.
				if (_children == null)
					_children = new RenderObjectCollection(this);
				return _children;
			}
		}

		#endregion

		#region ICollectionOwner Members

		/// <summary>
		/// Implement of <see cref="ICollectionOwner.OnClear(object)"/> event.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		/// <summary>
		/// Implement of the <see cref="ICollectionOwner.OnClearComplete(object)" /> event.
		/// </summary>
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		/// <summary>
		/// Implement of the <see cref="ICollectionOwner.OnInsert(object, int, object)" /> event.
		/// </summary>
		/// <param name="sender">Owner.</param>
		/// <param name="index">The index, at which we insert item.</param>
		/// <param name="item">Inserted item.</param>
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
			// Only items inserted into the body's own children get this document; other senders
			// are ignored.
			if (sender == _children)
			{
				((RenderObject)item).SetDocument(_document);
			}
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion

		#region IC1NativeSerializable Members

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
		#endregion
	}
}
