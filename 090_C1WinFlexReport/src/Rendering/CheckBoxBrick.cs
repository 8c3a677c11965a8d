/*
 * A field brick that can hold child bricks but is never split: its vertical content search returns
 * null, so no split position is offered, and VSplitContent throws if it is reached.
 */
using System;
using C1.Win.Document;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
	internal class CheckBoxBrick : FieldBrickBase
	{
		#region Fields

		private BrickCollection<FieldBrickBase> _children;

		#endregion

		#region Constructor

		public CheckBoxBrick(FieldBase field)
			: base(field)
		{
		}

		#endregion

		#region FieldBrickBase overrides

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}

		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			throw new InvalidOperationException();
		}

		#endregion

		#region BrickBase overrides

		public override BrickBase CreateSame()
		{
			return new CheckBoxBrick(Field);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			CheckBoxBrick src = source as CheckBoxBrick;
			if (src != null)
			{
				// Children are deep-copied with this brick as their parent, so the copy and the
				// source never share child bricks.
				_children = src._children == null ? null : src._children.Clone(this);
			}
		}

		#endregion

		#region Members

		public new RenderArea RenderObject
		{
			get { return (RenderArea)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public new RenderAreaFragment RenderFragment
		{
			get { return (RenderAreaFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}

		public override bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>
		/// Creates the list on first read so that callers can add to it; HasChildren reads the
		/// field directly and so never creates the list.
		/// </summary>
		public override IList<BrickBase> Children
		{
			get
			{
				if (_children == null)
					_children = new BrickCollection<FieldBrickBase>();
				return _children;
			}
		}
		#endregion
	}
}
