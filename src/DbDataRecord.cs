using System.Collections.Generic;

namespace Talnovex
{
    // A row's cells by column name.
    public class DbDataRecord : Dictionary<string, string>
    {
    }
}
