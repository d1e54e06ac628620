// Stand-in for the Boo runtime services that the scripts converted from UnityScript call.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The + of a dynamic script: joins the two as text.</summary>
		public static string op_Addition(object left, object right) { return left + string.Empty + right; }

		/// <summary>The "in" of a dynamic script: whether the list holds the item.</summary>
		public static bool op_Member(object item, object container) { return ((IList)container).Contains(item); }

		public static object Coerce(object value, Type toType)
		{
			return value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
		}

		public static float UnboxSingle(object value) { return Convert.ToSingle(value); }
	}
}
