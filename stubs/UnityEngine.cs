// A plain stand-in for the Unity engine: only the Debug and WWW members that Query calls.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        public string text = string.Empty;
        public string error;

        /// <summary>
        /// Blocks until the reply arrives, while Unity's WWW returns at once and fills text later.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    error = (int) response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }
}
