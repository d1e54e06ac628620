// Stand-in for the UnityScript runtime that the scripts converted from UnityScript call: its
// dynamic Array and its built-in parseInt.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(params object[] items) { foreach (object item in items) Add(item); }

		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public int length { get { return Count; } }
		public int Add(object value) { return InnerList.Add(value); }
		public int Push(object value) { return Add(value); }
		public int push(object value) { return Add(value); }
		public void clear() { Clear(); }

		/// <summary>A typed array of the items, e.g. (int[])a.ToBuiltin(typeof(int)).</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, Count);
			for (int i = 0; i < Count; i++) result.SetValue(InnerList[i], i);
			return result;
		}
	}

	public static class UnityBuiltins
	{
		/// <summary>The number the text holds; a text that is not a number gives 0 instead of throwing.</summary>
		public static int parseInt(string value) { return int.TryParse(value, out int n) ? n : 0; }
	}
}
