// Stand-in for the game's servers on 127.0.0.1: the web services (the "urls" service, the server list, the update
// files), the game server, which speaks the game's protocol and answers from the YAML scripts of this folder, and the
// battle records' download at the game port + 2 (LocalLogic's record lists, chat links and videos).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StubServer
{
    public sealed class ServerHost : IDisposable
    {
        const string Usage =
@"usage: dotnet run --project stubs/Server -- [--web-port N] [--game-port N] [--folder DIR]
  --web-port N    the web side's port (default 8090; 0 picks a free one)
  --game-port N   the game server's port (default 9090; 0 picks a free one)
  --folder DIR    the folder with world.yaml, scripts/*.yaml and www/ (default: stubs/Server at the repo root)";

        readonly string folder;
        readonly Scripts scripts;
        readonly TcpListener web;
        readonly TcpListener game;
        readonly TcpListener records;
        readonly List<string> log = new List<string>();
        readonly object gate = new object();
        Connection client;
        volatile bool disposed;
        long bytesRead;

        /// <summary>The bytes read from the game clients so far (frames and their length heads, acks too).</summary>
        public long BytesRead { get { return Interlocked.Read(ref bytesRead); } }

        /// <summary>Where each log line is also written as it comes (the console for Main); null for none.</summary>
        public TextWriter Echo { get; set; }

        public int WebPort { get; private set; }
        public int GamePort { get; private set; }
        public string UrlsAddress { get { return "http://127.0.0.1:" + WebPort + "/urls"; } }

        /// <summary>The lines printed so far.</summary>
        public IReadOnlyList<string> Log
        {
            get { lock (log) return log.ToArray(); }
        }

        public ServerHost(string serverFolder, int webPort = 0, int gamePort = 0)
        {
            folder = Path.GetFullPath(serverFolder);
            scripts = Scripts.Load(folder);
            web = new TcpListener(IPAddress.Loopback, webPort);
            web.Start();
            WebPort = ((IPEndPoint)web.LocalEndpoint).Port;
            // The battle records are served at the game port + 2 (LocalLogic._buildDownloadUrl): a free game port is one
            // whose + 2 is free too.
            for (int tries = 0; ; tries++)
            {
                game = new TcpListener(IPAddress.Loopback, gamePort);
                game.Start();
                GamePort = ((IPEndPoint)game.LocalEndpoint).Port;
                try
                {
                    records = new TcpListener(IPAddress.Loopback, GamePort + 2);
                    records.Start();
                    break;
                }
                catch (SocketException) when (gamePort == 0 && tries < 20) { game.Stop(); }
            }
            Background(AcceptWeb);
            Background(AcceptGame);
            Background(() => AcceptWebOn(records, true));
        }

        /// <summary>Sends one packet to the connected client now: its type and its fields (a YAML mapping); returns its sequence number.</summary>
        public int Push(int type, string yamlFields)
        {
            Connection to = client;
            if (to == null) throw new InvalidOperationException("no client is connected");
            IDictionary fields = string.IsNullOrWhiteSpace(yamlFields) ? null : (IDictionary)Scripts.Parse(yamlFields);
            return Send(to, type, 0, fields, name => to.Value(null, name));
        }

        /// <summary>Sends one packet to the connected client now: a message object of the class its type decodes into (tests); returns its sequence number.</summary>
        public int PushMessage(int type, object message, int userdata = 0)
        {
            Connection to = client;
            if (to == null) throw new InvalidOperationException("no client is connected");
            lock (to)
            {
                byte[] frame = Packets.Frame(type, userdata, to.Sequence, message);
                Print("send #" + type + " " + (message == null ? "(no body)" : message.GetType().FullName));
                to.Stream.Write(frame, 0, frame.Length);
                return to.Sequence++;
            }
        }

        /// <summary>
        /// Whether the connected client acknowledged the packet of this sequence number (the ack NetManager sends once the
        /// packet's handler has run), or, with -1, every packet sent to it so far.
        /// </summary>
        public bool Acknowledged(int sequence = -1)
        {
            Connection to = client;
            if (to == null) return false;
            lock (to)
            {
                if (sequence >= 0) return to.Acked.Contains(sequence);
                for (int i = 0; i < to.Sequence; i++)
                    if (!to.Acked.Contains(i)) return false;
                return true;
            }
        }

        /// <summary>Closes the client's connection, as a lost connection does.</summary>
        public void Drop()
        {
            Connection to = client;
            if (to == null) return;
            Print("drop");
            to.Tcp.Close();
        }

        public void Dispose()
        {
            disposed = true;
            web.Stop();
            game.Stop();
            records.Stop();
            Connection to = client;
            if (to != null) to.Tcp.Close();
        }

        void Print(string line)
        {
            lock (log) log.Add(line);
            TextWriter echo = Echo;
            if (echo != null) echo.WriteLine(line);
        }

        static void Background(ThreadStart run)
        {
            new Thread(run) { IsBackground = true }.Start();
        }

        // ---- game side

        sealed class Connection
        {
            public TcpClient Tcp;
            public NetworkStream Stream;
            public string Account;
            public int Sequence;
            public readonly HashSet<int> Acked = new HashSet<int>();
            /// <summary>How many times each request (its logged line: name and fields) came on this connection.</summary>
            public readonly Dictionary<string, int> Seen = new Dictionary<string, int>();
            public Scripts Scripts;

            /// <summary>"$name": the request's field of that name, else the account's value, else "account" itself.</summary>
            public object Value(Request request, string name)
            {
                object value;
                if (request != null && request.TryGet(name, out value)) return value;
                IDictionary account = Scripts.Account(Account);
                if (account != null && account.Contains(name)) return account[name];
                return name == "account" ? Account : null;
            }
        }

        void AcceptGame()
        {
            while (!disposed)
            {
                TcpClient tcp;
                try { tcp = game.AcceptTcpClient(); }
                catch (Exception) { return; }
                tcp.NoDelay = true;
                Connection c = new Connection { Tcp = tcp, Stream = tcp.GetStream(), Scripts = scripts };
                Connection old = client;
                // A reconnect (C2S 237, answered by scripts/session.yaml) names no account: it goes on with the dropped one's.
                if (old != null) c.Account = old.Account;
                client = c;
                if (old != null) old.Tcp.Close();
                Print("connect " + tcp.Client.RemoteEndPoint);
                Background(() => Serve(c));
            }
        }

        void Serve(Connection c)
        {
            try
            {
                foreach (object packet in scripts.Connect)
                    Answer(c, null, packet, 1);
                byte[] head = new byte[2];
                while (ReadFully(c.Stream, head))
                {
                    byte[] frame = new byte[head[0] | (head[1] << 8)];
                    if (!ReadFully(c.Stream, frame)) break;
                    Request request;
                    try { request = Packets.ReadRequest(frame); }
                    catch (Exception e) { Print("error: cannot read a request of type " + frame[0] + ": " + e.Message); Interlocked.Add(ref bytesRead, 2 + frame.Length); continue; }
                    // The acknowledgement the client sends after every packet is not logged, as SocketClient does not log it.
                    if (request.Type == Packets.Ack)
                    {
                        object sequence;
                        lock (c) c.Acked.Add(request.TryGet("sequence", out sequence) ? Convert.ToInt32(sequence, CultureInfo.InvariantCulture) : 0);
                        Interlocked.Add(ref bytesRead, 2 + frame.Length);
                        continue;
                    }
                    Print("recv " + request);
                    // Counted once logged, so that a test that waits for the bytes the client sent finds their lines.
                    Interlocked.Add(ref bytesRead, 2 + frame.Length);
                    // The account is the login's platform id: the name typed in the login window.
                    object account;
                    if (request.Name == "Login" && request.TryGet("platFormId", out account)) c.Account = account.ToString();
                    int nth;
                    c.Seen.TryGetValue(request.ToString(), out nth);
                    c.Seen[request.ToString()] = ++nth;
                    foreach (object packet in scripts.Answers(request.Name, c.Account))
                        Answer(c, request, packet, nth);
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            if (!disposed) Print("disconnect");
            c.Tcp.Close();
        }

        static bool ReadFully(Stream stream, byte[] buffer)
        {
            for (int read = 0; read < buffer.Length;)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        // One packet of a script: {type: N, fields: {...}, userdata: N, when: {field: value}, nth: N}; nth: the packet answers
        // only the Nth time the same request (name and fields) comes on the connection.
        void Answer(Connection c, Request request, object entry, int nth)
        {
            IDictionary packet = entry as IDictionary;
            try
            {
                if (packet == null || !packet.Contains("type")) throw new InvalidDataException("a packet needs a type");
                if (packet.Contains("nth") && Convert.ToInt32(packet["nth"], CultureInfo.InvariantCulture) != nth) return;
                IDictionary when = packet["when"] as IDictionary;
                if (when != null)
                    foreach (DictionaryEntry test in when)
                    {
                        object value = c.Value(request, test.Key.ToString());
                        if (value == null || Packets.Describe(value) != Convert.ToString(test.Value, CultureInfo.InvariantCulture)) return;
                    }
                int userdata = packet.Contains("userdata") ? int.Parse(packet["userdata"].ToString(), CultureInfo.InvariantCulture) : 0;
                Send(c, int.Parse(packet["type"].ToString(), CultureInfo.InvariantCulture), userdata, packet["fields"] as IDictionary, name => c.Value(request, name));
            }
            catch (Exception e) when (!(e is IOException || e is SocketException || e is ObjectDisposedException))
            {
                Print("error: " + (request == null ? "connect" : request.Name) + ": " + e.Message);
            }
        }

        int Send(Connection c, int type, int userdata, IDictionary fields, Func<string, object> echo)
        {
            object body = Packets.Build(type, fields, echo);
            lock (c)
            {
                byte[] frame = Packets.Frame(type, userdata, c.Sequence, body);
                Print("send #" + type + " " + (body == null ? "(no body)" : body.GetType().FullName));
                c.Stream.Write(frame, 0, frame.Length);
                return c.Sequence++;
            }
        }

        // ---- web side

        void AcceptWeb()
        {
            AcceptWebOn(web, false);
        }

        void AcceptWebOn(TcpListener listener, bool battleRecords)
        {
            while (!disposed)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                Background(() => ServeWeb(tcp, battleRecords));
            }
        }

        void ServeWeb(TcpClient tcp, bool battleRecords)
        {
            using (tcp)
            {
                try
                {
                    NetworkStream stream = tcp.GetStream();
                    string[] lines = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] start = lines[0].Split(' ');
                    int length = 0;
                    foreach (string header in lines.Skip(1))
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(header.Substring(15).Trim(), CultureInfo.InvariantCulture);
                    byte[] form = new byte[length];
                    ReadFully(stream, form);
                    string target = start.Length > 1 ? start[1] : "/";
                    int q = target.IndexOf('?');
                    string path = q < 0 ? target : target.Substring(0, q);
                    string query = q < 0 ? (length > 0 ? System.Text.Encoding.UTF8.GetString(form) : "") : target.Substring(q + 1);
                    Print((battleRecords ? "record " : "web ") + start[0] + " " + target + (length > 0 ? " " + System.Text.Encoding.UTF8.GetString(form) : ""));
                    byte[] reply;
                    string contentType = "application/json";
                    if (battleRecords)
                    {
                        reply = Record(Uri.UnescapeDataString(path.TrimStart('/')));
                        contentType = "application/octet-stream";
                    }
                    else if (path == "/urls") reply = System.Text.Encoding.UTF8.GetBytes(Urls(Query(query)));
                    else if (path == "/servers") reply = System.Text.Encoding.UTF8.GetBytes(Servers());
                    else
                    {
                        reply = File(path);
                        // The version reply names this server: its baseUrl is this web side's address.
                        if (path == "/version" && reply != null)
                            reply = System.Text.Encoding.UTF8.GetBytes(System.Text.RegularExpressions.Regex.Replace(System.Text.Encoding.UTF8.GetString(reply), "(?m)^baseUrl:.*$", "baseUrl: http://127.0.0.1:" + WebPort + "/"));
                        contentType = "application/octet-stream";
                    }
                    string status = reply == null ? "404 Not Found" : "200 OK";
                    reply = reply ?? new byte[0];
                    byte[] headBytes = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + contentType +
                        "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(reply, 0, reply.Length);
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is FormatException) { }
            }
        }

        static string ReadHead(Stream stream)
        {
            MemoryStream head = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                head.WriteByte((byte)b);
                long n = head.Length;
                byte[] buffer = head.GetBuffer();
                if (n >= 4 && buffer[n - 4] == '\r' && buffer[n - 3] == '\n' && buffer[n - 2] == '\r' && buffer[n - 1] == '\n') break;
            }
            return System.Text.Encoding.ASCII.GetString(head.ToArray()).TrimEnd();
        }

        static Dictionary<string, string> Query(string query)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) values[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return values;
        }

        /// <summary>
        /// The "urls" service: world.yaml's web section (state, notice...), entryUrl this server's /servers, and
        /// lastServer the listed server whose id the request names (serverid), else "None".
        /// </summary>
        string Urls(Dictionary<string, string> query)
        {
            Dictionary<string, object> reply = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in scripts.Web)
                if ((string)entry.Key != "servers") reply[(string)entry.Key] = entry.Value;
            if (!reply.ContainsKey("state")) reply["state"] = "0";
            if (!reply.ContainsKey("notice")) reply["notice"] = "";
            if (!reply.ContainsKey("entryUrl")) reply["entryUrl"] = "http://127.0.0.1:" + WebPort + "/servers";
            if (!reply.ContainsKey("lastServer"))
            {
                string id;
                Dictionary<string, object> last = query.TryGetValue("serverid", out id) ? ServerList().FirstOrDefault(s => (string)s["serverID"] == id) : null;
                reply["lastServer"] = last == null ? "None" : (object)last;
            }
            return System.Text.Json.JsonSerializer.Serialize(reply, Json);
        }

        /// <summary>The server list at entryUrl: {servers: {id: {serverID, serverName, serverHost, serverPort, serverPlayerNum, playerName}}}.</summary>
        string Servers()
        {
            Dictionary<string, object> servers = new Dictionary<string, object>();
            foreach (Dictionary<string, object> server in ServerList()) servers[(string)server["serverID"]] = server;
            return System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object> { { "servers", servers } }, Json);
        }

        // world.yaml's web.servers, each with this machine and the game port unless it names others.
        List<Dictionary<string, object>> ServerList()
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            foreach (IDictionary entry in (scripts.Web["servers"] as IList ?? new List<object>()).OfType<IDictionary>())
            {
                Dictionary<string, object> server = new Dictionary<string, object>
                {
                    { "serverHost", "127.0.0.1" }, { "serverPort", GamePort.ToString(CultureInfo.InvariantCulture) }, { "serverPlayerNum", "1" }, { "playerName", "" },
                };
                foreach (DictionaryEntry e in entry) server[e.Key.ToString()] = Convert.ToString(e.Value, CultureInfo.InvariantCulture);
                list.Add(server);
            }
            return list;
        }

        static readonly System.Text.Json.JsonSerializerOptions Json = new System.Text.Json.JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        // A file under www/ by its path: the version file and update archives of the resource update.
        byte[] File(string path)
        {
            string root = Path.Combine(folder, "www");
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
            if (!file.StartsWith(Path.GetFullPath(root) + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !System.IO.File.Exists(file)) return null;
            return System.IO.File.ReadAllBytes(file);
        }

        // A battle record by its name (the scripts' records): its message written by the class's own writer, else null.
        byte[] Record(string name)
        {
            IDictionary entry = scripts.Record(name);
            if (entry == null) return null;
            try { return Packets.Write(Packets.BuildRecord(entry["class"].ToString(), entry["fields"] as IDictionary)); }
            catch (Exception e) when (!(e is IOException || e is SocketException))
            {
                Print("error: record " + name + ": " + e.Message);
                return null;
            }
        }

        // ---- the command

        public static int Main(string[] args)
        {
            int webPort = 8090, gamePort = 9090;
            string dir = null;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--web-port": webPort = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                        case "--game-port": gamePort = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                        case "--folder": dir = args[++i]; break;
                        case "-h":
                        case "--help": Console.WriteLine(Usage); return 0;
                        default: throw new ArgumentException("unknown option " + args[i]);
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(e is IndexOutOfRangeException ? "an option lacks its value" : e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }
            using (ServerHost host = new ServerHost(dir ?? Path.Combine(RepoRoot(), "stubs", "Server"), webPort, gamePort))
            {
                Console.WriteLine("web http://127.0.0.1:" + host.WebPort + "/");
                Console.WriteLine("game 127.0.0.1:" + host.GamePort);
                Console.WriteLine("records http://127.0.0.1:" + (host.GamePort + 2) + "/");
                host.Echo = Console.Out;
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }

        static string RepoRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (System.IO.File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
