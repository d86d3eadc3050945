// Stand-in for the UnityScript runtime helper that the decompiled UnityScript classes call.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}
}
