/*
 * Supporting types for the XML serializer: event arguments for long operations, a list-backed
 * stack, a two-object pair, a table-driven type/name encoder and two attributes that mark members
 * with serialization hints. The encoder resolves types in both directions through one shared
 * two-column array.
 */
using System;
using System.Xml;
using System.Collections;

namespace C1.Win.TrueDBGrid.Util.Xml.Serialization
{
#region Collection Serializers

    #region LongOpInProgressArgs
    /// <summary>
    /// Argument for <see cref="XmlSerializer.LongOpInProgress"/> event.
    /// </summary>
    public class LongOpInProgressArgs : EventArgs
    {
        public bool CancelIfPossible;
    }
    #endregion

    #region C1Stack

    /// <summary>
    /// The end of the list is the top of the stack, so Push and Pop work at the tail without
    /// shifting elements.
    /// </summary>
    public class C1Stack : ArrayList
    {
        public void Push(object o)
        {
            this.Add(o);
        }

        /// <summary>
        /// On an empty stack the index is -1, and the ArrayList indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object Pop()
        {
            int c = this.Count - 1;
            object top = this[c];
            this.RemoveAt(c);
            return top;
        }

        /// <summary>
        /// Returns null when the stack is empty instead of throwing, so a pushed null and an empty
        /// stack look the same here.
        /// </summary>
        public object Peek()
        {
            int c = this.Count - 1;
            if (c >= 0)
            {
                return this[c];
            }
            return null;
        }
        public object Top
        {
            get { return this.Peek(); }
        }
        public int Length
        {
            get { return this.Count; }
        }
        public bool IsEmpty
        {
            get { return this.Count == 0; }
        }
        public bool IsIndexInBounds(int idx)
        {
            return (idx >= 0 && idx < Count);
        }
	}
#endregion

	#region Pair class


	public class Pair
	{
		private object _first;
		private object _second;

		
		public object First
		{
			get { return _first; }
			set { _first = value;}
		}

		public object Second
		{
			get { return _second; }
			set { _second = value;}
		}
		
		public Pair()
		{
			_first = null;
			_second = null;
		}

		public Pair(object first, object second)
		{
			_first = first;
			_second = second;
		}
	}

	#endregion

	#region MemberTypeEncoderHelper
	
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		/// <summary>
		/// Each row pairs a Type in column 0 with its string name in column 1.
		/// </summary>
		private object[,] _namedTypes;

		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
			for (Int32 i = _namedTypes.GetLowerBound(0) ; i < _namedTypes.GetUpperBound(0) ; i++)
			{
			}

		}


		#region IMemberTypeEncoder Members

		/// <summary>
		/// Compares the exact runtime type, so a subclass of a listed type is not matched. The
		/// first matching row wins, and null means no match. Example: with row {typeof(int), "i"},
		/// TypeToString(5) returns "i".
		/// </summary>
		public string TypeToString(object o)
		{
			for (Int32 i = _namedTypes.GetLowerBound(0) ; i <= _namedTypes.GetUpperBound(0); i++)
			{
				if ((System.Type)_namedTypes[i,0] == o.GetType())
				{
					return (string)_namedTypes[i,1];
				}
			}
			return null;
		}

		/// <summary>
		/// Uses C# string ==, an ordinal case-sensitive comparison, so "I" does not find a row
		/// named "i"; the first matching row wins, and unknown names give null.
		/// </summary>
		public Type StringToType(string str)
		{
			for (Int32 i = _namedTypes.GetLowerBound(0) ; i <= _namedTypes.GetUpperBound(0); i++)
			{
				if ((string)_namedTypes[i,1] == str)
				{
					return (Type)_namedTypes[i,0];
				}
			}
			return null;
		}

		#endregion
	}
		#endregion

	#region "Attributes"

    /// <summary>
    /// Attribute that is used to control serialization.
    /// <para>You can serialize by value/reference or ignore property/field with this attribute.</para>
    /// <para>See <see cref="TypeSerialization"/> for details.</para>
    /// </summary>
	[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple=false)]
	public class TypeSerializationAttribute : Attribute
	{
        /// <summary>
        /// Read back through the TypeSerialization property and ToString, which returns the enum
        /// member's name.
        /// </summary>
        private TypeSerialization _type;
	
		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_type = ts;
		}

		public TypeSerialization TypeSerialization
		{
			get { return _type; }
		}

	
		public override string ToString()
		{
			return _type.ToString();
		}

	}

    /// <summary>
    /// Used to specify the type of elements of heterogeneous collection (ArrayList, HashTable).
    /// <para>Sometimes collection could not be recognized because Count property is 0 and thus serialization is empty.</para>
    /// </summary>
	[AttributeUsage( AttributeTargets.Property|AttributeTargets.Field, AllowMultiple=false) ]
	public class CollectionElementTypeAttribute : Attribute
	{
        private Type _type;
	
		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}

		public Type CollectionElementType
		{
			get { return _type; }
		}

	}

	#endregion
}
#endregion
