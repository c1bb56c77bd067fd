using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules every data table rests on.</summary>
public class DataRulesTests
{
    [Fact]
    public void GetRowKeepsAQuotedCellWithCommasWhole()
    {
        string[] row = CSVFileHelper.GetRow("1,\"7,8,9\",\"say \"\"hi\"\"\",,end");

        Assert.Equal(new[] { "1", "7,8,9", "say \"hi\"", "", "end" }, row);
    }
}
