using C1.Win.Document;
using Xunit;

// Equality of link targets, as the document source matches pending look-ups by it.
public class LinkTargetTests
{
    [Fact]
    public void FileTargets_AreEqualOnlyForTheSameFile()
    {
        var a = new C1LinkTargetFile("a.pdf");

        Assert.NotEqual(a, new C1LinkTargetFile("b.pdf"));
        Assert.Equal(a, new C1LinkTargetFile("a.pdf"));
        Assert.Equal(a.GetHashCode(), new C1LinkTargetFile("a.pdf").GetHashCode());
    }
}
