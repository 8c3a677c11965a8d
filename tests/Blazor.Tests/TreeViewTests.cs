using System;
using System.Linq;
using Bunit;
using C1.Blazor.Core;
using C1.Blazor.TreeView;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace Blazor.Tests
{
    public class TreeViewTests
    {
        public class Node
        {
            public string Name { get; set; }
            public Node[] Children { get; set; } = Array.Empty<Node>();
        }

        [Fact]
        public void TreeViewIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1TreeView>());
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        // An item that the markup no longer declares leaves the collection it joined.
        [Fact]
        public void MarkupItemLeavesCollectionWhenRemoved()
        {
            using var ctx = new BunitContext();
            var items = new TreeViewItemsCollection();
            var showB = true;
            RenderFragment content = b =>
            {
                b.OpenComponent<TreeViewItem>(0);
                b.AddAttribute(1, "Header", "A");
                b.CloseComponent();
                if (showB)
                {
                    b.OpenComponent<TreeViewItem>(2);
                    b.AddAttribute(3, "Header", "B");
                    b.CloseComponent();
                }
            };
            var cut = ctx.Render<CascadingValue<TreeViewItemsCollection>>(p => p.Add(c => c.Value, items).Add(c => c.ChildContent, content));
            Assert.Equal(2, items.Count);
            showB = false;
            cut.Render(p => p.Add(c => c.Value, items).Add(c => c.ChildContent, content));
            Assert.Equal(new[] { "A" }, items.Select(i => i.Header));
        }

        // The tree C1TreeView builds from its ItemsSource: one item per data object, read through the paths, and
        // the same item each time a position is read, so its expansion and selection stay with it.
        [Fact]
        public void ItemsSourceBuildsKeptItemsPerLevel()
        {
            var data = new System.Collections.Generic.List<Node> { new Node { Name = "A", Children = new[] { new Node { Name = "A1" } } }, new Node { Name = "B" } };
            var items = new TreeViewItemsCollection();
            items.CreateTree(data, new[] { "Children" }, new[] { "Name" }, null, null, new DefaultValueConverter());

            var a = items[0];
            a.SetIsIsExpanded(true);
            Assert.Same(a, items[0]);
            Assert.True(items[0].IsExpanded);
            Assert.Equal(new[] { "A", "B" }, new[] { items[0].Header, items[1].Header });
            Assert.Same(data[0], a.DataItem);
            Assert.Equal("A1", a.Items[0].Header);
            Assert.Same(a, a.Items[0].Parent);
            Assert.Equal(1, a.Items[0].TreeLevel);

            // An item added through the tree goes to the data as its data object; kept items move with it.
            var b = items[1];
            items.Insert(0, new TreeViewItem { DataItem = new Node { Name = "Z" } });
            Assert.Equal("Z", data[0].Name);
            Assert.Equal("Z", items[0].Header);
            Assert.Same(a, items[1]);
            Assert.Same(b, items[2]);
        }

        // Without display member paths the child levels are built all the same.
        [Fact]
        public void ItemsSourceBuildsChildLevelsWithoutDisplayPaths()
        {
            var data = new System.Collections.Generic.List<Node> { new Node { Name = "A", Children = new[] { new Node { Name = "A1" } } } };
            var items = new TreeViewItemsCollection();
            items.CreateTree(data, new[] { "Children" }, null, null, null, new DefaultValueConverter());
            Assert.Same(data[0].Children[0], items[0].Items[0].DataItem);
        }
    }
}
