#if WIN
namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
#else
namespace C1.Win.DataFilter.RT.View.FilterElements.CheckListFilter
#endif
{
    using System.Drawing;
    using System.Windows.Forms;
#if WIN
    using Styles;
#else
	using C1.Win.DataFilter.RT.Styles;
#endif
    using C1.Framework;

    internal class ListScrollBarPanel : ScrollBarPanel
    {
        public ListScrollBarPanel()
            : base()
        {
            this.ScrollablePanel.HitTestable = true;
        }

        public int MaxHeight { get; set; } = 200;

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                this.ScrollablePanel.Layout(g);
                base.Layout(g);

                var panelSize = this.ContentElement.Size;

                if (panelSize.Height > MaxHeight)
                {
                    this.Height = MaxHeight;
                }
                else
                {
                    this.Height = panelSize.Height;
                    var hScroll = this.ScrollBarHorizontal;
                    if (hScroll.IsVisible)
                    {
                        this.Height += (int)(SystemInformation.HorizontalScrollBarHeight * hScroll.ZoomFactor + .5F);
                    }
                }

                base.Layout(g);
            }
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.ScrollBar.ApplyToScrollBarPanel(this);
            SetDirty(true);
        }
    }
}
