// Stand-in for the engine's web requests (UnityEngine.Networking): real HTTP through HttpClient,
// which honours the standard proxy settings (http_proxy), awaited by coroutines.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private readonly HttpMethod _method;
        private readonly string _url;
        private readonly WWWForm _form;

        public bool useHttpContinue { get; set; } = true;
        public Result result { get; private set; } = Result.InProgress;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(HttpMethod method, string url, WWWForm form)
        {
            _method = method;
            _url = url;
            _form = form;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(HttpMethod.Post, uri, formData);

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Send() };

        private async Task Send()
        {
            try
            {
                using var client = new HttpClient();
                using var request = new HttpRequestMessage(_method, _url);
                request.Headers.ExpectContinue = useHttpContinue;
                if (_form != null) request.Content = new FormUrlEncodedContent(_form.fields);
                using var response = await client.SendAsync(request);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
            }
            catch (HttpRequestException)
            {
                result = Result.ConnectionError;
            }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the request's native resources and handlers.
        /// </summary>
        public void Dispose() { }
    }
}
