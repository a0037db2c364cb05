// A plain stand-in for the query service: it answers from the request's own parameters.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public static class Service
{
    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    public static WebApplication Start(string[] args)
    {
        WebApplication app = WebApplication.Create(args);

        app.MapGet("/{view}", (string view, HttpRequest request) => Reply(view, new
        {
            Query = new { Columns = request.Query.Keys, ResultCount = 1, Rows = new[] { Values(request) } }
        }));

        app.MapGet("/[qm-update]/{view}", (string view, HttpRequest request) =>
        {
            int.TryParse(request.Query["Id"], out int id);
            return Reply(view, new { Id = id, data = Values(request) });
        });

        app.Start();
        return app;
    }

    static IEnumerable<string> Values(HttpRequest request)
    {
        return request.Query.Select(pair => pair.Value.ToString());
    }

    static IResult Reply(string view, object root)
    {
        return Results.Json(new Dictionary<string, object> { [view] = root }, new JsonSerializerOptions());
    }
}
