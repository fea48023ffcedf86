// Stand-in for UnityEngine.Networking: UnityWebRequest makes the real HTTP request with HttpClient.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        internal readonly byte[] data;
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class DownloadHandlerBuffer
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : System.IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public string method { get; set; } = "GET";
        public string url { get; set; }
        public UploadHandlerRaw uploadHandler { get; set; }
        public DownloadHandlerBuffer downloadHandler { get; set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>Nothing native is held here: the response was read whole when it was sent.</summary>
        public void Dispose() { }

        /// <summary>Sends at once and hands back a finished operation; a failure leaves the body empty
        /// and sets error, as Unity does.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var h in headers)
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            try
            {
                using var response = client.Send(message);
                var body = response.Content.ReadAsStream();
                var text = new System.IO.StreamReader(body, Encoding.UTF8).ReadToEnd();
                if (downloadHandler != null) downloadHandler.text = text;
                if (!response.IsSuccessStatusCode) error = "HTTP " + (int)response.StatusCode;
            }
            catch (HttpRequestException e)
            {
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { progress = 1, isDone = true };
        }
    }
}
