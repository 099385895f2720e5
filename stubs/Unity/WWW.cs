// Stands in for UnityEngine.WWW and WWWForm: a real HTTP request on a background task, the scripts' server address replaced by GAME_SERVER.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public sealed class WWW : IDisposable
    {
        const string ScriptsServer = "http://203.0.113.10";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task task;
        volatile bool done;
        string m_error, m_text = "";

        public WWW(string url) : this(url, null) { }

        /// <summary>GET, or POST form-urlencoded when a form is given. Without GAME_SERVER no request is
        /// made for the scripts' server and the WWW ends with an error.</summary>
        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith(ScriptsServer))
            {
                string server = Environment.GetEnvironmentVariable("GAME_SERVER");
                if (string.IsNullOrEmpty(server))
                {
                    m_error = "Cannot connect to destination host (GAME_SERVER is not set)";
                    done = true;
                    return;
                }
                url = server.TrimEnd('/') + url.Substring(ScriptsServer.Length);
            }
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage resp = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    m_text = await resp.Content.ReadAsStringAsync();
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { m_error = e.Message; }
                finally { done = true; }
            });
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? m_error : null; } }
        public string text { get { return done ? m_text : ""; } }
        public void Dispose() { }

        /// <summary>The frame loop waits for the answer, so a request takes no game time beyond a frame.</summary>
        internal void Wait() { if (task != null) task.Wait(TimeSpan.FromSeconds(15)); }
    }
}
