using System;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq;
using C1.LiveLinq.DataStructures;
using Xunit;

public class RBTreeTests
{
    static readonly int[] Keys = { 50, 20, 80, 10, 30, 70, 90, 25, 35, 5, 1, 2, 3, 4, 95, 96, 97 };

    static RBTree<int, string> BuildTree()
    {
        var tree = new RBTree<int, string>();
        foreach (var k in Keys)
            tree.Add(k, "v" + k);
        return tree;
    }

    // Returns the black height; fails on a red node with a red child or unequal black heights.
    static int BlackHeight(RBNodeBase<int> node)
    {
        if (node == null)
            return 1;
        if (node.Color == NodeColor.Red)
            Assert.False(node.Left?.Color == NodeColor.Red || node.Right?.Color == NodeColor.Red, "red node with red child at " + node.Key);
        int left = BlackHeight(node.Left), right = BlackHeight(node.Right);
        Assert.Equal(left, right);
        return left + (node.Color == NodeColor.Black ? 1 : 0);
    }

    [Fact]
    public void AddFindsValuesKeepsKeyOrderAndRedBlackRules()
    {
        var tree = BuildTree();

        Assert.Equal(Keys.Length, tree.Count);
        Assert.Equal("v35", tree.Find(35));
        Assert.False(tree.TryFind(36, out var missing));
        Assert.Null(missing);
        Assert.Equal(Keys.OrderBy(k => k), tree.Nodes(Order.Ascending).Select(n => n.Key));
        Assert.Equal(Keys.OrderByDescending(k => k), tree.Nodes(Order.Descending).Select(n => n.Key));
        Assert.Equal(NodeColor.Black, tree.Root.Color);
        BlackHeight(tree.Root);
    }

    [Fact]
    public void DuplicateKeyIsRejectedAndMissingKeyThrows()
    {
        var tree = BuildTree();

        Assert.Throws<ArgumentException>(() => tree.Add(30, "again"));
        Assert.Equal(Keys.Length, tree.Count);
        Assert.Equal("v30", tree[30]);
        Assert.Throws<KeyNotFoundException>(() => tree.Find(1000));
    }

    [Fact]
    public void RangeSearchesHonourInclusiveBounds()
    {
        var tree = BuildTree();

        Assert.Equal(new[] { "v20", "v25", "v30" }, tree.FindBetween(20, true, 35, false, null, Order.Ascending));
        Assert.Equal(new[] { "v3", "v2", "v1" }, tree.FindLess(4, false, null, Order.Descending));
        Assert.Equal(new[] { "v96", "v97" }, tree.FindGreater(95, false, null, Order.Ascending));
        Assert.Equal(new[] { "v90", "v96" }, tree.FindGreater(90, true, k => k % 2 == 0, Order.Ascending));
    }

    [Fact]
    public void NavigatorWalksInKeyOrderAndMovesDownToKey()
    {
        var tree = BuildTree();

        var nav = new TreeNavigator<int>(tree.Root);
        nav.MoveLeftest();
        var walked = new List<int> { nav.Current.Key };
        while (nav.MoveNext())
            walked.Add(nav.Current.Key);
        Assert.Equal(Keys.OrderBy(k => k), walked);

        foreach (var key in new[] { 1, 35, 97 })
        {
            nav.Reset();
            Assert.Equal(0, nav.MoveDownTo(key, Comparer<int>.Default));
            Assert.Equal(key, nav.Current.Key);
        }
    }
}
