/*
 * Builds an HTTPS URL from a host, an optional bracketed query-mode segment, a view path and
 * escaped query parameters, starts a Unity WWW request for it, and parses the JSON reply into
 * public fields. Callers add parameters with AddParam, call BeginRequest, wait for the WWW to
 * finish, then call ParseResponse. The stored request is shared by BeginRequest, ParseResponse()
 * and Error, so BeginRequest must come first. Replies in "update" mode fill Key and Data; other
 * replies fill Columns, ResultCount and Rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talnovex
{
    public class Query
    {
        /// <summary>
        /// Constructors copy this value when an instance is created, so later changes only reach
        /// new instances; it is concatenated straight before the path, so it should end with a
        /// slash.
        /// </summary>
        public static string DefaultHost = "www.service-host.example/";
        public static bool PlainTextMode = true;
        public string Host;
        public string Viewpath;
        public int ResultCount;
        WWW request;
        public string QueryMode;

        private Dictionary<string, string> queryString = new Dictionary<string, string>();
        private Dictionary<string, string> formData = new Dictionary<string, string>();

        public string RootName;
        public List<string> Data = new List<string>();
        public List<Column> Columns = new List<Column>();
        public List<DbDataRecord> Rows = new List<DbDataRecord>();
        public int Key;

        public static Query Instance = new Query();

        public Query()
        {
            Host = DefaultHost;
        }

        public Query(string viewpath)
        {
            Host = DefaultHost;
            Viewpath = viewpath;
        }

        public Query(string host, string viewpath)
        {
            Host = host;
            Viewpath = viewpath;
        }

        public string RequestPath
        {
            get
            {
                string modePath = string.Empty;

                if (!String.IsNullOrEmpty(QueryMode))
                    modePath = "[qm-" + QueryMode + "]/";


                string queryPath = string.Empty;
                if (queryString.Keys.Count > 0)
                {
                    // Every pair is followed by "&", so {a:1, b:2} yields "?a=1&b=2&".
                    foreach (KeyValuePair<string, string> pair in queryString)
                        queryPath += WWW.EscapeURL(pair.Key) + "=" + WWW.EscapeURL(pair.Value) + "&";

                    queryPath = "?" + queryPath;
                }

                string path = "https://" + Host + modePath+ Viewpath + queryPath;
                
                Debug.Log(path);
                return path;
            }
        }

        public void Reset()
        {
            // Only the parameters are cleared; QueryMode, Viewpath and the parsed results stay.
            queryString.Clear();
        }

        public void AddParam(string name, string value)
        {
            // Assigning through the indexer means a repeated name replaces its earlier value.
            queryString[name] = value;
        }

        public WWW BeginRequest(string viewPath, string queryMode = "")
        {
            // The empty default also clears any earlier mode, which drops the [qm-] segment from
            // the URL.
            QueryMode = queryMode;
            Viewpath = viewPath;

            return BeginRequest();
        }

        public WWW BeginRequest()
        {
            request = new WWW(RequestPath);
            return request;
        }

        public bool ParseResponse()
        {
            // Reads the text of the stored request, so the request must already have finished.
            return ParseResponse(request.text);
        }

        public bool ParseResponse(string response)
        {
            JSONObject resultJSON = new JSONObject(response);
            // A reply that is not a JSON object returns false and leaves earlier results
            // unchanged.
            if (resultJSON.type != JSONObject.Type.OBJECT)
                return false;


            // Only the first key of the top-level object is used as the root.
            RootName = resultJSON.keys[0];
            Debug.Log("RootName:" + RootName);

            JSONObject root = resultJSON.GetField(RootName);
            if (QueryMode == "update")
            {
                // The numeric Id is cast to int, which drops any fraction.
                Key = (int) root.GetField("Id").n;
                Data.Clear();
                List<JSONObject> rawData = root.GetField("data").list;

                foreach (JSONObject data in rawData)
                {
                    Data.Add(data.str);
                    Debug.Log("Data:" + data.str);
                }
                return true;
            }

            JSONObject queryRoot = root.GetField("Query");

            List<JSONObject> columns = queryRoot.GetField("Columns").list;
            Columns.Clear();
            for (int i = 0; i < columns.Count; i++)
                Columns.Add(new Column(columns[i].str, i));

            JSONObject resultCount = queryRoot.GetField("ResultCount");

            ResultCount = (int) resultCount.n;

            List<JSONObject> rows = queryRoot.GetField("Rows").list;
            Rows.Clear();
            foreach (JSONObject row in rows)
            {
                List<JSONObject> cells = row.list;
                DbDataRecord record = new DbDataRecord();
                Rows.Add(record);

                for (int i = 0; i < cells.Count; i++)
                {
                    // The cell at index i is stored under the name of column i.
                    record[Columns[i].Name] = cells[i].str;
                    Debug.Log(Columns[i].Name+ ": "+ cells[i].str);
                }

            }

            return true;
        }

        public string Error{ get { return request.error; } }
        /// <summary>
        /// True whenever the request reports a non-empty error string.
        /// </summary>
        public bool HasError{ get { return !string.IsNullOrEmpty(Error); } }
    }
}
