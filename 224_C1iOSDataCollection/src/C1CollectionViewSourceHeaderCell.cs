/*
 * Section header view for grouped data: a label inset 4 points on each side of the initial frame,
 * whose text GetGroupCell sets to the group key.
 */
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.DataCollection
{
    class C1CollectionViewSourceHeaderCell : UICollectionReusableView
    {
        [Export("initWithFrame:")]
        public C1CollectionViewSourceHeaderCell(CGRect frame)
            : base(frame)
        {
            this.Title = new UILabel();
            this.Title.Frame = new CGRect(new CGPoint(), frame.Size).Inset(4, 4);
            this.AddSubview(this.Title);
        }

        public UILabel Title { get; private set; }
    }
}
