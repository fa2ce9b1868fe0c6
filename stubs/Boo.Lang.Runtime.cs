// Stand-in for the UnityScript runtime (Boo.Lang.Runtime): RuntimeServices.op_Addition is its `+`,
// which Textures.cs calls to join texture paths. It joins its two operands as text.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}
