using BELVIVAN.ColorPicker;
using Xunit;

// The picker's recent-colors list (FixedQueue, capacity 10 in C1BasicColorPickerPart); the controls
// themselves need WPF and do not run on Mono.
public class ColorPickerTests
{
    [Fact]
    public void RecentColorsKeepNewestAndEvictOldest()
    {
        var recent = new FixedQueue<int>(3);
        recent.Enqueue(1);
        recent.Enqueue(2);
        recent.Enqueue(3);
        recent.ForceEnqueue(1);
        recent.Enqueue(4);
        Assert.Equal(new[] { 3, 1, 4 }, recent.ToList());
    }
}
