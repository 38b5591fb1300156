using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests do of the host's part, beside the scenes of the example.
/// </summary>
static class Host
{
	public static void Touch(float x, float y, TouchPhase phase = TouchPhase.Began)
	{
		Input.touches = new Touch[] { new Touch { phase = phase, position = new Vector2(x, y) } };
	}

	/// <summary>What the engine prints while it runs.</summary>
	public static string Output(Action run)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static Bullet[] BulletsNear(Vector3 position, float radius) =>
		Physics.OverlapSphere(position, radius).Select(c => c.GetComponent<Bullet>()).Where(b => b != null && b.enabled).ToArray();

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) =>
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
}
