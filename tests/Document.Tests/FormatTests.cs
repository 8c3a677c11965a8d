using System.Globalization;
using C1.Win.Document;
using Xunit;

// A field's value formatted by its Format text (Utils.FormatValueC1Report, which the reports' text fields call).
public class FormatTests
{
    [Fact]
    public void FormatValue_NamedBooleanStyles_GiveTheirWords()
    {
        Assert.Equal("On", Utils.FormatValueC1Report("On/Off", CultureInfo.InvariantCulture, true));
        Assert.Equal("Off", Utils.FormatValueC1Report("On/Off", CultureInfo.InvariantCulture, false));
        Assert.Equal("False", Utils.FormatValueC1Report("True/False", CultureInfo.InvariantCulture, false));
    }
}
