// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject and the Java side behind them, which is not in the repo,
// written from the game's calls (StartUpLoadApp, PurchaseDlg, SetDlg; answers go to DlgManager, PurchaseDlg and
// the "AndroidMessageReciver" object as UnitySendMessage calls, after some seconds of game time):
// - the activity (UnityPlayer.currentActivity): Login (sign-in page: answers loginSuccessCallback("<appid>|"),
//   app id from the setting GAME_APPID, or the exit callback "100|exit" on the back key), initPaySDK (logs), startPay (billing: answers through the fail callback
//   unless a test set AndroidJavaObject.paid), Open (password page: logs);
// - com.CardGame.yyh.MyBinder.beginDownloadService(activity, url): the app download service, reporting
//   setProgress("<percent>") and setState("downloading") each second, then setState("installed").
using System;
using System.Collections;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Billing answer: false (unpaid) unless test code sets it.
		public static bool paid;

		const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";
		const string Binder = "com.CardGame.yyh.MyBinder";

		string className;

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
		}

		public FieldType GetStatic<FieldType> (string fieldName)
		{
			if (className == UnityPlayer && fieldName == "currentActivity")
				return (FieldType)(object)new AndroidJavaObject (Activity);
			Debug.LogError ("AndroidJavaObject: no static field " + className + "." + fieldName);
			return default(FieldType);
		}

		public void Call (string methodName, params object[] args)
		{
			if (className == Activity) {
				switch (methodName) {
				case "Login":
					JavaSide.SignIn (2f, (string)args [0], (string)args [1], AppId () + "|");
					return;
				case "initPaySDK":
					Debug.Log ("Java: initPaySDK");
					return;
				case "startPay":
					Debug.Log ("Java: startPay order " + args [2] + (paid ? " paid" : " unpaid"));
					JavaSide.Answer (2f, (string)args [paid ? 5 : 6], (string)args [2]);
					return;
				case "Open":
					Debug.Log ("Java: password page opened");
					return;
				}
			} else if (className == Binder && methodName == "beginDownloadService") {
				JavaSide.Download ((string)args [1]);
				return;
			}
			Debug.LogError ("AndroidJavaObject: no Java method " + className + "." + methodName);
		}

		static string AppId ()
		{
			string id = Environment.GetEnvironmentVariable ("GAME_APPID");
			return string.IsNullOrEmpty (id) ? "1001" : id;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}
	}

	// Runs the Java side's delayed answers on the game's clock, on an object of its own that goes when done.
	internal class JavaSide : MonoBehaviour
	{
		static JavaSide Create ()
		{
			return new GameObject ("JavaSide").AddComponent<JavaSide> ();
		}

		// callback is "<GameObject name>#<method>", as the game passes it.
		public static void Answer (float seconds, string callback, string message)
		{
			JavaSide side = Create ();
			side.StartCoroutine (side.AnswerLater (seconds, callback, message));
		}

		// The sign-in page: the player signs in after some seconds, or leaves the game with the back key on it, which
		// the platform reports through the exit callback ("100|").
		public static void SignIn (float seconds, string success, string exit, string message)
		{
			JavaSide side = Create ();
			side.StartCoroutine (side.SignInPage (seconds, success, exit, message));
		}

		public static void Download (string url)
		{
			JavaSide side = Create ();
			side.StartCoroutine (side.DownloadSteps (url));
		}

		IEnumerator AnswerLater (float seconds, string callback, string message)
		{
			yield return new WaitForSeconds (seconds);
			Answer (callback, message);
		}

		IEnumerator SignInPage (float seconds, string success, string exit, string message)
		{
			for (float t = 0; t < seconds; t += Time.deltaTime) {
				if (Input.GetKey (KeyCode.Escape)) {
					Answer (exit, "100|exit");
					yield break;
				}
				yield return null;
			}
			Answer (success, message);
		}

		void Answer (string callback, string message)
		{
			int cut = callback.IndexOf ('#');
			UnitySendMessage (callback.Substring (0, cut), callback.Substring (cut + 1), message);
			Destroy (gameObject);
		}

		IEnumerator DownloadSteps (string url)
		{
			Debug.Log ("Java: download service started for " + url);
			for (int p = 0; p <= 100; p += 10) {
				UnitySendMessage ("AndroidMessageReciver", "setProgress", p.ToString ());
				UnitySendMessage ("AndroidMessageReciver", "setState", "downloading");
				yield return new WaitForSeconds (1f);
			}
			UnitySendMessage ("AndroidMessageReciver", "setState", "installed");
			Destroy (gameObject);
		}

		static void UnitySendMessage (string objectName, string methodName, string message)
		{
			GameObject go = GameObject.Find (objectName);
			if (go == null) {
				Debug.LogWarning ("Java: no GameObject " + objectName + " for " + methodName + "(" + message + ")");
				return;
			}
			go.SendMessage (methodName, message);
		}
	}
}
