using C1.LiveLinq.Utils.DataBinding;
using Xunit;

public class StringFilterTests
{
    public class Product
    {
        public string Name { get; set; }
        public double Price { get; set; }
    }

    [Fact]
    public void FilterExpressionSelectsItems()
    {
        var filter = new StringFilter(null) { Filter = "Price > 10 And (Name Like 'a*')" };

        Assert.True(filter.PassesFilter(new Product { Name = "Apple", Price = 12 }));
        Assert.False(filter.PassesFilter(new Product { Name = "Apple", Price = 8 }));
        Assert.False(filter.PassesFilter(new Product { Name = "Pear", Price = 12 }));

        filter.Filter = "  ";
        Assert.Null(filter.Filter);
        Assert.True(filter.PassesFilter(new Product { Name = "Pear", Price = 1 }));
    }

    [Fact]
    public void LikeWildcardsAndNullOrdering()
    {
        var filter = new StringFilter((item, prop) => ((Product)item).Name) { Filter = "Name Like '*ar'" };
        Assert.True(filter.PassesFilter(new Product { Name = "Pear" }));
        Assert.False(filter.PassesFilter(new Product { Name = "Pearl" }));
        filter.Filter = "Name Like '*ab'";
        Assert.True(filter.PassesFilter(new Product { Name = "abab" }));

        filter.Filter = "Name <> Null Or Name = 'x'";
        Assert.False(filter.PassesFilter(new Product { Name = null }));
        Assert.True(filter.PassesFilter(new Product { Name = "y" }));
    }

    [Fact]
    public void LikeBindsTighterThanAnd()
    {
        // "Price > 10 And Name Like 'a*'" is (Price > 10) And (Name Like 'a*').
        var filter = new StringFilter(null) { Filter = "Price > 10 And Name Like 'a*'" };
        Assert.True(filter.PassesFilter(new Product { Name = "Apple", Price = 12 }));
        Assert.False(filter.PassesFilter(new Product { Name = "Pear", Price = 12 }));
    }
}
