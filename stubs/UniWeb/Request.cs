// Replacement for the UniWeb plug-in (namespace HTTP): a real HTTP request made with HttpClient on
// a background thread. Send() starts it; poll isDone, then read exception (connection refused,
// time-out after 10 s...) or response (status and body).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace HTTP
{
    public class Request
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private int done;
        private int sent;

        /// <summary>
        /// Throws UriFormatException for a URL that is not absolute.
        /// </summary>
        public Request(string method, string uri)
        {
            this.method = method.ToUpperInvariant();
            this.uri = new Uri(uri, UriKind.Absolute);
        }

        public string method { get; private set; }

        public Uri uri { get; private set; }

        /// <summary>
        /// The request body, sent as UTF-8.
        /// </summary>
        public string Text { get; set; }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public bool isDone
        {
            get { return Volatile.Read(ref done) == 1; }
        }

        /// <summary>
        /// Set when the request failed before an answer came.
        /// </summary>
        public Exception exception { get; private set; }

        public Response response { get; private set; }

        /// <summary>
        /// Starts the request; a second call does nothing.
        /// </summary>
        public void Send()
        {
            if (Interlocked.Exchange(ref sent, 1) == 0)
            {
                UnityEngine.Engine.Track(Task.Run(Run));
            }
        }

        private async Task Run()
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    string contentType = "application/json";
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            contentType = header.Value;
                        }
                        else
                        {
                            message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    if (Text != null)
                    {
                        message.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(Text));
                        message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                    }
                    using (HttpResponseMessage answer = await client.SendAsync(message))
                    {
                        byte[] body = await answer.Content.ReadAsByteArrayAsync();
                        response = new Response((int)answer.StatusCode, body);
                    }
                }
            }
            catch (Exception e)
            {
                exception = e;
            }
            finally
            {
                Volatile.Write(ref done, 1);
            }
        }
    }

    public class Response
    {
        internal Response(int status, byte[] bytes)
        {
            this.status = status;
            this.bytes = bytes;
        }

        public int status { get; private set; }

        public byte[] bytes { get; private set; }

        /// <summary>
        /// The body as UTF-8.
        /// </summary>
        public string Text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }
}
