// Stand-in for the Boo and UnityScript runtime helpers that compiled UnityScript code calls; not the real runtime.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Null-aware equality; Unity objects compare as Unity does (a destroyed object equals null).
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object))
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			return Equals(lhs, rhs);
		}
	}
}

namespace Boo.Lang
{
	public static class Builtins { }
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins { }
}
