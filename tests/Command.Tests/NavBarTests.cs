using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

// The navigation bar: panels placed on it (through Panels or Controls) are selected by their buttons; only the
// selected one shows.
public class NavBarTests
{
    [Fact]
    public void PanelsPlacedOnTheBar_AreSelectedByIndex()
    {
        using (C1NavBar bar = new C1NavBar())
        {
            C1NavBarPanel mail = new C1NavBarPanel();
            C1NavBarPanel tasks = new C1NavBarPanel();
            bar.Controls.Add(mail);
            bar.Panels.Add(tasks);
            int changes = 0;
            bar.SelectedPanelChanged += (s, e) => changes++;

            Assert.Equal(new[] { mail, tasks }, bar.Panels);
            Assert.Same(mail, bar.SelectedPanel);

            bar.SelectedButtonIndex = 1;

            Assert.Same(tasks, bar.SelectedPanel);
            Assert.Equal(1, changes);
            Assert.Same(bar, tasks.Parent);
        }
    }
}
