/*
 * Lets a barcode field be cut into pieces at page breaks in either direction. Finding a split
 * position takes the requested position unchanged as the content split position. Splitting then
 * creates a second brick that shares this brick's RenderObject but gets its own
 * RenderBarCodeFragment built from it. Both pieces then turn on the content offset flag for that
 * direction.
 */
using C1.Win.FlexReport.Interop;
using C1.Win.C1Document;

namespace C1.Win.FlexReport.Rendering
{
	class BarCodeBrick : FieldBrickBase
	{
		public BarCodeBrick(FieldBase field)
			: base(field)
		{ 
		}

		/// <summary>
		/// Casts the base value, so reading it throws InvalidCastException if the base holds a
		/// render object of another type.
		/// </summary>
		public new RenderBarCode RenderObject
		{
			get { return (RenderBarCode)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public new RenderBarCodeFragment RenderFragment
		{
			get { return (RenderBarCodeFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, 
			RequestedSplitPosition rsp, SplitContext splitContext)
		{
			FieldSplitPositionBase sp = new FieldSplitPositionBase();
			sp.ContentSplitPosition = splitPosition;
			return sp;
		}

		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			BarCodeBrick brick = new BarCodeBrick(this.Field);
			brick.RenderObject = this.RenderObject;
			brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);

			brick.VUseContentOffset = true;
			this.VUseContentOffset = true;
			return brick;
		}

		protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition,
			RequestedSplitPosition rsp, SplitContext splitContext)
		{
			FieldSplitPositionBase sp = new FieldSplitPositionBase();
			sp.ContentSplitPosition = splitPosition;
			return sp;
		}

		protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
		{
			BarCodeBrick brick = new BarCodeBrick(this.Field);
			brick.RenderObject = this.RenderObject;
			brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);

			brick.HUseContentOffset = true;
			this.HUseContentOffset = true;
			return brick;
		}

		/// <summary>
		/// Only Field is set here; Clone fills in the rest through AssignFrom.
		/// </summary>
		public override BrickBase CreateSame()
		{
			return new BarCodeBrick(this.Field);
		}
	}
}
