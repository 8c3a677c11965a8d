using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.FlexViewer.Localization;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
	/// <summary>
	/// Contains custom cursors used inside the FlexViewer control.
	/// </summary>
	/// <remarks>
	/// The CustomCursors object can be gotten from FlexViewer.Services.Cursors property.
	/// </remarks>
	[TypeConverter(typeof(UnsortedExpandableConverter))]
	public class CustomCursors
	{
		#region fields
		static readonly Cursor def_curHandHover;
		static readonly Cursor def_curHandGrab;
		static readonly int _count;
		Cursor[] _cursors;
		#endregion // fields

		/// <summary>
		/// The two hand cursors are loaded from embedded resources once and shared by every
		/// instance.
		/// </summary>
		static CustomCursors()
		{
			def_curHandHover = new Cursor(DxResources.GetStream("Cursors.hand-hover.cur"));
			def_curHandGrab = new Cursor(DxResources.GetStream("Cursors.hand-grab.cur"));
			_count = System.Enum.GetNames(typeof(FlexViewerCursor)).Length;
		}

		/// <summary>
		/// Every enum value must get an entry here; an unassigned one reads as null.
		/// </summary>
		internal CustomCursors()
		{
			_cursors = new Cursor[_count];
			this[FlexViewerCursor.Default] = Cursors.Default;
			this[FlexViewerCursor.Hand] = Cursors.Hand;
			this[FlexViewerCursor.HandHover] = def_curHandHover;
			this[FlexViewerCursor.HandGrab] = def_curHandGrab;
			this[FlexViewerCursor.IBeam] = Cursors.IBeam;
			this[FlexViewerCursor.HSplit] = Cursors.SizeNS;
			this[FlexViewerCursor.VSplit] = Cursors.SizeWE;
		}

		/// <summary>
		/// The enum values are assumed to run contiguously from zero, since they index the array
		/// directly.
		/// </summary>
		internal Cursor this[FlexViewerCursor cc] 
		{
			get { return _cursors[(int)cc]; }
			set { _cursors[(int)cc] = value; }
		}

		#region public
		#region HandHover
		/// <summary>
		/// Gets or sets the hand hovering cursor.
		/// </summary>
		[C1Description("CustomCursors.HandHover", "Gets or sets the hand hovering cursor.")]
		public Cursor HandHover 
		{
			get { return this[FlexViewerCursor.HandHover]; }
			set { this[FlexViewerCursor.HandHover] = value; }
		}
		/// <summary>
		/// Gets a value that indicates whether the HandHover property should be persisted.
		/// </summary>
		protected bool ShouldSerializeHandHover()
		{
			return !ReferenceEquals(HandHover, def_curHandHover);
		}

		/// <summary>
		///  Resets the HandHover property to its default value.
		/// </summary>
		public void ResetHandHover() 
		{
			this.HandHover = def_curHandHover;
		}
		#endregion // HandHover

		#region HandGrab
		/// <summary>
		/// Gets or sets the hand grabbing cursor.
		/// </summary>
		[C1Description("CustomCursors.HandGrab", "Gets or sets the hand grabbing cursor.")]
		public Cursor HandGrab 
		{
			get { return this[FlexViewerCursor.HandGrab]; }
			set { this[FlexViewerCursor.HandGrab] = value; }
		}
		/// <summary>
		/// Gets a value that indicates whether the HandGrab property should be persisted.
		/// </summary>
		protected bool ShouldSerializeHandGrab()
		{
			return !ReferenceEquals(HandGrab, def_curHandGrab);
		}

		/// <summary>
		///  Resets the HandGrab property to its default value.
		/// </summary>
		public void ResetHandGrab() 
		{
			this.HandGrab = def_curHandGrab;
		}
		#endregion // HandGrab
		#endregion // public
	}
}
