// Replacement for PriveLio's debugger: an assert that reports a false condition with its message in the log.
using UnityEngine;

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Assert(bool condition)
		{
			Assert(condition, "");
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				Debug.Log("Assert failed: " + message);
		}
	}
}
