// Stand-in for the VK plug-in (com.playGenesis.VkUnityPlugin): Downloader fetches a URL with WWW in
// a coroutine and raises DownloadFinished, with the WWW and the caller's request code, when done.
using System;
using System.Collections;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public class DownloaderArgs : EventArgs
    {
        public WWW www;
        public string reqcode;
    }

    public class Downloader : MonoBehaviour
    {
        public event EventHandler<DownloaderArgs> DownloadFinished;

        public void download(string url, string reqcode)
        {
            StartCoroutine(Download(url, reqcode));
        }

        private IEnumerator Download(string url, string reqcode)
        {
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }
            if (www.error != null)
            {
                Debug.LogWarning("Downloader: " + url + ": " + www.error);
            }
            EventHandler<DownloaderArgs> handler = DownloadFinished;
            if (handler != null)
            {
                handler(this, new DownloaderArgs { www = www, reqcode = reqcode });
            }
        }
    }
}
