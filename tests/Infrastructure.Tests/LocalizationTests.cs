using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using C1.Win.Input.DbNavigator.Localization;
using Xunit;

namespace Infrastructure.Tests
{
    public class LocalizationTests
    {
        class Table : ResourceManager
        {
            readonly Dictionary<string, string> _entries;
            public Table(Dictionary<string, string> entries) { _entries = entries; }
            public override string GetString(string name, CultureInfo culture)
            {
                string s;
                return _entries.TryGetValue(name, out s) ? s : null;
            }
        }

        [Fact]
        public void LibraryStrings_ComeFromTheAssignedResources_ElseDefault()
        {
            Assert.Equal("of {1}", Strings.UI.OfFmt);
            Strings.ResourceManager = new Table(new Dictionary<string, string> { { "UI.OfFmt", "von {1}" } });
            try
            {
                Assert.Equal("von {1}", Strings.UI.OfFmt);
                Assert.Equal("Property name can't be empty.", Strings.Errors.EmptyPropertyName);
            }
            finally
            {
                Strings.ResourceManager = null;
            }
        }

        [Fact]
        public void SharedLocalizer_WithoutEntries_FallsBackToGivenText()
        {
            Assert.Equal("Some.Key", C1.Util.Localization.C1Localizer.GetString("Some.Key"));
            Assert.Equal("Shown text", new C1.Util.Localization.C1DescriptionAttribute("Some.Key", "Shown text").Description);
            Assert.Equal("Behavior", new C1.Util.Localization.C1CategoryAttribute("Behavior").Category);
        }
    }
}
