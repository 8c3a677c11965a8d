using System.Collections;
using System.Collections.ObjectModel;
using BELVIVAN.Input;
using Xunit;

// The selection cap of the input lists (LimitSelectedList); the controls need WPF and do not run on Mono.
public class InputTests
{
    [Fact]
    public void SelectionStopsAtMaxSize()
    {
        var selected = new ObservableCollection<object>();
        IList limited = new LimitSelectedList(selected, 2);
        int changes = 0;
        ((LimitSelectedList)limited).CollectionChanged += (s, e) => changes++;
        limited.Add("a");
        limited.Insert(0, "b");
        Assert.Equal(-1, limited.Add("c"));
        limited.Insert(0, "d");
        Assert.Equal(new object[] { "b", "a" }, selected);
        Assert.Equal(2, changes);
    }
}
