// Stand-in for the Boo runtime (Boo.Lang), which no package registry here serves: only the member
// that the scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// Boo's + on a string: the two operands joined as text.
		/// </summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}
	}
}
