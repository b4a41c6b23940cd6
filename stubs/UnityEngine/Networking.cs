// Stand-in of Unity's web requests (UnityEngine.Networking) and WWWForm, for running this project without Unity.
// Requests are real HTTP; one in flight completes before the next frame runs, so a job's output does not depend on
// the machine's speed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
    /// <summary>Form fields, sent url-encoded.</summary>
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) =>
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        /// <summary>
        /// Each request here waits at most 30 seconds and then ends as a ConnectionError with
        /// "Request timeout". Unity's default timeout of 0 never gives up, and this stub has no
        /// timeout property to change it.
        /// </summary>
        static readonly TimeSpan timeOut = TimeSpan.FromSeconds(30);
        static readonly List<UnityWebRequest> inFlight = new List<UnityWebRequest>();

        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        Task<(long code, byte[] body, string failure)> sending;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => operation != null && operation.isDone;

        public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call to SendWebRequest replaces the operation and queues the request again,
            // unlike Unity, which throws InvalidOperationException for a request that was already
            // sent.
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            if (!Player.Online) sending = Task.FromResult((0L, (byte[])null, "Cannot resolve destination host"));
            else if (!Uri.TryCreate(url, UriKind.Absolute, out var address)) sending = Task.FromResult((0L, (byte[])null, "Malformed URL"));
            else sending = Task.Run(() => Send(Message(address)));
            inFlight.Add(this);
            return operation;
        }

        HttpRequestMessage Message(Uri address)
        {
            var message = new HttpRequestMessage(new HttpMethod(method), address);
            if (uploadHandler?.payload != null) message.Content = new ByteArrayContent(uploadHandler.payload);
            foreach (var h in headers)
            {
                if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content ??= new ByteArrayContent(Array.Empty<byte>());
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                }
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return message;
        }

        static async Task<(long, byte[], string)> Send(HttpRequestMessage message)
        {
            try
            {
                using var response = await client.SendAsync(message).ConfigureAwait(false);
                var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return ((long)response.StatusCode, body, null);
            }
            catch (Exception e) when (e is HttpRequestException || e is NotSupportedException)
            {
                return (0L, null, "Cannot connect to destination host");
            }
        }

        void Finish()
        {
            if (!sending.Wait(timeOut))
            {
                result = Result.ConnectionError;
                error = "Request timeout";
            }
            else
            {
                var (code, body, failure) = sending.Result;
                responseCode = code;
                if (failure != null)
                {
                    result = Result.ConnectionError;
                    error = failure;
                }
                else
                {
                    if (downloadHandler != null) downloadHandler.bytes = body;
                    result = code >= 400 ? Result.ProtocolError : Result.Success;
                    if (code >= 400) error = $"HTTP/1.1 {code} {ReasonPhrase((int)code)}";
                }
            }
            operation.Complete();
        }

        static string ReasonPhrase(int code) => new HttpResponseMessage((System.Net.HttpStatusCode)code).ReasonPhrase;

        /// <summary>Completes every request in flight; the player runs it before each frame.</summary>
        internal static void Settle()
        {
            var due = inFlight.ToList();
            inFlight.Clear();
            foreach (var request in due) request.Finish();
        }

        internal static void Clear() => inFlight.Clear();

        /// <summary>
        /// Disposing only takes the request out of the list that Settle finishes, so a request
        /// disposed while in flight never completes and its result stays InProgress. Unlike Unity's
        /// default, it does not dispose the upload and download handlers.
        /// </summary>
        public void Dispose() => inFlight.Remove(this);
    }
}
