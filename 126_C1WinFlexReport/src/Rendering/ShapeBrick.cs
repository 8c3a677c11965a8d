/*
 * Splits shape fields vertically at any requested position without measuring. Both pieces show the
 * same shape object through content offsets, and the new piece gets its own fragment.
 */
using C1.Win.C1Document;
using FC = C1.Win.FlexReport.FloatComparer;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class ShapeBrick : FieldBrickBase
	{
		public ShapeBrick(FieldBase field) : base(field) {}

		#region Splitting

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
		}

		/// <summary>
		/// The new brick gets a fresh fragment over the same RenderShape, and both pieces switch to
		/// content offsets.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			ShapeBrick b = new ShapeBrick(Field);
			b.RenderObject = this.RenderObject;
			b.RenderFragment = new RenderShapeFragment(b.RenderObject);

			b.VUseContentOffset = true;
			VUseContentOffset = true;

			return b;
		}

		#endregion

		public override BrickBase CreateSame() { return new ShapeBrick(Field); }

		#region Behavior

		#region Renderer/RenderObject access wrappers

		public RenderShape RenderObject
		{
			get { return (RenderShape)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public RenderShapeFragment RenderFragment
		{
			get { return (RenderShapeFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}

		#endregion
		#endregion
	}

}
