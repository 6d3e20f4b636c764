// Stand-in for the device side of Unity's Android bridge (AndroidJavaClass, AndroidJavaObject,
// AndroidJavaException): com.unity3d.player.UnityPlayer.currentActivity with its package name,
// package manager, window and decor view. It is not Android: the package name and version name are
// read from the game assembly's build metadata (AssemblyMetadata "packageName" and "versionName").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class AndroidJavaException : Exception {

		public AndroidJavaException (string message) : base (message) {
		}
	}

	public class AndroidJavaObject : IDisposable {

		protected readonly Dictionary<string, Func<object[], object>> methods = new Dictionary<string, Func<object[], object>> ();
		protected readonly Dictionary<string, object> fields = new Dictionary<string, object> ();

		static AndroidJavaObject activity;

		internal AndroidJavaObject () {
		}

		/// <summary>
		/// The one activity of this process, made when first asked for.
		/// </summary>
		internal static AndroidJavaObject Activity {
			get {
				if (activity == null) {
					string packageName = Metadata ("packageName");
					var info = new AndroidJavaObject ();
					info.fields ["packageName"] = packageName;
					info.fields ["versionName"] = Metadata ("versionName");
					var packageManager = new AndroidJavaObject ();
					packageManager.methods ["getPackageInfo"] = args => packageName.Equals (args [0]) ? info
						: throw new AndroidJavaException ("android.content.pm.PackageManager$NameNotFoundException: " + args [0]);
					var decorView = new AndroidJavaObject ();
					decorView.fields ["systemUiVisibility"] = 0;
					decorView.methods ["setSystemUiVisibility"] = args => decorView.fields ["systemUiVisibility"] = (int)args [0];
					decorView.methods ["getSystemUiVisibility"] = args => decorView.fields ["systemUiVisibility"];
					var window = new AndroidJavaObject ();
					window.methods ["getDecorView"] = args => decorView;
					activity = new AndroidJavaObject ();
					activity.methods ["getPackageName"] = args => packageName;
					activity.methods ["getPackageManager"] = args => packageManager;
					activity.methods ["getWindow"] = args => window;
				}
				return activity;
			}
		}

		static string Metadata (string key) {
			return AppDomain.CurrentDomain.GetAssemblies ()
				.SelectMany (a => a.GetCustomAttributes<AssemblyMetadataAttribute> ())
				.FirstOrDefault (m => m.Key == key)?.Value;
		}

		object Invoke (string method, object[] args) {
			if (!methods.TryGetValue (method, out Func<object[], object> body)) {
				throw new AndroidJavaException ("java.lang.NoSuchMethodError: " + method);
			}
			return body (args);
		}

		public T Call<T> (string methodName, params object[] args) {
			return (T)Invoke (methodName, args);
		}

		public void Call (string methodName, params object[] args) {
			Invoke (methodName, args);
		}

		public T Get<T> (string fieldName) {
			if (!fields.TryGetValue (fieldName, out object value)) {
				throw new AndroidJavaException ("java.lang.NoSuchFieldError: " + fieldName);
			}
			return (T)value;
		}

		public T GetStatic<T> (string fieldName) {
			return Get<T> (fieldName);
		}

		public void Dispose () {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {

		public AndroidJavaClass (string className) {
			if (className != "com.unity3d.player.UnityPlayer") {
				throw new AndroidJavaException ("java.lang.ClassNotFoundException: " + className);
			}
			fields ["currentActivity"] = Activity;
		}
	}
}
