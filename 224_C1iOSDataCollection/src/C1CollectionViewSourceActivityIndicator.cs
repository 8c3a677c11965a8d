/*
 * Provides the decoration view that draws the layout's activity indicator, and an attributes
 * subclass that links it back to its layout. When attributes are applied, the view sizes its
 * spinner to the strip, registers itself on the layout so ShowActivityIndicator can hide it, and
 * takes the layout's style.
 */
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.DataCollection
{
    class C1ActivityIndicatorCell : UICollectionReusableView
    {
        [Export("initWithFrame:")]
        public C1ActivityIndicatorCell(CGRect frame)
            : base(frame)
        {
            this.ActivityIndicator = new UIActivityIndicatorView();
            this.ActivityIndicator.Frame = new CGRect(new CGPoint(), frame.Size);
            // Animates from creation; ShowActivityIndicator controls it only through Hidden.
            this.ActivityIndicator.StartAnimating();
            this.AddSubview(this.ActivityIndicator);
        }

        public UIActivityIndicatorView ActivityIndicator { get; private set; }

        public override void ApplyLayoutAttributes(UICollectionViewLayoutAttributes layoutAttributes)
        {
            base.ApplyLayoutAttributes(layoutAttributes);
            this.ActivityIndicator.Frame = new CGRect(new CGPoint(), layoutAttributes.Size);
            if ((layoutAttributes as C1ActivityIndicatorLayoutAttributes)?.Layout is C1CollectionViewFlowLayout layout)
            {
                layout.ActivityIndicatorCell = this;
                this.ActivityIndicator.ActivityIndicatorViewStyle = layout.ActivityIndicatorViewStyle;
            }
        }
    }

    class C1ActivityIndicatorLayoutAttributes : UICollectionViewLayoutAttributes
    {
        public C1CollectionViewFlowLayout Layout { get; set; }
    }
}
