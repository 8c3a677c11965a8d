/*
 * A check box field brick that never splits and may hold child field bricks. Its vertical content
 * search returns null, so the field split search in FieldBrickBase also returns null and
 * VSplitContent is never reached. The children list is created lazily, and copies get their own
 * copies of the children, parented to the copy.
 */
namespace C1.Win.FlexReport.Rendering
{
	using System;
	using System.Collections.Generic;
	using C1.Win.C1Document;

	internal class CheckBoxBrick : FieldBrickBase
    {
        BrickCollection<FieldBrickBase> _children;

        public CheckBoxBrick(FieldBase field):base(field) { }

        /// <summary>
        /// Null tells the field split search that the content cannot be cut at any position.
        /// </summary>
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return null;
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            throw new InvalidOperationException();
        }

        public override BrickBase CreateSame()
        {
            return new CheckBoxBrick(Field);
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            CheckBoxBrick cbSource = source as CheckBoxBrick;
            if (cbSource != null)
            {
                // Children are deep-copied with this brick as their parent, so the copy and the
                // source never share child bricks.
                _children = cbSource._children == null ? null : cbSource._children.Clone(this);
            }
        }

        public new RenderArea RenderObject
        {
            get
            {
                return (RenderArea)base.RenderObject;
            }
            set
            {
                base.RenderObject = value;
            }
        }

        public new RenderAreaFragment RenderFragment
        {
            get
            {
                return (RenderAreaFragment)base.RenderFragment;
            }
            set
            {
                base.RenderFragment = value;
            }
        }

        /// <summary>
        /// Reads the field directly, so asking does not create an empty list the way Children does.
        /// </summary>
        public override bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>
        /// The list is created on first access so callers can add to it. HasChildren still reports
        /// false until an item is added.
        /// </summary>
        public override IList<BrickBase> Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new BrickCollection<FieldBrickBase>();
                }
                return _children;
            }
        }
    }
}
