// Part of the Unity stand-in: the legacy WWW class as a real HTTP GET on a background thread.
using System;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Each instance starts a background thread that blocks on a shared HttpClient GET. Until that
    /// GET finishes, error reads null and text is empty, and a non-success status keeps the body as
    /// text.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly string address;
        private volatile bool done;
        private string body = "";
        private string failure;

        public WWW(string url)
        {
            address = url;
            Thread worker = new Thread(Fetch);
            worker.IsBackground = true;
            worker.Start();
        }

        private void Fetch()
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(address).Result)
                {
                    body = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                body = "";
                failure = e.GetBaseException().Message;
            }
            done = true;
        }

        public string url
        {
            get { return address; }
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>Null when the request succeeded, else what went wrong.</summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        public string text
        {
            get { return done ? body : ""; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }
    }
}
