// The navigation bar of 074's C1NavBarPrimitive, which that file's designer code makes its topic bar and labels for
// but never holds (this edition's previews select its panels and give its calendar their schedule); written from
// those callers and this part's strings for it (Strings.C1NavBarPrimitive): the older command library's navigation
// bar (the command library's, 111's added/NavBar/C1NavBar.cs) with a mail panel (the topic bar), a calendar panel (the schedule's C1Calendar) and
// the empty panels, each centring its label (074's cnbpContacts_Resize). The read step calls InitializeNavBar after
// InitializeComponent.
using System.Windows.Forms;
using C1NavBar = C1.Win.Command.C1NavBar;
using C1NavBarPanel = C1.Win.Command.C1NavBarPanel;

namespace GardeRel.Controls.PreviewPrimitives
{
    public partial class C1NavBarPrimitive
    {
        private C1NavBar _navBar;
        private C1.Win.Schedule.C1Calendar _calendar;

        /// <summary>The calendar of the calendar panel; the previews give it their schedule.</summary>
        public C1.Win.Schedule.C1Calendar Calendar
        {
            get { return _calendar; }
        }

        /// <summary>The index of the selected panel: 0 mail, 1 calendar, then the empty panels.</summary>
        public int SelectedIndex
        {
            get { return _navBar.SelectedButtonIndex; }
            set { _navBar.SelectedButtonIndex = value; }
        }

        private void InitializeNavBar()
        {
            _navBar = new C1NavBar();
            _navBar.Dock = DockStyle.Fill;
            _calendar = new C1.Win.Schedule.C1Calendar();
            _calendar.Dock = DockStyle.Fill;
            AddPanel(Strings.C1NavBarPrimitive.Mail, c1TopicBarPrimitiveNew1, false);
            AddPanel(Strings.C1NavBarPrimitive.Calendar, _calendar, false);
            AddPanel(Strings.C1NavBarPrimitive.Contacts, c1Label1, true);
            AddPanel(Strings.C1NavBarPrimitive.Tasks, c1Label2, true);
            AddPanel(Strings.C1NavBarPrimitive.Notes, c1Label3, true);
            AddPanel(Strings.C1NavBarPrimitive.Folder, c1Label4, true);
            AddPanel(Strings.C1NavBarPrimitive.Shortcut, c1Label5, true);
            AddPanel(Strings.C1NavBarPrimitive.Journal, c1Label6, true);
            _navBar.SelectedButtonIndex = 0;
            Controls.Add(_navBar);
        }

        private void AddPanel(string text, Control content, bool centered)
        {
            C1NavBarPanel panel = new C1NavBarPanel();
            panel.Button.Text = text;
            panel.Controls.Add(content);
            if (centered)
                panel.Resize += cnbpContacts_Resize;
            _navBar.Panels.Add(panel);
        }
    }
}
