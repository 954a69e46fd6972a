// Stand-in for LuaInterface (Lua 5.1 bridge), written from the game's calls (StaticData): a thin adapter over the
// NLua package (Lua 5.4). Lua 5.1 gave every number as double and the game casts results as (int)(double)x,
// so every number in the results comes back as double.
using System;

namespace LuaInterface
{
	public class Lua
	{
		NLua.Lua state = new NLua.Lua ();

		public object[] DoString (string chunk)
		{
			return LuaFunction.ToDoubles (state.DoString (chunk));
		}

		public LuaFunction GetFunction (string name)
		{
			NLua.LuaFunction f = state [name] as NLua.LuaFunction;
			return f == null ? null : new LuaFunction (f);
		}
	}

	public class LuaFunction
	{
		NLua.LuaFunction function;

		internal LuaFunction (NLua.LuaFunction function)
		{
			this.function = function;
		}

		public object[] Call (params object[] args)
		{
			return ToDoubles (function.Call (args));
		}

		internal static object[] ToDoubles (object[] results)
		{
			if (results == null)
				return null;
			for (int i = 0; i < results.Length; i++) {
				object o = results [i];
				if (o is long || o is int || o is short || o is byte || o is sbyte || o is uint || o is ulong || o is ushort || o is float || o is decimal)
					results [i] = Convert.ToDouble (o);
			}
			return results;
		}
	}
}
