// Stand-in for the game's server (api.php), CDN and log server: HTTP/1.1 on 127.0.0.1, reached as the game's proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		readonly byte[] _key;
		readonly string _data;
		readonly object _lock = new object();
		readonly List<TcpClient> _clients = new List<TcpClient>();
		readonly ManualResetEvent _stopped = new ManualResetEvent(false);
		TcpListener _listener;

		// Test hooks.
		public string MaintenanceNotice;
		public List<string> Logs = new List<string>();
		public List<string> Received = new List<string>();
		public Dictionary<string, string> CrcOverride = new Dictionary<string, string>();

		public Server(string xorKey, string dataFolder)
		{
			_key = Encoding.UTF8.GetBytes(xorKey);
			_data = dataFolder;
			InitApi();
		}

		public int Start(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Thread t = new Thread(Accept);
			t.IsBackground = true;
			t.Start();
			return ((IPEndPoint)_listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			_stopped.Set();
			_listener.Stop();
			lock (_clients)
			{
				foreach (TcpClient c in _clients)
				{
					c.Close();
				}
				_clients.Clear();
			}
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = _listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				lock (_clients)
				{
					_clients.Add(client);
				}
				Thread t = new Thread(() => Serve(client));
				t.IsBackground = true;
				t.Start();
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				client.NoDelay = true;
				Stream s = client.GetStream();
				while (Handle(s))
				{
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception e)
			{
				Console.WriteLine("GameServer: " + e);
			}
			client.Close();
			lock (_clients)
			{
				_clients.Remove(client);
			}
		}

		// One request and its answer; false closes the connection.
		bool Handle(Stream s)
		{
			string line = ReadLine(s);
			if (line == null)
			{
				return false;
			}
			if (line.Length == 0)
			{
				return true;
			}
			string[] first = line.Split(' ');
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string h;
			while ((h = ReadLine(s)) != null && h.Length > 0)
			{
				int i = h.IndexOf(':');
				headers[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
			}
			if (Header(headers, "Expect").ToLowerInvariant() == "100-continue")
			{
				Write(s, "HTTP/1.1 100 Continue\r\n\r\n");
			}
			byte[] body;
			if (Header(headers, "Transfer-Encoding").ToLowerInvariant().Contains("chunked"))
			{
				MemoryStream chunks = new MemoryStream();
				int n;
				while ((n = int.Parse(ReadLine(s).Split(';')[0].Trim(), NumberStyles.HexNumber)) > 0)
				{
					chunks.Write(Read(s, n), 0, n);
					ReadLine(s);
				}
				while (ReadLine(s).Length > 0)
				{
				}
				body = chunks.ToArray();
			}
			else
			{
				string length = Header(headers, "Content-Length");
				body = Read(s, length.Length > 0 ? int.Parse(length) : 0);
			}
			string target = first[1];
			Uri uri = target.StartsWith("http://") || target.StartsWith("https://") ? new Uri(target) : new Uri("http://" + Header(headers, "Host") + target);
			byte[] answer;
			string type = "text/plain";
			int status = Route(first[0], uri, Header(headers, "Content-Type"), body, out answer, ref type);
			if (status == 0)
			{
				// Dropped: no answer; the connection stays silent until the server stops.
				_stopped.WaitOne();
				return false;
			}
			bool close = Header(headers, "Connection").ToLowerInvariant() == "close" || Header(headers, "Proxy-Connection").ToLowerInvariant() == "close";
			MemoryStream m = new MemoryStream();
			Write(m, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\nConnection: " + (close ? "close" : "keep-alive") + "\r\n\r\n");
			m.Write(answer, 0, answer.Length);
			s.Write(m.GetBuffer(), 0, (int)m.Length);
			return !close;
		}

		int Route(string method, Uri uri, string contentType, byte[] body, out byte[] answer, ref string type)
		{
			string file = Path.GetFileName(uri.AbsolutePath);
			answer = new byte[0];
			if (uri.Host == "gamelog.example")
			{
				string text = body.Length > 0 ? Encoding.UTF8.GetString(body) : uri.Query.TrimStart('?');
				int i = text.IndexOf("&body=");
				lock (Logs)
				{
					Logs.Add(i >= 0 ? text.Substring(i + 6) : text);
				}
				answer = Encoding.UTF8.GetBytes("{}");
				type = "application/json";
				return 200;
			}
			if (file == "api.php")
			{
				type = "application/json; charset=utf-8";
				answer = Api(method, uri, contentType, body);
				return answer == null ? 0 : 200;
			}
			type = file.EndsWith(".xml") ? "text/xml" : "application/octet-stream";
			string path = Path.Combine(_data, file);
			if (file == "config.xml" && MaintenanceNotice != null)
			{
				answer = Encoding.UTF8.GetBytes("<config><flag>1</flag><address/><text>" + SecurityElement.Escape(MaintenanceNotice) + "</text></config>");
				return 200;
			}
			if (file.EndsWith(".crc") && Directory.Exists(_data))
			{
				foreach (string f in Directory.GetFiles(_data, Path.GetFileNameWithoutExtension(file) + ".*"))
				{
					if (!f.EndsWith(".crc"))
					{
						string crc;
						if (!CrcOverride.TryGetValue(Path.GetFileName(f), out crc))
						{
							crc = Convert.ToHexString(MD5.HashData(File.ReadAllBytes(f))).ToLowerInvariant();
						}
						answer = Encoding.ASCII.GetBytes(crc);
						type = "text/plain";
						return 200;
					}
				}
			}
			if (file.Length > 0 && File.Exists(path))
			{
				answer = File.ReadAllBytes(path);
				return 200;
			}
			return 404;
		}

		// The api.php transports: encode= (XOR) in the query or a form body, a plain query with a JSON body, multipart.
		byte[] Api(string method, Uri uri, string contentType, byte[] body)
		{
			Dictionary<string, string> q = Parse(uri.Query.TrimStart('?'));
			string json = null;
			byte[] file = null;
			if (method == "POST" && contentType.StartsWith("multipart/"))
			{
				file = Multipart(contentType, body, q);
			}
			else if (method == "POST" && contentType.Contains("json"))
			{
				json = Encoding.UTF8.GetString(body);
			}
			else if (method == "POST")
			{
				foreach (KeyValuePair<string, string> kv in Parse(Encoding.UTF8.GetString(body)))
				{
					q[kv.Key] = kv.Value;
				}
			}
			string encoded;
			if (q.TryGetValue("encode", out encoded))
			{
				q.Remove("encode");
				byte[] x = new byte[encoded.Length];
				for (int i = 0; i < x.Length; i++)
				{
					x[i] = (byte)(encoded[i] ^ _key[i % _key.Length]);
				}
				foreach (KeyValuePair<string, string> kv in Parse(Encoding.UTF8.GetString(x)))
				{
					q[kv.Key] = kv.Value;
				}
			}
			lock (_lock)
			{
				return Dispatch(q, json, file);
			}
		}

		byte[] Xor(byte[] b)
		{
			byte[] x = new byte[b.Length];
			for (int i = 0; i < b.Length; i++)
			{
				x[i] = (byte)(b[i] ^ _key[i % _key.Length]);
			}
			return x;
		}

		static Dictionary<string, string> Parse(string query)
		{
			Dictionary<string, string> q = new Dictionary<string, string>();
			foreach (string pair in query.Split('&'))
			{
				if (pair.Length > 0)
				{
					int i = pair.IndexOf('=');
					q[Unescape(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : Unescape(pair.Substring(i + 1));
				}
			}
			return q;
		}

		// Percent-decoding with '+' as space, then UTF-8 (Latin-1 when the bytes are not UTF-8).
		static string Unescape(string s)
		{
			List<byte> b = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '+')
				{
					b.Add(32);
				}
				else if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
				{
					b.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
				{
					b.AddRange(Encoding.UTF8.GetBytes(s[i].ToString()));
				}
			}
			try
			{
				return new UTF8Encoding(false, true).GetString(b.ToArray());
			}
			catch (ArgumentException)
			{
				return Encoding.Latin1.GetString(b.ToArray());
			}
		}

		static byte[] Multipart(string contentType, byte[] body, Dictionary<string, string> q)
		{
			string boundary = contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
			byte[] file = null;
			// As a strict parser: the parts end at the close delimiter ("--boundary--"); a body without one is read as empty.
			string text = Encoding.Latin1.GetString(body);
			int end = text.IndexOf("--" + boundary + "--");
			foreach (string part in (end < 0 ? "" : text.Substring(0, end)).Split("--" + boundary))
			{
				int i = part.IndexOf("\r\n\r\n");
				if (i < 0)
				{
					continue;
				}
				string head = part.Substring(0, i);
				string value = part.Substring(i + 4);
				if (value.EndsWith("\r\n"))
				{
					value = value.Substring(0, value.Length - 2);
				}
				int n = head.IndexOf("name=\"") + 6;
				byte[] bytes = Encoding.Latin1.GetBytes(value);
				if (head.Contains("filename="))
				{
					file = bytes;
				}
				else
				{
					q[head.Substring(n, head.IndexOf('"', n) - n)] = Encoding.UTF8.GetString(bytes);
				}
			}
			return file;
		}

		static string Header(Dictionary<string, string> headers, string name)
		{
			string v;
			return headers.TryGetValue(name, out v) ? v : "";
		}

		static string ReadLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int c;
			while ((c = s.ReadByte()) != '\n')
			{
				if (c < 0)
				{
					return sb.Length > 0 ? sb.ToString() : null;
				}
				if (c != '\r')
				{
					sb.Append((char)c);
				}
			}
			return sb.ToString();
		}

		static byte[] Read(Stream s, int n)
		{
			byte[] b = new byte[n];
			s.ReadExactly(b, 0, n);
			return b;
		}

		static void Write(Stream s, string text)
		{
			byte[] b = Encoding.ASCII.GetBytes(text);
			s.Write(b, 0, b.Length);
		}

		public static string Time(DateTime d)
		{
			return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
