// Stand-in for the Unity player's frame loop and its static services (Time, Input, coroutines,
// Application, Screen, SystemInfo, QualitySettings, Debug, the inspector attributes). It is not
// Unity: the host (the start program) sets the input and calls Player.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine {

	public static class Player {

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();

		/// <summary>
		/// One frame: Start for scripts that have not started, Update, coroutines, then the
		/// destroyed objects go.
		/// </summary>
		public static void Frame () {
			Time.frameCount++;
			Time.now += Time.deltaTime;
			behaviours.RemoveAll (b => b.destroyed);
			MonoBehaviour[] live = behaviours.ToArray ();
			foreach (MonoBehaviour b in live) {
				if (!b.destroyed && b.isActiveAndEnabled && !b.started) {
					b.started = true;
					b.Message ("Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (!b.destroyed && b.isActiveAndEnabled && b.started) {
					b.Message ("Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.Ready) {
					c.Step ();
				}
			}
			coroutines.RemoveAll (c => c.done);
			Input.EndFrame ();
			foreach (Object o in destroyQueue.ToArray ()) {
				if (o is GameObject go) {
					go.DestroyNow ();
				} else if (o is Component c && c) {
					c.gameObject.components.Remove (c);
					c.destroyed = true;
				}
			}
			destroyQueue.Clear ();
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, as loading a new scene does.
		/// </summary>
		public static void Clear () {
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.parent == null && !go.keepOnClear) {
					go.DestroyNow ();
				}
			}
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {

		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction {

		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object waitFor;
		int yieldedFrame;
		double resumeAt;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>
		/// null (and anything else) waits for the next frame, WaitForSeconds for its time, a
		/// Coroutine for its end.
		/// </summary>
		internal bool Ready {
			get {
				if (done) {
					return false;
				}
				if (waitFor is WaitForSeconds) {
					return Time.now >= resumeAt - 1e-6;
				}
				if (waitFor is Coroutine inner) {
					return inner.done;
				}
				return yieldedFrame < Time.frameCount;
			}
		}

		internal void Step () {
			bool more;
			try {
				more = routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) {
				done = true;
				return;
			}
			waitFor = routine.Current;
			yieldedFrame = Time.frameCount;
			if (waitFor is WaitForSeconds w) {
				resumeAt = Time.now + w.seconds;
			}
		}
	}

	public static class Time {

		internal static double now;

		/// <summary>
		/// Fixed, so every run of the same input behaves the same.
		/// </summary>
		public const float deltaTime = 1f / 30;
		public const float smoothDeltaTime = deltaTime;

		internal static int frameCount;

		public static float realtimeSinceStartup {
			get { return (float)now; }
		}
	}

	public enum KeyCode {
		None = 0,
		Escape = 27,
	}

	/// <summary>
	/// The host sets the pointer and the keys before each frame; a press and a key last one frame.
	/// </summary>
	public static class Input {

		public static Vector3 mousePosition { get; set; }
		public static bool mouseHeld { get; set; }
		public static KeyCode keyPressed { get; set; }
		static bool heldBefore;

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseHeld && !heldBefore;
		}

		public static bool GetMouseButton (int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && !mouseHeld && heldBefore;
		}

		public static bool GetKeyDown (KeyCode key) {
			return key != KeyCode.None && key == keyPressed;
		}

		internal static void EndFrame () {
			heldBefore = mouseHeld;
			keyPressed = KeyCode.None;
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application {

		/// <summary>
		/// Raised by Quit; the host ends when it hears it.
		/// </summary>
		public static event Action quitting;

		public static void Quit () {
			quitting?.Invoke ();
		}

		/// <summary>
		/// Read from this machine's network interfaces; a caller may set it.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } =
			NetworkInterface.GetAllNetworkInterfaces ().Any (n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	}

	public static class Screen {
		public const int width = 1080;
		public const int height = 1920;
	}

	public static class SystemInfo {
		/// <summary>
		/// The phone's video memory in MB.
		/// </summary>
		public static int graphicsMemorySize = 512;
	}

	public static class QualitySettings {
		public static int masterTextureLimit;
	}

	public static class Debug {

		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.Error.WriteLine ("error: " + message);
		}

		public static void LogException (Exception e) {
			Console.Error.WriteLine ("exception: " + e);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {

		public readonly Type type;

		public RequireComponent (Type type) {
			this.type = type;
		}
	}
}
