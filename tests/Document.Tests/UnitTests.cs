using C1.Win.Document;
using Xunit;

// The document's unit conversions (Unit.Convert, shared by both editions): the WPF report engine's (037) coordinate
// unit, a ninetieth of an inch, to and from the other units and device pixels.
public class UnitTests
{
    [Fact]
    public void Convert_NinetiethsInch_NinetyMakeAnInch()
    {
        Assert.Equal(72, Unit.Convert(90, UnitTypeEnum.NinetiethsInch, UnitTypeEnum.Point), 6);
        Assert.Equal(45, Unit.Convert(720, UnitTypeEnum.Twip, UnitTypeEnum.NinetiethsInch), 6);
        Assert.Equal(96, Unit.Convert(90, UnitTypeEnum.NinetiethsInch, 96d), 6);
        Assert.Equal(90, Unit.Convert(96, 96d, UnitTypeEnum.NinetiethsInch), 6);
    }
}
