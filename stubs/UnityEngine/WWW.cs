// Unity engine stand-in: WWW and WWWForm over HttpClient; the request completes when the WWW is made.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// This is always true because the constructor blocks until the response arrives, unlike
        /// Unity, where isDone stays false until the background request finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                HttpResponseMessage r = form == null ? s_Client.GetAsync(url).Result
                    : s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).Result;
                bytes = r.Content.ReadAsByteArrayAsync().Result;
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = (e is AggregateException ? e.InnerException : e).Message;
            }
        }
    }
}
