using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzProbeAnalyticsFeedback
{
	private readonly ITestOutputHelper o; public ZzProbeAnalyticsFeedback(ITestOutputHelper o){this.o=o;}
	[Fact] public void Probe()
	{
		using (var g = new GameHarness().Boot())
		{
			foreach (var l in g.Log) o.WriteLine("LOG " + l);
			foreach (var e in g.Errors) o.WriteLine("ERR " + e);
			foreach (Transform t in Object.FindObjectsOfType<Transform>()) if (t.parent==null) Dump(t, "");
		}
	}
	void Dump(Transform t, string ind){ o.WriteLine(ind + t.name + (t.gameObject.activeSelf?"":" (off)")); if (ind.Length<8) foreach (Transform c in t) Dump(c, ind+"  "); }
}
public class ZzProbeAnalyticsFeedback2
{
	private readonly Xunit.Abstractions.ITestOutputHelper o; public ZzProbeAnalyticsFeedback2(Xunit.Abstractions.ITestOutputHelper o){this.o=o;}
	[Fact] public void Probe2()
	{
		using (var g = new GameHarness().Boot()) {}
		using (var g = new GameHarness().Boot())
		{
			foreach (var l in g.Log) o.WriteLine("LOG " + l);
			foreach (var e in g.Errors) o.WriteLine("ERR " + e);
		}
	}
}
