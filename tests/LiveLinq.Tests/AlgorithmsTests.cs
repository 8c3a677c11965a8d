using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq;
using Xunit;

public class AlgorithmsTests
{
    [Fact]
    public void QuickSortAndBinarySearchForInsert()
    {
        var list = new List<int> { 5, 3, 9, 1, 5, 7, 2, 8, 0, 6 };
        list.QuickSort();
        Assert.Equal(new[] { 0, 1, 2, 3, 5, 5, 6, 7, 8, 9 }, list);
        Assert.Equal(4, list.BinarySearchForInsert(4));
        Assert.Equal(10, list.BinarySearchForInsert(10));
        Assert.Equal(0, list.BinarySearchForInsert(-1));
    }

    [Fact]
    public void MergeJoinPairsEqualKeysInBothOrders()
    {
        var left = new[] { "b1", "a1", "c1", "b2" };
        var right = new[] { "b9", "d9", "a9", "b8" };
        var expectedAsc = new[] { "a1a9", "b1b9", "b1b8", "b2b9", "b2b8" };

        var asc = left.MergeJoin(right, x => x[0], y => y[0], Comparer<char>.Default, true, (x, y) => x + y).ToList();
        var desc = left.MergeJoin(right, x => x[0], y => y[0], Comparer<char>.Default, false, (x, y) => x + y).ToList();

        Assert.Equal(expectedAsc.OrderBy(s => s), asc.OrderBy(s => s));
        Assert.Equal(new[] { 'a', 'b', 'b', 'b', 'b' }, asc.Select(s => s[0]));
        Assert.Equal(new[] { 'b', 'b', 'b', 'b', 'a' }, desc.Select(s => s[0]));
        Assert.Equal(expectedAsc.OrderBy(s => s), desc.OrderBy(s => s));
    }

    [Fact]
    public void GroupByAndGroupJoinUseKeyOrder()
    {
        var words = new[] { "pear", "apple", "plum", "avocado", "cherry" };

        var groups = words.RBGroupBy(w => w[0], w => w, Order.Descending, Comparer<char>.Default,
            (k, g) => k + ":" + string.Join(",", g)).ToList();
        Assert.Equal(new[] { "p:pear,plum", "c:cherry", "a:apple,avocado" }, groups);

        var joined = new[] { 'c', 'a', 'z' }.RBGroupMergeJoin(words, c => c, w => w[0], Comparer<char>.Default, true,
            (c, g) => c + ":" + g.Count()).ToList();
        Assert.Equal(new[] { "a:2", "c:1", "z:0" }, joined);
    }
}
