using C1.Win.TrueDBGrid;
using Xunit;

public class ConditionFilterTests
{
    // A clone edited as a working copy and then dropped leaves the source filter as it was.
    [Fact]
    public void EditingACloneLeavesTheSourceFilter()
    {
        var filter = new ConditionFilter();
        filter.Condition1.Operator = ConditionOperator.Contains;
        filter.Condition1.Parameter = "a";
        ConditionFilter copy = filter.Clone();
        copy.Condition1.Operator = ConditionOperator.Equals;
        copy.Condition1.Parameter = "Bob";
        copy.Condition2.Operator = ConditionOperator.NotEquals;

        Assert.Equal(ConditionOperator.Contains, filter.Condition1.Operator);
        Assert.Equal(ConditionOperator.None, filter.Condition2.Operator);
        Assert.True(filter.Apply("Carol"));
    }
}
