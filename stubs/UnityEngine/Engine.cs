// Stands in for the Unity engine's player loop: the host calls RunFrame once a frame. Each frame,
// Start runs once before the first Update on every MonoBehaviour whose GameObject is active in the
// hierarchy, then Update on those, then every coroutine started before this frame advances, then
// the end-of-frame work (screenshots) is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		internal static List<Action> endOfFrame = new List<Action>();
		static int frame;

		class Routine {
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public WWW waiting;
			public int started;
		}

		/// <summary>
		/// True while a coroutine is still running.
		/// </summary>
		public static bool Busy {
			get { return routines.Count > 0; }
		}

		/// <summary>
		/// Forgets every object and coroutine, as when a new scene is loaded.
		/// </summary>
		public static void Reset() {
			behaviours.Clear();
			routines.Clear();
			endOfFrame.Clear();
		}

		public static void RunFrame() {
			behaviours.RemoveAll(b => b.gameObject.gone);
			List<MonoBehaviour> active = behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in active.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in active) {
				Call(b, "Update");
			}
			foreach (Routine r in routines.Where(r => r.started < frame).ToList()) {
				if (r.owner.gameObject.gone || !Step(r)) {
					routines.Remove(r);
				}
			}
			endOfFrame.ForEach(a => a());
			endOfFrame.Clear();
			frame++;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Routine r = new Routine { owner = owner, started = frame };
			r.stack.Push(routine);
			if (Step(r)) {
				routines.Add(r);
			}
		}

		static void Call(MonoBehaviour b, string message) {
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				m?.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
			}
		}

		/// <summary>
		/// Runs the routine to its next yield: null waits a frame, a WWW waits until its request is
		/// done, and an IEnumerator runs to its end first. False once the routine has ended.
		/// </summary>
		static bool Step(Routine r) {
			try {
				if (r.waiting != null && !r.waiting.isDone) {
					return true;
				}
				r.waiting = null;
				while (r.stack.Count > 0) {
					IEnumerator top = r.stack.Peek();
					if (!top.MoveNext()) {
						r.stack.Pop();
					} else if (top.Current is IEnumerator inner) {
						r.stack.Push(inner);
					} else {
						r.waiting = top.Current as WWW;
						return true;
					}
				}
			} catch (Exception e) {
				Log(e);
			}
			return false;
		}

		static void Log(Exception e) {
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}
}
