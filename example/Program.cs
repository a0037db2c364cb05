// Does a game script's part. Arguments: host, view path, query mode (empty for a table), name=value parameters.
using System;
using Talnovex;

/// <summary>
/// Parameters begin at the fourth argument, and each one splits at its first '=' only, so "q=a=b"
/// gives name q and value a=b.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        Query.DefaultHost = args[0];
        Query query = new Query();
        for (int i = 3; i < args.Length; i++)
        {
            string[] pair = args[i].Split('=', 2);
            query.AddParam(pair[0], pair[1]);
        }

        // A request error is reported before any parse is tried. Update replies then show Key and
        // Data, and other modes show columns and rows.
        query.BeginRequest(args[1], args[2]);
        if (query.HasError)
            Console.WriteLine("Error: " + query.Error);
        else if (!query.ParseResponse())
            Console.WriteLine("The reply was not read.");
        else if (query.QueryMode == "update")
            Console.WriteLine("Key: " + query.Key + ", Data: " + string.Join(", ", query.Data));
        else
        {
            foreach (Column column in query.Columns)
                Console.WriteLine("Column " + column.Index + ": " + column.Name);
            // Each row's cells are printed in column order, and each cell is looked up in the row
            // by its column's name.
            foreach (DbDataRecord row in query.Rows)
                Console.WriteLine("Row: " + string.Join(", ", query.Columns.ConvertAll(column => column.Name + "=" + row[column.Name])));
            Console.WriteLine("ResultCount: " + query.ResultCount);
        }
    }
}
