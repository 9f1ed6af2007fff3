// Stand-in for the Unity engine: web requests as the scripts in src/ make them. Not Unity's code.
// Every request goes to GAME_SERVER (default http://127.0.0.1:5100), keeping the path and query of
// the URL the script gave, so no run reaches the address written in the scripts.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        readonly string method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandler() };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>Sends the request and waits for the answer; the operation is done when returned.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5100";
            var request = new HttpRequestMessage(new HttpMethod(method), new Uri(new Uri(server), new Uri(url).PathAndQuery));
            if (uploadHandler != null) request.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var header in headers)
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    string body = response.Content.ReadAsStringAsync().Result;
                    if (downloadHandler != null) downloadHandler.text = body;
                    isHttpError = (int)response.StatusCode >= 400;
                    if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>Releases the handlers; the request is not used after this.</summary>
        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }
}
