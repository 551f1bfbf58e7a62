// Stand-in for the Unity engine: WWW, a download started at construction on a background thread:
// http(s) URLs with HttpClient (GET), file URLs read from disk. Poll isDone (or yield the WWW in a
// coroutine); error is null on success.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string address;
        private byte[] data;
        private string failure;
        private Texture2D image;
        private int done;

        public WWW(string url)
        {
            address = url;
            Engine.Track(Task.Run(Fetch));
        }

        private async Task Fetch()
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    using (HttpResponseMessage response = await client.GetAsync(uri))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    failure = "Unsupported URL: " + address;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                Volatile.Write(ref done, 1);
            }
        }

        public string url
        {
            get { return address; }
        }

        public bool isDone
        {
            get { return Volatile.Read(ref done) == 1; }
        }

        /// <summary>
        /// null until done and on success; the reason otherwise.
        /// </summary>
        public string error
        {
            get { return isDone ? failure : null; }
        }

        public byte[] bytes
        {
            get { return isDone && data != null ? data : new byte[0]; }
        }

        /// <summary>
        /// A Texture2D holding the downloaded bytes (not decoded, 2x2), or null before done or on
        /// error.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (!isDone || failure != null)
                {
                    return null;
                }
                if (image == null)
                {
                    image = new Texture2D(2, 2);
                    image.LoadImage(bytes);
                }
                return image;
            }
        }
    }
}
