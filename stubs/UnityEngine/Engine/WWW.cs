// Stand-in for the Unity engine's WWW, written from the game's calls: a real HTTP GET. The frame loop waits for the
// answers under way before each frame, so that a run does not depend on how fast the network answers.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (30) };
		static readonly List<WWW> pending = new List<WWW> ();
		readonly Task task;
		byte[] data;
		string err;

		public WWW (string url)
		{
			this.url = url;
			Debug.Log ("WWW GET " + url);
			task = Fetch ();
			lock (pending) pending.Add (this);
		}

		async Task Fetch ()
		{
			try {
				using (HttpResponseMessage r = await client.GetAsync (url).ConfigureAwait (false)) {
					data = await r.Content.ReadAsByteArrayAsync ().ConfigureAwait (false);
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			} catch (Exception e) {
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { Wait (); return err; } }
		public byte[] bytes { get { Wait (); return data ?? new byte[0]; } }
		public string text { get { Wait (); return data == null ? "" : new System.Text.UTF8Encoding (false).GetString (data); } }
		public AssetBundle assetBundle { get { Wait (); return err == null ? new AssetBundle () : null; } }
		public void Dispose () { }

		void Wait () { task.Wait (); }

		internal static void WaitForPending ()
		{
			WWW[] all;
			lock (pending) {
				all = pending.ToArray ();
				pending.Clear ();
			}
			foreach (WWW w in all) w.task.Wait ();
		}
	}
}
