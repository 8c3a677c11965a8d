/*
 * Extends the flow layout with one decoration view that shows an activity indicator in a 40-point
 * strip below the last item. PrepareLayout places the strip at the bottom of the base content
 * size. While ShowActivityIndicator is true, the content size grows by the strip height and the
 * strip's attributes are added to any queried rect that meets it. The shared attributes object
 * carries a back-reference to this layout, through which the decoration view registers itself and
 * takes the indicator style.
 */
using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.DataCollection
{
    public class C1CollectionViewFlowLayout : UICollectionViewFlowLayout
    {
        /// <summary>
        /// Decoration kind; the constructor's registration and the comparison in
        /// LayoutAttributesForDecorationView both use this same instance.
        /// </summary>
        NSString ActivityIndicatorIdentifier = new NSString("C1ActivityIndicatorCell");
        /// <summary>
        /// One attributes object serves every query: PrepareLayout rewrites its frame and both
        /// attribute methods return this same instance.
        /// </summary>
        C1ActivityIndicatorLayoutAttributes _activityIndicatorAttributes;
        /// <summary>
        /// Strip height in points, used for both the strip frame and the extra content height.
        /// </summary>
        nfloat ActivityIndicatorHeight = 40;

        /// <summary>
        /// Set by the decoration view when it applies attributes, so it stays null until the strip
        /// has been shown once.
        /// </summary>
        internal C1ActivityIndicatorCell ActivityIndicatorCell { get; set; }

        public C1CollectionViewFlowLayout()
        {
            this.RegisterClassForDecorationView(typeof(C1ActivityIndicatorCell), ActivityIndicatorIdentifier);
            // Index path 0 is fixed because the layout has only one indicator.
            this._activityIndicatorAttributes = UICollectionViewLayoutAttributes.CreateForDecorationView<C1ActivityIndicatorLayoutAttributes>(ActivityIndicatorIdentifier, NSIndexPath.Create(0));
            // Back-reference read by C1ActivityIndicatorCell.ApplyLayoutAttributes.
            this._activityIndicatorAttributes.Layout = this;
        }

        public UIActivityIndicatorViewStyle ActivityIndicatorViewStyle { get; set; } = UIActivityIndicatorViewStyle.Gray;

        bool _showActivityIndicator = false;
        public bool ShowActivityIndicator
        {
            get { return this._showActivityIndicator; }
            internal set
            {
                if (this._showActivityIndicator != value)
                {
                    this._showActivityIndicator = value;
                    // Hides or shows a spinner that may already be on screen; before the cell
                    // exists there is nothing to toggle.
                    if (this.ActivityIndicatorCell?.ActivityIndicator is UIActivityIndicatorView i)
                    {
                        i.Hidden = !this._showActivityIndicator;
                    }
                    // Makes the view query the content size and element attributes again with the
                    // new flag.
                    this.InvalidateLayout();
                }
            }
        }

        public override void PrepareLayout()
        {
            base.PrepareLayout();

            // The base size excludes the strip, so for content 600 high the strip spans y 600 to
            // 640 across the full width.
            var size = base.CollectionViewContentSize;
            this._activityIndicatorAttributes.Frame = new CGRect(new CGPoint(0, size.Height), new CGSize(size.Width, ActivityIndicatorHeight));
        }

        public override CGSize CollectionViewContentSize
        {
            get
            {
                var size = base.CollectionViewContentSize;
                if (ShowActivityIndicator)
                {
                    // Example: a base height of 600 becomes 640, leaving room to scroll the strip
                    // into view.
                    return new CGSize(size.Width, size.Height + ActivityIndicatorHeight);
                }
                return size;
            }
        }

        public override UICollectionViewLayoutAttributes[] LayoutAttributesForElementsInRect(CGRect rect)
        {
            // The strip is reported only while shown and inside the queried rect.
            if (ShowActivityIndicator && rect.IntersectsWith(_activityIndicatorAttributes.Frame))
            {
                return base.LayoutAttributesForElementsInRect(rect)
                    .Concat(new UICollectionViewLayoutAttributes[] { this._activityIndicatorAttributes })
                    .ToArray();
            }
            else
            {
                return base.LayoutAttributesForElementsInRect(rect);
            }
        }

        public override UICollectionViewLayoutAttributes LayoutAttributesForDecorationView(NSString kind, NSIndexPath indexPath)
        {
            if (kind == ActivityIndicatorIdentifier)
            {
                return this._activityIndicatorAttributes;
            }

            return base.LayoutAttributesForDecorationView(kind, indexPath);
        }
    }
}
