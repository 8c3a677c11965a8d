using System;

namespace C1.Win.FenleVel
{
	//------------------------------------------------------------------------
	#region PagesChange event

	/// <summary>
	///		This Class is used to provide additional information
	///		associated with the PagesChange event.
	///	</summary>
	public class PagesChangeEventArgs : EventArgs
	{
		/// <summary>
		///		The Type of change that occurred.
		///	</summary>
		public PagesChangeTypeEnum PagesChangeType = PagesChangeTypeEnum.Reset;
        /// <summary>
        ///		The New Index associated with the change. 
        ///		This is the page number in C1PrintDocument.
        ///	</summary>
		public int NewIndex = -1;
        /// <summary>
        ///		The Old Index associated with the change. 
        ///		This is the page number in C1PrintDocument.
        ///	</summary>
        public int OldIndex = -1;

		/// <summary>
		///		Constructs an instance of a Pages ChangeEventArgs with Pages Change.
		///	</summary>
        /// <remarks>
        ///		The newIndex is defaulted to -1 and the oldIndex 
        ///		is defaulted to -1 which means the change is an invalidate.
        ///	</remarks>
		/// <param name="changeType"></param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType)
		{
			// Both indexes stay -1, marking a change that invalidates everything.
			this.PagesChangeType = changeType;
		}

        /// <summary>
        ///		Constructs an instance of a Pages Change EventArgs.
        ///	</summary>
        /// <param name="changeType">
        ///		The Pages Change Type Enum.
		///	</param>
        /// <param name="newIndex">
        ///		The new index to be set for that change. 
        ///		Values are 0 to n. 
        /// </param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType, int newIndex)
		{
			this.PagesChangeType = changeType;
			// OldIndex stays -1 when only a new page index applies.
			this.NewIndex = newIndex;
		}

		/// <summary>
		///		Constructs an instance of a Pages ChangeEventArgs.
        ///	</summary>
        /// <param name="changeType">
        ///		The Pages Change Type Enum.
        ///	</param>
        /// <param name="newIndex">
        ///		The new index to be set for that change. 
        ///		Values are 0 to n.  
        ///	</param>
        /// <param name="oldIndex">
        ///		The old index to be unset for that change. 
        ///		Values are 0 to n.  
        ///	</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType, int newIndex, int oldIndex)
		{
			// Indexes are page numbers in the document, starting at 0.
			this.PagesChangeType = changeType;
			this.NewIndex = newIndex;
			this.OldIndex = oldIndex;
		}
	}
	#endregion
	//------------------------------------------------------------------------
}
