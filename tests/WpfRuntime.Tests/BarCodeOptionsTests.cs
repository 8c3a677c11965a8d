using C1.BarCode;
using Xunit;

// The option classes' ShouldSerialize/Reset that the WPF document engine's BarcodeOptions (075) writes and resets
// them by. (The engine itself, BarEngine, has a field of WPF's TextAlignment, PresentationCore, and does not load on
// Mono.)
public class BarCodeOptionsTests
{
    [Fact]
    public void Options_SettingOffItsDefault_IsSerializedUntilReset()
    {
        var options = new DataMatrixOptions();
        Assert.False(options.ShouldSerialize());
        options.StructureNumber = 3;
        Assert.True(options.ShouldSerialize());
        options.Reset();
        Assert.False(options.ShouldSerialize());
        Assert.Equal(0, options.StructureNumber);
    }
}
