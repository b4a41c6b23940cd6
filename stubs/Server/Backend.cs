// Stand-in of the app's backend (a game's server): an HttpListener on 127.0.0.1 answering the login, the user view, the device
// registration, the chapters (data and PDF) and the periodic table's element CSV from the users, tokens, devices, chapters and table it
// keeps, for running this project without it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace StandIn
{
    /// <summary>The app's backend on 127.0.0.1: users, their tokens and their devices, answered over HTTP.</summary>
    public sealed class Backend : IDisposable
    {
        sealed class Chapter
        {
            public int Version;
            public string YoutubeLink;
            public List<(int startPage, int pageCount, string youtubeLink)> Sections = new List<(int, int, string)>();
            public int Pages => Sections.Count == 0 ? 1 : Sections.Max(s => s.startPage + s.pageCount - 1);
        }

        sealed class Account
        {
            public string Password, NickName;
            public readonly List<string> Devices = new List<string>();
        }

        delegate (int status, object body) Handler(HttpListenerRequest request, string body);

        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly object gate = new object();
        readonly Dictionary<string, Account> users = new Dictionary<string, Account>();
        readonly Dictionary<string, (string user, DateTime expiry)> tokens = new Dictionary<string, (string, DateTime)>();
        readonly Dictionary<int, Chapter> chapters = new Dictionary<int, Chapter>();
        readonly HashSet<string> videos = new HashSet<string>();
        readonly Dictionary<(string method, string path), Handler> routes;
        HttpListener listener;
        string stateFile;
        string elementTable;

        /// <summary>The base address, "http://127.0.0.1:PORT" (no trailing slash).</summary>
        public string Url { get; private set; }
        /// <summary>How long an issued token stays valid.</summary>
        public int TokenLifetimeSeconds { get; set; } = 3600;
        /// <summary>How many devices one user may register.</summary>
        public int DevicesPerUser { get; set; } = 1;

        /// <summary>Starts listening on a free port of 127.0.0.1.</summary>
        public Backend()
        {
            routes = new Dictionary<(string, string), Handler>
            {
                [("POST", "/oauth/token")] = Token,
                [("GET", "/user/view")] = UserView,
                [("POST", "/device-restrictions/register")] = RegisterDevice,
                [("GET", "/chaptertopics/list/withindex/by/chapterId")] = ChapterData,
                [("GET", "/pdf")] = ChapterPdf,
                [("GET", "/video")] = Video,
                [("GET", "/elements.csv")] = ElementTable,
            };
            Listen(0);
        }

        /// <summary>Listens on the port, or on a free port of 127.0.0.1 if it is 0 or taken.</summary>
        void Listen(int port)
        {
            for (int attempt = 1; ; attempt++)
            {
                if (port == 0 || attempt > 1)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                var candidate = new HttpListener();
                candidate.Prefixes.Add($"http://127.0.0.1:{port}/");
                try { candidate.Start(); }
                catch (HttpListenerException) when (attempt < 5) { candidate.Close(); continue; }
                listener = candidate;
                Url = $"http://127.0.0.1:{port}";
                break;
            }
            _ = AcceptLoop(listener);
        }

        /// <summary>Adds a user, or replaces the password and nickname of one that exists.</summary>
        public void AddUser(string userName, string password, string nickName = "")
        {
            lock (gate)
            {
                if (!users.TryGetValue(userName, out var account)) users[userName] = account = new Account();
                account.Password = password;
                account.NickName = nickName ?? "";
            }
        }

        /// <summary>Adds a chapter, or replaces one: its PDF's version, video link and sections (1-based start page, page count,
        /// video link). Its PDF, served at /pdf/{id}.pdf, has as many blank pages as the sections reach.</summary>
        public void AddChapter(int chapterId, int version, string youtubeLink, params (int startPage, int pageCount, string youtubeLink)[] sections)
        {
            lock (gate) chapters[chapterId] = new Chapter { Version = version, YoutubeLink = youtubeLink ?? "", Sections = sections.ToList() };
        }

        /// <summary>Sets the element table served at /elements.csv: a header row, then one element a row.</summary>
        public void AddElementTable(string csv)
        {
            lock (gate) elementTable = csv;
        }

        /// <summary>Applies a JSON settings file: tokenLifetimeSeconds, devicesPerUser, users, chapters, videos (their names) and
        /// elementTable (a CSV file's path, from the settings file's folder), each optional.</summary>
        public void Load(string settingsFile)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(settingsFile));
            var root = doc.RootElement;
            if (root.TryGetProperty("tokenLifetimeSeconds", out var lifetime)) TokenLifetimeSeconds = lifetime.GetInt32();
            if (root.TryGetProperty("devicesPerUser", out var devices)) DevicesPerUser = devices.GetInt32();
            if (root.TryGetProperty("users", out var list))
                foreach (var user in list.EnumerateArray())
                    AddUser(Text(user, "userName"), Text(user, "password"), Text(user, "nickName"));
            if (root.TryGetProperty("chapters", out var chapterList))
                foreach (var chapter in chapterList.EnumerateArray())
                    AddChapter(chapter.GetProperty("id").GetInt32(), chapter.GetProperty("version").GetInt32(), Text(chapter, "youtubeLink"),
                        chapter.GetProperty("sections").EnumerateArray()
                            .Select(section => (section.GetProperty("startPage").GetInt32(), section.GetProperty("pageCount").GetInt32(), Text(section, "youtubeLink")))
                            .ToArray());
            if (root.TryGetProperty("videos", out var videoList))
                lock (gate) videos.UnionWith(videoList.EnumerateArray().Select(video => video.GetString()));
            if (root.TryGetProperty("elementTable", out var table))
                AddElementTable(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settingsFile)), table.GetString())));
        }

        /// <summary>Keeps its port, the issued tokens and the registered devices in the file, taking up those it already holds,
        /// so that a session and the addresses saved with it outlive a restart.</summary>
        public void Keep(string file)
        {
            stateFile = file;
            if (!File.Exists(file)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            if (doc.RootElement.TryGetProperty("port", out var port) && port.GetInt32() != new Uri(Url).Port)
            {
                listener.Close();
                Listen(port.GetInt32());
            }
            lock (gate)
            {
                foreach (var token in doc.RootElement.GetProperty("tokens").EnumerateObject())
                    tokens[token.Name] = (Text(token.Value, "user"), token.Value.GetProperty("expiry").GetDateTime());
                foreach (var user in doc.RootElement.GetProperty("devices").EnumerateObject())
                    foreach (var device in user.Value.EnumerateArray())
                        if (users.ContainsKey(user.Name)) AddDevice(user.Name, device.GetString());
            }
        }

        void Save()
        {
            if (stateFile == null) return;
            var state = new
            {
                port = new Uri(Url).Port,
                tokens = tokens.ToDictionary(t => t.Key, t => new { t.Value.user, t.Value.expiry }),
                devices = users.ToDictionary(u => u.Key, u => u.Value.Devices),
            };
            File.WriteAllText(stateFile, JsonSerializer.Serialize(state, json));
        }

        /// <summary>Records a device the user has already registered elsewhere.</summary>
        public void AddDevice(string userName, string deviceId)
        {
            lock (gate)
            {
                if (!users.TryGetValue(userName, out var account)) throw new ArgumentException("No such user: " + userName, nameof(userName));
                if (!account.Devices.Contains(deviceId)) account.Devices.Add(deviceId);
            }
        }

        /// <summary>Makes every token issued so far expired.</summary>
        public void ExpireTokens()
        {
            lock (gate)
                foreach (var token in tokens.Keys.ToList()) tokens[token] = (tokens[token].user, DateTime.MinValue);
        }

        /// <summary>Stops listening.</summary>
        public void Dispose() => listener.Close();

        async Task AcceptLoop(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            (int status, object body) answer;
            try
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8)) body = reader.ReadToEnd();
                string path = request.Url.AbsolutePath;
                if (path.StartsWith("/pdf/")) path = "/pdf";
                if (path.StartsWith("/video/")) path = "/video";
                if (routes.TryGetValue((request.HttpMethod, path), out var handler))
                    lock (gate)
                    {
                        answer = handler(request, body);
                        Save();
                    }
                else if (routes.Keys.Any(route => route.path == path)) answer = Message(405, "Method not allowed");
                else answer = Message(404, "Not found");
            }
            catch (Exception e) { answer = Message(500, e.Message); }
            try
            {
                byte[] bytes = answer.body as byte[] ?? (answer.body is string text ? Encoding.UTF8.GetBytes(text) : JsonSerializer.SerializeToUtf8Bytes(answer.body, json));
                context.Response.StatusCode = answer.status;
                context.Response.ContentType = answer.body is byte[] ? (request.Url.AbsolutePath.StartsWith("/video/") ? "video/mp4" : "application/pdf")
                    : answer.body is string ? "text/csv; charset=utf-8" : "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        (int, object) Token(HttpListenerRequest request, string body)
        {
            // Only the "Basic " prefix of the Authorization header is checked here, and the client
            // id and secret it carries are never decoded or compared, whereas an OAuth 2 token
            // endpoint that requires client authentication rejects a client whose credentials do
            // not match.
            if (!(request.Headers["Authorization"] ?? "").StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return (401, new { error = "invalid_client", error_description = "Client authentication is required" });
            var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=', 2))
                .GroupBy(kv => WebUtility.UrlDecode(kv[0])).ToDictionary(g => g.Key, g => WebUtility.UrlDecode(g.First().ElementAtOrDefault(1) ?? ""));
            string Field(string name) => form.TryGetValue(name, out var value) ? value : "";
            if (Field("grant_type") != "password")
                return (400, new { error = "unsupported_grant_type", error_description = "Unsupported grant type: " + Field("grant_type") });
            if (!users.TryGetValue(Field("username"), out var account) || account.Password != Field("password"))
                return (400, new { error = "invalid_grant", error_description = "Bad credentials" });
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            tokens[token] = (Field("username"), DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds));
            return (200, new { access_token = token, token_type = "bearer", expires_in = TokenLifetimeSeconds });
        }

        (int, object) UserView(HttpListenerRequest request, string body)
        {
            string userName = Authorize(request);
            if (userName == null) return Message(401, "Unauthorized");
            string mobileNo = userName.Length > 0 && userName.All(char.IsAsciiDigit) ? userName : "";
            return (200, new { message = "Success", messageType = 1, responseCode = 200,
                item = new { userName, nickName = users[userName].NickName, mobileNo, userType = 1, userStatus = 1 } });
        }

        (int, object) RegisterDevice(HttpListenerRequest request, string body)
        {
            string userName = Authorize(request);
            if (userName == null) return Message(401, "Unauthorized");
            string deviceId = "";
            try
            {
                using var doc = JsonDocument.Parse(body);
                if (doc.RootElement.ValueKind == JsonValueKind.Object)
                    deviceId = Text(doc.RootElement, "windowsId") is { Length: > 0 } windows ? windows : Text(doc.RootElement, "androidId");
            }
            catch (JsonException) { }
            if (deviceId.Length == 0) return Message(400, "A device id is required");
            var devices = users[userName].Devices;
            if (devices.Contains(deviceId)) return Message(200, "Device already registered");
            if (devices.Count >= DevicesPerUser) return Message(403, "This account is already registered on another device");
            devices.Add(deviceId);
            return Message(200, "Device registered");
        }

        /// <summary>The chapter's data as the chapter API lists it: an item with its PDF's address and version, its video link
        /// and its sections; an unknown chapter lists no item.</summary>
        (int, object) ChapterData(HttpListenerRequest request, string body)
        {
            if (Authorize(request) == null) return Message(401, "Unauthorized");
            if (!int.TryParse(request.QueryString["chapterId"], out int id) || !chapters.TryGetValue(id, out var chapter))
                return (200, new { message = "No data found", messageType = 0, responseCode = 200, item = Array.Empty<object>() });
            var item = new
            {
                pdfUrl = $"{Url}/pdf/{id}.pdf",
                youtubeLink = chapter.YoutubeLink,
                version = chapter.Version,
                pdfIndexResponses = chapter.Sections.Select(s => new { s.startPage, s.pageCount, s.youtubeLink }),
            };
            return (200, new { message = "Success", messageType = 1, responseCode = 200, item = new[] { item } });
        }

        /// <summary>The chapter's PDF: a minimal document of blank A4 pages.</summary>
        (int, object) ChapterPdf(HttpListenerRequest request, string body)
        {
            string name = Path.GetFileNameWithoutExtension(request.Url.AbsolutePath);
            if (!int.TryParse(name, out int id) || !chapters.TryGetValue(id, out var chapter)) return Message(404, "Not found");
            return (200, BlankPdf(chapter.Pages));
        }

        /// <summary>A lesson video it keeps: a blank placeholder, the file-type box of an MP4 and no frames; another is not found.</summary>
        (int, object) Video(HttpListenerRequest request, string body) => !videos.Contains(Path.GetFileName(request.Url.AbsolutePath)) ? Message(404, "Not found") :
            (200, new byte[] { 0, 0, 0, 16, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'i', (byte)'s', (byte)'o', (byte)'m', 0, 0, 2, 0 });
        /// <summary>The element table as CSV text; none set is not found.</summary>
        (int, object) ElementTable(HttpListenerRequest request, string body) => elementTable == null ? Message(404, "Not found") : (200, elementTable);

        static byte[] BlankPdf(int pages)
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                $"<< /Type /Pages /Kids [{string.Join(" ", Enumerable.Range(0, pages).Select(i => $"{i + 3} 0 R"))}] /Count {pages} >>",
            };
            for (int i = 0; i < pages; i++) objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>");
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>The user of the request's live bearer token, or null.</summary>
        string Authorize(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"] ?? "";
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
            return tokens.TryGetValue(header.Substring(7).Trim(), out var entry) && entry.expiry > DateTime.UtcNow && users.ContainsKey(entry.user)
                ? entry.user : null;
        }

        static (int, object) Message(int code, string text) =>
            (code, new { message = text, messageType = code == 200 ? 1 : 0, responseCode = code });

        static string Text(JsonElement element, string name) =>
            element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : "";
    }
}
