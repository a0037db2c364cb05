using Talnovex;
using Xunit;

public class QueryTests
{
    [Fact]
    public void RequestPathHoldsHostModeViewAndEscapedParameters()
    {
        Query query = new Query("host.example/", "people") { QueryMode = "update" };
        query.AddParam("name", "Ann");
        query.AddParam("name", "Ann B&C");
        query.AddParam("a=b", "7");
        Assert.Equal("https://host.example/[qm-update]/people?name=Ann%20B%26C&a%3Db=7&", query.RequestPath);

        query.Reset();
        query.QueryMode = null;
        Assert.Equal("https://host.example/people", query.RequestPath);
    }

    [Fact]
    public void TableReplyIsReadByColumnName()
    {
        Query query = new Query();
        Assert.True(query.ParseResponse("""
            {"people": {"Query": {"Columns": ["name", "age"], "ResultCount": 5, "Rows": [["Ann", "7"], ["Bob", "9"]]}}, "other": {}}
            """));
        Assert.Equal("people", query.RootName);
        Assert.Equal(new[] { "name", "age" }, query.Columns.ConvertAll(column => column.Name));
        Assert.Equal(2, query.Rows.Count);
        Assert.Equal("9", query.Rows[1]["age"]);
        Assert.Equal(5, query.ResultCount);
    }

    [Fact]
    public void ReplyThatIsNoJsonObjectIsRefused()
    {
        Assert.False(new Query().ParseResponse("<html>not json</html>"));
        Assert.False(new Query().ParseResponse("[1, 2]"));
    }

    [Fact]
    public void UpdateReplyGivesKeyAndDataInOrder()
    {
        Query query = new Query { QueryMode = "update" };
        Assert.True(query.ParseResponse("""{"people": {"Id": 7.9, "data": ["b", "a"]}}"""));
        Assert.Equal(7, query.Key);
        Assert.Equal(new[] { "b", "a" }, query.Data);
    }
}
