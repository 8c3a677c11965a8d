using C1.BarCode;
using Xunit;

// The barcode encoders and the controls take WPF types (Color, PresentationCore) in their signatures and
// do not load on Mono; the error reporting they all throw through does.
public class BarCodeTests
{
    [Fact]
    public void EncoderErrorCarriesLocalizedText()
    {
        var ex = new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
        Assert.Equal("Bad value.", ex.Message);
        Assert.Equal(BarCodeException.EnumErrorCode.BadValue, ex.ErrorCode);
    }
}
