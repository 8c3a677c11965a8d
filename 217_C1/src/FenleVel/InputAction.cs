#if CLIENTSIDE
extern alias WinControls;
#endif

using System;
using System.ComponentModel;
using C1.FenleVel.NativeSerialization;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FenleVel;
using System.Collections;
using WinForms = System.Windows.Forms;
using System.Windows.Forms;

namespace C1.FenleVel
{
    /// <summary>Represents an input action.</summary>
    [C1ClassSerialization(PartialSerializationSupported = true)]
    public class InputAction : C1.FenleVel.NativeSerialization.IC1NativeSerializable
    {
		#region Constants

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

		private const int c_pidUserAction = c_pidFirst;
		private const int c_pidActionHandler = c_pidFirst + 1;

		#endregion

		#region Fields

		[XmlAttribute("UserAction"), DefaultValue(UserActionEnum.Click)]
		private UserActionEnum _userAction;

		[XmlElement("ActionHandler")]
		private ActionHandlerBase _actionHandler;

		#endregion
		
		#region Object model

		/// <summary>
		/// Initializes a new instance of the <see cref="InputAction"/> class.
		/// </summary>
		public InputAction()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InputAction"/> class.
		/// </summary>
		/// <param name="userAction">Specifies the user action.</param>
		/// <param name="actionHandler">Specifies the action handler.</param>
		public InputAction(UserActionEnum userAction, ActionHandlerBase actionHandler)
		{
			_userAction = userAction;
			_actionHandler = actionHandler;
		}

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteEnumProp(c_pidUserAction, (long)_userAction, (long)UserActionEnum.Click);
			writer.WriteObjectPropIfNotNull(c_pidActionHandler, _actionHandler, false);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidUserAction:
					_userAction = (UserActionEnum)reader.ReadEnum();
					break;

				case c_pidActionHandler:
					_actionHandler = (ActionHandlerBase)reader.ReadObject(_actionHandler);
					break;
			}
		}

		/// <summary>
		/// Assigns this instance to be a copy of some source object.
		/// </summary>
		/// <param name="source">Source object.</param>
        public virtual void AssignFrom(InputAction source)
        {
			_userAction = source._userAction;
			_actionHandler = source._actionHandler;
        }

		/// <summary>
		/// Gets or sets the user action.
		/// </summary>
		public UserActionEnum UserAction
		{
			get { return _userAction; }
			set { _userAction = value; }
		}

		/// <summary>
		/// Gets or sets the action handler.
		/// </summary>
		public ActionHandlerBase ActionHandler
		{
			get { return _actionHandler; }
			set { _actionHandler = value; }
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion
    }

	//---------------------------------------------------------------------------

    /// <summary>A strongly typed collection of <see cref="InputAction"/> objects.</summary>
    public class InputActionCollection : CollectionBase
    {
        /// <summary>Adds an input action to this collection. </summary>
        /// <param name="inputAction">The input action.</param>
        public int Add(InputAction inputAction)
        {
            return InnerList.Add(inputAction);
        }

        /// <summary>Adds an input action to this collection. </summary>
		/// <param name="userAction">Specifies the user action.</param>
		/// <param name="actionHandler">Specifies the action handler.</param>
		public int Add(UserActionEnum userAction, ActionHandlerBase actionHandler)
        {
			return Add(new InputAction(userAction, actionHandler));
        }

        /// <summary>Inserts an input action into this collection at a specified location.</summary>
        /// <param name="index">The zero-based index.</param>
        /// <param name="inputAction">The input action.</param>
        public void Insert(int index, InputAction inputAction)
        {
            InnerList.Insert(index, inputAction);
        }

        /// <summary>Removes the first occurrence of the specified input action.</summary>
        /// <param name="inputAction">The input action.</param>
        public void Remove(InputAction inputAction)
        {
            InnerList.Remove(inputAction);
        }

        /// <summary>Returns the index of the specified input action in the collection.</summary>
        /// <param name="inputAction">The input action.</param>
        public int IndexOf(InputAction inputAction)
        {
            return InnerList.IndexOf(inputAction);
        }

        /// <summary>Gets or sets an input action at a specified location.</summary>
        /// <param name="index">The zero-based index.</param>
        public InputAction this[int index]
        {
            get { return (InputAction)InnerList[index]; }
            set { InnerList[index] = value; }
        }

        /// <summary>
        /// Performs serialization of this class into C1D format.
        /// </summary>
        /// <returns>String containing serialized data.</returns>
        internal string EncodeToString()
        {
			return C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1d).SerializeToString(this, C1DocumentFormatEnum.C1d);
        }

        /// <summary>
        /// Performs deserialization of C1D format into an instance of this class.
        /// </summary>
        /// <param name="s">String containing serialized data.</param>
        /// <returns>A new instance of the InputActionCollection class.</returns>
        internal static InputActionCollection DecodeFromString(string s)
        {
			return C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1d).DeserializeFromString(s, typeof(InputActionCollection)) as InputActionCollection;
        }
    }
}
