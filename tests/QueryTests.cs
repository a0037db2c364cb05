using Talnovex;
using Xunit;

public class QueryTests
{
    static QueryTests()
    {
        Service.Start(new[] { "--urls", "https://localhost:5444" });
    }

    [Fact]
    public void RequestPathHoldsHostModeViewAndEscapedParameters()
    {
        Query query = new Query("host.example/", "people") { QueryMode = "update" };
        query.AddParam("name", "Ann");
        query.AddParam("name", "Ann B&C");
        query.AddParam("a=b", "7");
        // The expected path uses https, puts the mode as a [qm-update] segment before the view,
        // keeps only the last value of a repeated name, percent-escapes space, '&' and '=', and
        // ends every pair with '&'.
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
        // ResultCount comes from the reply's own field, 5, and not from the two rows.
        Assert.Equal(5, query.ResultCount);
    }

    [Fact]
    public void ReplyThatIsNoJsonObjectIsRefused()
    {
        Assert.False(new Query().ParseResponse("<html>not json</html>"));
        Assert.False(new Query().ParseResponse("[1, 2]"));
    }

    [Fact]
    public void ServiceAnswersAnUpdateThenATableQuery()
    {
        Query.DefaultHost = "localhost:5444/";
        Query query = new Query();
        query.AddParam("Id", "3");
        query.AddParam("name", "Ann B&C");
        query.BeginRequest("people", "update");
        Assert.True(query.ParseResponse());
        // The stub service echoes Id as the key and returns every parameter value, in order, as
        // Data.
        Assert.Equal(3, query.Key);
        Assert.Equal(new[] { "3", "Ann B&C" }, query.Data);

        // Called again with no mode, the query still holds its Id and name parameters, and the
        // service returns them as the columns and a single row.
        query.BeginRequest("people");
        Assert.True(query.ParseResponse());
        Assert.Equal("people", query.RootName);
        Assert.Equal(new[] { "Id", "name" }, query.Columns.ConvertAll(column => column.Name));
        Assert.Equal("Ann B&C", Assert.Single(query.Rows)["name"]);
        Assert.Equal(1, query.ResultCount);
    }

    [Fact]
    public void FailedRequestTellsWhy()
    {
        Query query = new Query("localhost:1/", "people");
        query.BeginRequest();
        Assert.True(query.HasError);
        Assert.Contains("refused", query.Error);
    }
}
