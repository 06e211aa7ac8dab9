using System;
using System.IO;
using net.jalsato.asdk.unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test has a new scene on Android, the platform's data from tests/jalsato.json, signed
/// out, the same random layouts on every run, and reads what the run prints from Output.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	readonly TextWriter m_Console = Console.Out;

	protected EngineTest()
	{
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable(JalsatoServer.DataVariable, Path.Combine(AppContext.BaseDirectory, "jalsato.json"));
		JalsatoServer.Reset();
		Application.platform = RuntimePlatform.Android;
		Screen.width = 640;
		Screen.height = 960;
		Screen.dpi = 326;
		UnityEngine.Random.seed = 1;
		Console.SetOut(Output);
	}

	public virtual void Dispose()
	{
		Console.SetOut(m_Console);
	}
}
