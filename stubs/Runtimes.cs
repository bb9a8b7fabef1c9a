// Stand-ins for the two tiny runtimes that the compiled UnityScript files call: Boo's
// RuntimeServices and UnityScript's Extensions.
using System;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static string op_Addition(string left, object right) => left + right;
		public static float UnboxSingle(object value) => Convert.ToSingle(value);
	}
}

namespace UnityScript.Lang {
	public static class Extensions {
		public static int get_length(Array array) => array.Length;
	}
}
