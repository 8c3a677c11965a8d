using C1.LiveLinq.LiveViews;
using Xunit;

public class ListenerTrackerTests
{
    [Fact]
    public void SourceHasListenersWhileADependentViewIsListened()
    {
        var source = new ListenerTracker();
        var derived = new ListenerTracker();
        int changes = 0;
        source.HasListenersChanged += (s, e) => changes++;

        var dependency = source.AddDependency(derived);
        Assert.False(source.HasListeners);

        derived.Add("handle");
        Assert.True(source.HasListeners);
        derived.Remove("handle");
        Assert.False(source.HasListeners);
        Assert.Equal(2, changes);

        derived.Add("handle");
        dependency.Dispose();
        Assert.False(source.HasListeners);
        derived.Remove("handle");
        Assert.False(source.HasListeners);
        Assert.Equal(4, changes);
    }
}
