// Stand-in for the SCPI instruments the project talks to over LAN (raw socket) or through the VISA
// stand-in (ESG/PSG/MXG signal generators, the E5515C test set, the M8190A AXIe AWG).
// It listens on 127.0.0.1, serves several connections at once, keeps every value it is sent and
// answers queries from them. The only answers it is given are the identity and option strings of
// its command line:
//   mono InstrumentStandIn.exe <port> "<*IDN? answer>" ["<option list>"] ["<licence list>"]
// Port 0 picks a free port. The first line on standard output is "Listening on 127.0.0.1:<port>".
// Rules: headers are compared in SCPI short form (FREQuency = FREQ = freq, optional leading ':' and
// SOURce node, default nodes such as FREQ:CW); numbers with units are stored as plain numbers,
// ON/OFF as 1/0, mnemonics in short form, strings in double quotes. A query of something never set
// answers 0 (a MIN/MAX limit query never set, SCPI infinity); a setting whose first parameter is a
// name ("name",values) also answers the query of that name (e.g. the status of named data).
// Commands that do more than store or read back a value have an entry in Instrument.Handlers (add
// one there for a new such command).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace InstrumentStandIn
{
	/// <summary>
	/// One SCPI command: normalised header ("X?" for a query), its parameters and any block data.
	/// </summary>
	public class Command
	{
		public string Header;
		public string[] Args;
		public byte[] Block;
	}

	/// <summary>
	/// A file in the instrument's memory (waveform segments, markers, sequences).
	/// </summary>
	public class MemFile
	{
		public string Catalog;
		public string Name;
		public byte[] Data;
	}

	/// <summary>
	/// The state of one instrument, shared by all its connections.
	/// </summary>
	public class Instrument
	{
		/// <summary>Maps bytes 0..255 to chars 0..255 and back.</summary>
		public static readonly Encoding Bytes = Encoding.GetEncoding(28591);

		/// <summary>Size of each memory catalog, for the used/free figures of the catalog queries.</summary>
		public const long Capacity = 1L << 30;

		private static readonly Regex Number = new Regex(@"^([+-]?(?:\d+(?:\.\d*)?|\.\d+)(?:[eE][+-]?\d+)?)\s*([A-Za-z%]*)$");
		private static readonly string[] Units = { "HZ", "DBM", "DBUV", "DB", "S", "V", "A", "W", "DEG", "RAD", "PCT", "OHM" };

		private readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private readonly Dictionary<string, MemFile> files = new Dictionary<string, MemFile>();
		private readonly Queue<string> errors = new Queue<string>();

		/// <summary>
		/// Commands that do more than store or read back a value, by normalised header. A handler
		/// returns the answer of a query, or null.
		/// </summary>
		public readonly Dictionary<string, Func<Command, string>> Handlers = new Dictionary<string, Func<Command, string>>();

		public Instrument(string identity, string options, string licences)
		{
			Handlers["*IDN?"] = c => identity;
			Handlers["*OPT?"] = Handlers["DIAG:INFO:OPT?"] = Handlers["DIAG:CPU:INFO:OPT?"] = c => options;
			Handlers["SYST:LIC:EXT:LIST?"] = c => licences;
			Handlers["*OPC?"] = c => "1";
			Handlers["*RST"] = Handlers["SYST:PRES"] = c => { values.Clear(); return null; };
			Handlers["*CLS"] = c => { errors.Clear(); return null; };
			Handlers["SYST:ERR?"] = Handlers["SYST:ERR:NEXT?"] = c => errors.Count > 0 ? errors.Dequeue() : "+0,\"No error\"";
			foreach (string m in new[] { "MEM", "MMEM" })
			{
				Handlers[m + ":DATA"] = c => Store(c.Args[0], c.Block, false);
				Handlers[m + ":DATA:APP"] = c => Store(c.Args[0], c.Block, true);
				Handlers[m + ":DATA?"] = c => Block(files[Key(c.Args[0])].Data);
				Handlers[m + ":CAT?"] = c => CatalogText(c.Args.Length > 0 ? Unquote(c.Args[0]).ToUpperInvariant() : "");
				Handlers[m + ":DEL"] = Handlers[m + ":DEL:NAME"] = c => files.Remove(Key(c.Args[0])) ? null : Error("-256,\"File name not found\"");
				Handlers[m + ":DEL:ALL"] = c => { files.Clear(); return null; };
			}
			// A sequence is a file of the SEQ catalog: 'name','segment',repetitions,markers,...
			Handlers["RAD:ARB:SEQ"] = c => Store("SEQ:" + Unquote(c.Args[0]), Bytes.GetBytes(string.Join(",", c.Args.Skip(1))), false);
		}

		/// <summary>
		/// Carries out one command and returns the answer of a query (null for a setting).
		/// </summary>
		public string Execute(Command c)
		{
			lock (this)
			{
				try
				{
					Func<Command, string> handler;
					if (Handlers.TryGetValue(c.Header, out handler))
						return handler(c);
					string key = c.Header.TrimEnd('?');
					if (c.Header.EndsWith("?"))
					{
						string value;
						// A limit query (MIN/MAX) of a value with no limit set answers SCPI's infinity.
						if (c.Args.Length == 1 && (Value(c.Args[0]) == "MIN" || Value(c.Args[0]) == "MAX") && !values.ContainsKey(key + " " + Value(c.Args[0])))
							return Value(c.Args[0]) == "MIN" ? "-9.9E+37" : "+9.9E+37";
						if (c.Args.Length > 0)
							key += " " + string.Join(",", c.Args.Select(Value));
						return values.TryGetValue(key, out value) ? value : "0";
					}
					if (c.Args.Length > 0)
						values[key] = string.Join(",", c.Args.Select(Value));
					if (c.Args.Length > 1 && Value(c.Args[0]).StartsWith("\""))
						values[key + " " + Value(c.Args[0])] = string.Join(",", c.Args.Skip(1).Select(Value));
					return null;
				}
				catch (KeyNotFoundException)
				{
					return Error("-256,\"File name not found\"");
				}
				catch (Exception)
				{
					return Error("-109,\"Missing parameter\"");
				}
			}
		}

		private string Error(string error)
		{
			errors.Enqueue(error);
			return null;
		}

		private string Store(string name, byte[] data, bool append)
		{
			MemFile file;
			data = data ?? new byte[0];
			if (append && files.TryGetValue(Key(name), out file))
			{
				file.Data = file.Data.Concat(data).ToArray();
				return null;
			}
			string n = Unquote(name);
			int colon = n.IndexOf(':');
			files[Key(name)] = new MemFile { Catalog = n.Substring(0, Math.Max(colon, 0)).ToUpperInvariant(), Name = n.Substring(colon + 1), Data = data };
			return null;
		}

		/// <summary>
		/// used,free,"name,catalog,size",... for the files of one catalog.
		/// </summary>
		private string CatalogText(string catalog)
		{
			MemFile[] listed = files.Values.Where(f => f.Catalog == catalog).ToArray();
			long used = listed.Sum(f => (long)f.Data.Length);
			StringBuilder sb = new StringBuilder(used + "," + (Capacity - used));
			foreach (MemFile f in listed)
				sb.Append(",\"").Append(f.Name).Append(',').Append(f.Catalog).Append(',').Append(f.Data.Length).Append('"');
			return sb.ToString();
		}

		/// <summary>
		/// IEEE 488.2 definite-length block: #, the digit count, the length, the data.
		/// </summary>
		public static string Block(byte[] data)
		{
			string length = data.Length.ToString(CultureInfo.InvariantCulture);
			return "#" + length.Length + length + Bytes.GetString(data);
		}

		private static string Key(string name)
		{
			return Unquote(name).ToUpperInvariant();
		}

		public static string Unquote(string text)
		{
			text = text.Trim();
			if (text.Length > 1 && (text[0] == '"' || text[0] == '\'') && text[text.Length - 1] == text[0])
				return text.Substring(1, text.Length - 2).Replace(new string(text[0], 2), text.Substring(0, 1));
			return text;
		}

		/// <summary>
		/// The form in which a parameter is stored and answered.
		/// </summary>
		public static string Value(string arg)
		{
			if (arg.Length > 1 && (arg[0] == '"' || arg[0] == '\''))
				return "\"" + Unquote(arg).Replace("\"", "\"\"") + "\"";
			string upper = arg.ToUpperInvariant();
			if (upper == "ON" || upper == "OFF")
				return upper == "ON" ? "1" : "0";
			Match m = Number.Match(arg);
			double scale;
			if (m.Success && Scale(m.Groups[2].Value.ToUpperInvariant(), out scale))
				return (double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * scale).ToString("R", CultureInfo.InvariantCulture);
			return ShortForm(upper, false);
		}

		private static bool Scale(string unit, out double scale)
		{
			scale = 1;
			if (unit == "" || unit == "%")
				return true;
			if (unit == "MHZ" || unit == "MOHM")
			{
				scale = 1e6;
				return true;
			}
			foreach (string u in Units.Where(u => unit.EndsWith(u)))
			{
				switch (unit.Substring(0, unit.Length - u.Length))
				{
					case "": return true;
					case "G": scale = 1e9; return true;
					case "MA": scale = 1e6; return true;
					case "K": scale = 1e3; return true;
					case "M": scale = 1e-3; return true;
					case "U": scale = 1e-6; return true;
					case "N": scale = 1e-9; return true;
					case "P": scale = 1e-12; return true;
				}
			}
			return false;
		}

		/// <summary>
		/// SCPI short form of an upper-case keyword: its first four letters, or three when the fourth
		/// is a vowel; a numeric suffix stays (a header's suffix 1 is the default and is dropped).
		/// </summary>
		public static string ShortForm(string keyword, bool header)
		{
			Match m = Regex.Match(keyword, "^([A-Z]+)([0-9]*)$");
			if (!m.Success)
				return keyword;
			string word = m.Groups[1].Value;
			if (word.Length > 4)
				word = word.Substring(0, "AEIOU".IndexOf(word[3]) >= 0 ? 3 : 4);
			string suffix = m.Groups[2].Value;
			return word + (header && suffix == "1" ? "" : suffix);
		}

		/// <summary>
		/// Header in short form, without leading ':', SOURce node and the default nodes that an
		/// instrument accepts left out (POW[:LEV][:IMM][:AMPL], FREQ[:CW], OUTP[:STAT]).
		/// </summary>
		public static string NormaliseHeader(string header)
		{
			string h = header.Trim().TrimStart(':').ToUpperInvariant();
			if (h.StartsWith("*"))
				return h;
			List<string> nodes = h.TrimEnd('?').Split(':').Select(n => ShortForm(n, true)).ToList();
			if (nodes.Count > 1 && nodes[0] == "SOUR")
				nodes.RemoveAt(0);
			for (int i = nodes.Count - 1; i > 0; i--)
			{
				string parent = nodes[i - 1];
				if (nodes[i] == "IMM" || nodes[i] == "AMPL" || nodes[i] == "CW" || (nodes[i] == "LEV" && parent == "POW") || (nodes[i] == "STAT" && parent == "OUTP" && i == 1))
					nodes.RemoveAt(i);
			}
			return string.Join(":", nodes) + (h.EndsWith("?") ? "?" : "");
		}
	}

	public static class Program
	{
		/// <summary>Marks the place of a block in a message's text; its index follows.</summary>
		private const char BlockMark = '\u0001';

		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: InstrumentStandIn.exe <port> \"<*IDN? answer>\" [\"<option list>\"] [\"<licence list>\"]");
				return 2;
			}
			string options = args.Length > 2 ? args[2] : "";
			Instrument instrument = new Instrument(args[1], options, args.Length > 3 ? args[3] : options);
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0], CultureInfo.InvariantCulture));
			listener.Start();
			Console.WriteLine("Listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			Console.Out.Flush();
			List<Connection> connections = new List<Connection>();
			while (true)
			{
				Connection connection = new Connection { Client = listener.AcceptTcpClient() };
				// Like an instrument's single parser, commands are taken in the order they arrive:
				// what earlier connections sent (e.g. a set on a connection closed since) is
				// executed before a newer connection is served.
				connections.RemoveAll(c => c.Done);
				while (connections.Exists(c => c.Busy))
					Thread.Sleep(1);
				connections.Add(connection);
				new Thread(() => Serve(instrument, connection)) { IsBackground = true }.Start();
			}
		}

		private class Connection
		{
			public TcpClient Client;
			public volatile bool Waiting, Done;

			/// <summary>True while the connection has a message that is not yet executed.</summary>
			public bool Busy
			{
				get
				{
					try
					{
						return !Done && (!Waiting || Client.Available > 0);
					}
					catch (ObjectDisposedException)
					{
						return false;
					}
				}
			}
		}

		private static void Serve(Instrument instrument, Connection connection)
		{
			TcpClient client = connection.Client;
			using (client)
			{
				try
				{
					client.NoDelay = true;
					NetworkStream stream = client.GetStream();
					List<byte[]> blocks = new List<byte[]>();
					string message;
					while (true)
					{
						connection.Waiting = true;
						client.Client.Poll(-1, SelectMode.SelectRead);
						connection.Waiting = false;
						if ((message = ReadMessage(stream, blocks)) == null)
							break;
						List<string> answers = new List<string>();
						foreach (Command c in Parse(message, blocks))
						{
							string answer = instrument.Execute(c);
							if (answer != null)
								answers.Add(answer);
						}
						blocks.Clear();
						if (answers.Count > 0)
						{
							byte[] reply = Instrument.Bytes.GetBytes(string.Join(";", answers) + "\n");
							stream.Write(reply, 0, reply.Length);
						}
					}
				}
				catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
				{
				}
				finally
				{
					connection.Done = true;
				}
			}
		}

		/// <summary>
		/// Reads one message, up to the newline that ends it. Block data goes into blocks and is
		/// marked in the text; carriage returns and the zero byte after a block are dropped. Returns
		/// null at the end of the stream.
		/// </summary>
		private static string ReadMessage(Stream s, List<byte[]> blocks)
		{
			StringBuilder sb = new StringBuilder();
			char quote = '\0';
			int b;
			while ((b = s.ReadByte()) >= 0)
			{
				char c = (char)b;
				if (c == '\n')
					return sb.ToString();
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '"' || c == '\'')
					quote = c;
				else if (c == '\r' || c == '\0')
					continue;
				else if (c == '#')
				{
					int digits = s.ReadByte();
					if (digits < '1' || digits > '9')
					{
						sb.Append(c);
						if (digits < 0 || digits == '\n')
							return digits < 0 ? null : sb.ToString();
						c = (char)digits;
					}
					else
					{
						int length = 0;
						for (int i = 0; i < digits - '0'; i++)
							length = length * 10 + s.ReadByte() - '0';
						byte[] data = new byte[length];
						for (int read = 0, n; read < length; read += n)
							if ((n = s.Read(data, read, length - read)) <= 0)
								return null;
						sb.Append(BlockMark).Append(blocks.Count);
						blocks.Add(data);
						continue;
					}
				}
				sb.Append(c);
			}
			return sb.Length > 0 ? sb.ToString() : null;
		}

		private static IEnumerable<Command> Parse(string message, List<byte[]> blocks)
		{
			foreach (string part in Split(message, ';'))
			{
				string unit = part.Trim();
				if (unit.Length == 0)
					continue;
				int space = unit.IndexOfAny(new[] { ' ', '\t' });
				List<string> args = new List<string>();
				byte[] block = null;
				if (space >= 0)
				{
					foreach (string a in Split(unit.Substring(space + 1), ','))
					{
						string arg = a.Trim();
						if (arg.Length > 0 && arg[0] == BlockMark)
							block = blocks[int.Parse(Regex.Match(arg, "[0-9]+").Value, CultureInfo.InvariantCulture)];
						else if (arg.Length > 0)
							args.Add(arg);
					}
				}
				yield return new Command { Header = Instrument.NormaliseHeader(space < 0 ? unit : unit.Substring(0, space)), Args = args.ToArray(), Block = block };
			}
		}

		/// <summary>
		/// Splits at the separator where it stands outside quotes.
		/// </summary>
		private static List<string> Split(string text, char separator)
		{
			List<string> parts = new List<string>();
			StringBuilder sb = new StringBuilder();
			char quote = '\0';
			foreach (char c in text)
			{
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '"' || c == '\'')
					quote = c;
				else if (c == separator)
				{
					parts.Add(sb.ToString());
					sb.Length = 0;
					continue;
				}
				sb.Append(c);
			}
			parts.Add(sb.ToString());
			return parts;
		}
	}
}
