// Stand-in for the game's HTTP servers: the red-packet API, the activity API (commonTool.htm), the broadcast file and the log upload, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Player.Server
{
    /// <summary>
    /// One small HTTP server for every address the game's settings name (AppInfoConfig.DownloadServerBaseURL,
    /// ServerBaseURL, CDNServerBaseURL, ClientConfig.UploadServerBaseURL). Routes by the end of the path, so the
    /// prefixes in the settings are free:
    /// POST .../redPackInfo|redPackRand|redPackGain|redPackDraw|redPackDrawRecord (JSON body),
    /// POST .../commonTool.htm?action=PHONE_INIT|PHONE_SIGN|PHONE_DRAW (JSON body),
    /// GET .../guangbo.json, POST /upload... (log upload, kept in Uploads).
    /// </summary>
    public sealed class GameServers : IDisposable
    {
        /// <summary>The port that the shipped settings (Bytes/AllConfigData.bytes) name.</summary>
        public const int DefaultPort = 18080;

        private readonly GameServerState _state;
        private readonly List<string> _requests = new List<string>();
        private readonly List<ReceivedUpload> _uploads = new List<ReceivedUpload>();
        private HttpListener _listener;
        private Thread _loop;

        /// <summary>stateFile: where the players are kept from one start to the next (null: in memory only).</summary>
        public GameServers(int seed = 1, string stateFile = null)
        {
            _state = new GameServerState(seed, stateFile);
            GuangBoJson = "{\"guangbo\":[{\"id\":1,\"content\":\"欢迎来到游戏\",\"weight\":1}]}";
        }

        public int Port { get; private set; }

        public string BaseUrl { get; private set; }

        /// <summary>The game state the answers are computed from (balances, packets, sign days, draws, the clock).</summary>
        public GameServerState State
        {
            get { return _state; }
        }

        /// <summary>The body served for guangbo.json.</summary>
        public string GuangBoJson { get; set; }

        /// <summary>Every request handled, in order, as "redPackInfo", "PHONE_INIT", "guangbo.json", "upload", ...</summary>
        public List<string> Requests
        {
            get
            {
                lock (_requests)
                {
                    return new List<string>(_requests);
                }
            }
        }

        /// <summary>The log uploads received.</summary>
        public List<ReceivedUpload> Uploads
        {
            get
            {
                lock (_uploads)
                {
                    return new List<ReceivedUpload>(_uploads);
                }
            }
        }

        /// <summary>Listens on 127.0.0.1:port (0 = a free port) and returns the base URL, "http://127.0.0.1:PORT/".</summary>
        public string Start(int port = DefaultPort)
        {
            if (_listener != null)
            {
                return BaseUrl;
            }
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            HttpListener listener = _listener;
            _loop = new Thread(() => Loop(listener)) { IsBackground = true, Name = "GameServers" };
            _loop.Start();
            return BaseUrl;
        }

        public void Stop()
        {
            HttpListener listener = _listener;
            if (listener == null)
            {
                return;
            }
            _listener = null;
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            _loop.Join(2000);
        }

        public void Dispose()
        {
            Stop();
        }

        private void Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            try
            {
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string path = request.Url.AbsolutePath;
                string last = path.Substring(path.LastIndexOf('/') + 1);
                Reply reply;
                if (last == "commonTool.htm")
                {
                    string action = request.QueryString["action"] ?? "";
                    Log(action);
                    reply = _state.HandleActivity(action, ParseJson(body));
                }
                else if (GameServerState.IsRedPackPath(last))
                {
                    Log(last);
                    reply = _state.HandleRedPack(last, ParseJson(body));
                }
                else if (last == "guangbo.json" && request.HttpMethod == "GET")
                {
                    Log(last);
                    reply = Reply.Json(200, GuangBoJson);
                }
                else if (path.StartsWith("/upload", StringComparison.Ordinal) && request.HttpMethod == "POST")
                {
                    Log("upload");
                    ReceivedUpload upload = ReceivedUpload.Parse(path, request.ContentType, body);
                    lock (_uploads)
                    {
                        _uploads.Add(upload);
                    }
                    reply = Reply.Json(200, "{\"result\":\"ok\"}");
                }
                else
                {
                    Log("404 " + path);
                    reply = Reply.Json(404, "{\"error\":\"not found\"}");
                }
                Write(response, reply);
            }
            catch (Exception e)
            {
                try
                {
                    Write(response, Reply.Json(500, JsonSerializer.Serialize(new { error = e.Message })));
                }
                catch (Exception)
                {
                }
            }
        }

        private static JsonElement ParseJson(byte[] body)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(body.Length == 0 ? Encoding.UTF8.GetBytes("{}") : body))
                {
                    return doc.RootElement.Clone();
                }
            }
            catch (JsonException)
            {
                using (JsonDocument doc = JsonDocument.Parse("{}"))
                {
                    return doc.RootElement.Clone();
                }
            }
        }

        private static void Write(HttpListenerResponse response, Reply reply)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
            response.StatusCode = reply.Status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        private void Log(string what)
        {
            lock (_requests)
            {
                _requests.Add(what);
            }
        }
    }

    /// <summary>A status code and a JSON body.</summary>
    public sealed class Reply
    {
        public int Status;
        public string Body;

        public static Reply Json(int status, string body)
        {
            return new Reply { Status = status, Body = body };
        }

        public static Reply Of(object value)
        {
            return new Reply { Status = 200, Body = JsonSerializer.Serialize(value) };
        }
    }

    /// <summary>One log upload as received: the form's text fields and files (multipart or url-encoded), and the raw body.</summary>
    public sealed class ReceivedUpload
    {
        public string Path;
        public string ContentType;
        public byte[] Body;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public List<ReceivedFile> Files = new List<ReceivedFile>();

        public static ReceivedUpload Parse(string path, string contentType, byte[] body)
        {
            ReceivedUpload upload = new ReceivedUpload { Path = path, ContentType = contentType ?? "", Body = body };
            string type = upload.ContentType;
            int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
            {
                string boundary = type.Substring(b + 9).Trim().Trim('"');
                int semicolon = boundary.IndexOf(';');
                if (semicolon >= 0)
                {
                    boundary = boundary.Substring(0, semicolon);
                }
                upload.ParseMultipart(Encoding.ASCII.GetBytes("--" + boundary));
            }
            else if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string pair in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                    upload.Fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return upload;
        }

        private void ParseMultipart(byte[] boundary)
        {
            int pos = IndexOf(Body, boundary, 0);
            while (pos >= 0)
            {
                int start = pos + boundary.Length;
                if (start + 2 > Body.Length || (Body[start] == '-' && Body[start + 1] == '-'))
                {
                    return;
                }
                start += 2;
                int headerEnd = IndexOf(Body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                int next = IndexOf(Body, boundary, start);
                if (headerEnd < 0 || next < 0)
                {
                    return;
                }
                string headers = Encoding.UTF8.GetString(Body, start, headerEnd - start);
                int dataStart = headerEnd + 4;
                int dataEnd = next - 2;
                byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(Body, dataStart, data, 0, data.Length);
                string name = HeaderParam(headers, "name");
                string fileName = HeaderParam(headers, "filename");
                if (fileName != null)
                {
                    Files.Add(new ReceivedFile { Name = name, FileName = fileName, Data = data });
                }
                else if (name != null)
                {
                    Fields[name] = Encoding.UTF8.GetString(data);
                }
                pos = next;
            }
        }

        private static string HeaderParam(string headers, string key)
        {
            string marker = " " + key + "=\"";
            int i = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (i < 0)
            {
                marker = ";" + key + "=\"";
                i = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            }
            if (i < 0)
            {
                return null;
            }
            int s = i + marker.Length;
            int e = headers.IndexOf('"', s);
            return e < 0 ? null : headers.Substring(s, e - s);
        }

        private static int IndexOf(byte[] haystack, byte[] needle, int from)
        {
            for (int i = from; i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public sealed class ReceivedFile
    {
        public string Name;
        public string FileName;
        public byte[] Data;
    }
}
