// Test helper for the stand-ins: starts the SCPI instrument stand-in (stubs/instrument,
// bin/InstrumentStandIn.exe) on a free port of 127.0.0.1 and points the VISA stand-in
// (stubs/visa, setting VISA_STANDIN_RESOURCES) at it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

/// <summary>
/// The instrument stand-in process, started with the given identity and option strings and
/// killed on Dispose. LanResource reaches it over LAN; MapVisaResource makes a VISA resource
/// name (GPIB, USB) reach it through the VISA stand-in until Dispose.
/// </summary>
public sealed class InstrumentStandIn : IDisposable
{
	public const string VisaResourcesVariable = "VISA_STANDIN_RESOURCES";

	private static readonly object visaLock = new object();
	private readonly Process process;
	private readonly List<string> mapped = new List<string>();
	private bool disposed;

	public int Port { get; private set; }

	/// <summary>
	/// TCPIP0::127.0.0.1::port::SOCKET
	/// </summary>
	public string LanResource
	{
		get { return "TCPIP0::127.0.0.1::" + Port + "::SOCKET"; }
	}

	/// <summary>
	/// Starts the stand-in and waits until it listens. The licence list (SYST:LIC:EXT:LIST?)
	/// defaults to the options.
	/// </summary>
	public InstrumentStandIn(string identity, string options = "", string licences = null)
	{
		// The test runner may run a shadow copy of this assembly: the stand-in sits beside the original.
		string exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(InstrumentStandIn).Assembly.CodeBase).LocalPath), "InstrumentStandIn.exe");
		string args = string.Join(" ", new[] { exe, "0", identity, options, licences }.Where(a => a != null).Select(Quote));
		process = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true });
		Task<string> line = process.StandardOutput.ReadLineAsync();
		if (!line.Wait(30000) || line.Result == null)
		{
			Dispose();
			throw new TimeoutException("The instrument stand-in did not start: " + exe);
		}
		// It prints "Listening on 127.0.0.1:<port>" once it accepts connections.
		Port = int.Parse(line.Result.Substring(line.Result.LastIndexOf(':') + 1), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Makes the VISA resource name (e.g. "GPIB0::19::INSTR") reach this instrument.
	/// </summary>
	public void MapVisaResource(string resourceName)
	{
		string entry = resourceName + "=127.0.0.1:" + Port;
		lock (visaLock)
		{
			Environment.SetEnvironmentVariable(VisaResourcesVariable, (Environment.GetEnvironmentVariable(VisaResourcesVariable) + ";" + entry).Trim(';'));
			mapped.Add(entry);
		}
	}

	public void Dispose()
	{
		if (disposed)
			return;
		disposed = true;
		lock (visaLock)
		{
			string value = Environment.GetEnvironmentVariable(VisaResourcesVariable) ?? "";
			Environment.SetEnvironmentVariable(VisaResourcesVariable, string.Join(";", value.Split(';').Where(e => e.Length > 0 && !mapped.Contains(e))));
			mapped.Clear();
		}
		try
		{
			process.Kill();
			process.WaitForExit(5000);
		}
		catch (InvalidOperationException)
		{
			// it has exited already
		}
		process.Dispose();
	}

	private static string Quote(string arg)
	{
		return "\"" + arg.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}
}

/// <summary>
/// Runs when the test assembly loads, before any test opens a stand-in card: the cards' flash
/// files go to a folder of this run's own, removed at exit, so every run starts with erased cards.
/// </summary>
internal static class FreshCards
{
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Initialize()
	{
		string flashFolder = Path.Combine(Path.GetTempPath(), "n5101asim-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("N5101A_SIM_DIR", flashFolder);
		AppDomain.CurrentDomain.DomainUnload += delegate { if (Directory.Exists(flashFolder)) Directory.Delete(flashFolder, true); };
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>Not in .NET Framework 4.8; the compiler needs only its name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
