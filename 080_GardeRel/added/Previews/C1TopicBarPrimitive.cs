// The topic-bar preview primitive 074's C1NavBarPrimitive holds, in no part; written from that caller and from the
// strings this part keeps for it (Strings.C1TopicBarPrimitive): the older command library's topic bar (as the start
// page's, added/StartPage/C1TopicBar.cs) with a mail client's sample pages and links, themed with the preview's theme.
using GardeRel.Controls.TopicBar;
using C1.Win.C1Themes;
using System.Windows.Forms;

namespace GardeRel.Controls.PreviewPrimitives
{
    public class C1TopicBarPrimitive : PreviewPrimitiveUserControl
    {
        private readonly C1TopicBar _topicBar;

        public C1TopicBarPrimitive()
        {
            _topicBar = new C1TopicBar();
            _topicBar.Dock = DockStyle.Fill;
            AddPage(Strings.C1TopicBarPrimitive.Favorites, Strings.C1TopicBarPrimitive.Inbox,
                Strings.C1TopicBarPrimitive.Sent, Strings.C1TopicBarPrimitive.Trash);
            AddPage(Strings.C1TopicBarPrimitive.AllFolders, Strings.C1TopicBarPrimitive.Drafts,
                Strings.C1TopicBarPrimitive.Outbox, Strings.C1TopicBarPrimitive.SPAM);
            AddPage(Strings.C1TopicBarPrimitive.Page1, Strings.C1TopicBarPrimitive.RSS, Strings.C1TopicBarPrimitive.Search);
            AddPage(Strings.C1TopicBarPrimitive.Collapsed, Strings.C1TopicBarPrimitive.Link1,
                Strings.C1TopicBarPrimitive.Link2, Strings.C1TopicBarPrimitive.Link3);
            AddPage(Strings.C1TopicBarPrimitive.PageNoCollapseButton);
            Controls.Add(_topicBar);
        }

        private void AddPage(string text, params string[] links)
        {
            C1TopicPage page = new C1TopicPage();
            page.Text = text;
            foreach (string link in links)
                page.Links.Add(new C1TopicLink(link, link, -1, null));
            _topicBar.Pages.Add(page);
        }

        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);
            C1ThemeController.ApplyThemeToObject(_topicBar, theme);
        }
    }
}
