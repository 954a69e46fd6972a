/*
 * Small helpers: unix time from the server, readable dumps of objects, tables and lists for the
 * log, and the decoding of names the server sends as hex character references.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

public class Utils
{
	public static DateTime FromUnixTime (double unixTime)
	{
		return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (unixTime);
	}

	public static string dumpHashTable (Hashtable t)
	{
		return dumpObject (t);
	}

	public static string dumpList (IList list)
	{
		return dumpObject (list);
	}

	public static string dumpObject (object obj)
	{
		return dumpObject (obj, 0, 4);
	}

	// Public fields, tables and lists, one level per step from depth; at maxDepth a nested
	// object shows only its type name.
	public static string dumpObject (object obj, int depth, int maxDepth)
	{
		if (obj == null) {
			return "null";
		}
		Type type = obj.GetType ();
		if (obj is string || type.IsPrimitive || type.IsEnum || obj is DateTime || obj is decimal || obj is UnityEngine.Object) {
			return obj.ToString ();
		}
		if (depth >= maxDepth) {
			return type.Name;
		}
		StringBuilder sb = new StringBuilder ();
		string sep = "";
		if (obj is IDictionary) {
			sb.Append ("{");
			foreach (DictionaryEntry e in (IDictionary)obj) {
				sb.Append (sep).Append (e.Key).Append (":").Append (dumpObject (e.Value, depth + 1, maxDepth));
				sep = ", ";
			}
			return sb.Append ("}").ToString ();
		}
		if (obj is IEnumerable) {
			sb.Append ("[");
			foreach (object o in (IEnumerable)obj) {
				sb.Append (sep).Append (dumpObject (o, depth + 1, maxDepth));
				sep = ", ";
			}
			return sb.Append ("]").ToString ();
		}
		sb.Append (type.Name).Append (" {");
		foreach (FieldInfo f in type.GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			sb.Append (sep).Append (f.Name).Append ("=").Append (dumpObject (f.GetValue (obj), depth + 1, maxDepth));
			sep = ", ";
		}
		return sb.Append ("}").ToString ();
	}

	public static string unicodeUrlDecode (string s)
	{
		return LoadNotifyMsgCommand.unicodeUrlDecode (s);
	}
}
