/*
 * Runs coroutines on a global singleton, keyed by the delegate that creates them, so callers can
 * stop one later by passing the same delegate. Each run is wrapped so its entry is dropped when
 * the inner enumerator finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
	public class CoroutineManager: GlobalSingleton<CoroutineManager>
	{
		private readonly Dictionary<Func<IEnumerator>, IEnumerator> runningCoroutines = new Dictionary<Func<IEnumerator>, IEnumerator>();

		public void StartUnityCoroutine(Func<IEnumerator> func)
		{
			var routine = this.RunCoroutine(func, func());
			// Keyed by delegate equality; starting an equal delegate again overwrites the stored
			// routine.
			this.runningCoroutines[func] = routine;
			this.StartCoroutine(routine);
		}

		public void StopUnityCoroutine(Func<IEnumerator> func)
		{
			IEnumerator routine;
			if (this.runningCoroutines.TryGetValue(func, out routine))
			{
				this.runningCoroutines.Remove(func);
				this.StopCoroutine(routine);
			}
		}

		public void StopAllUnityCoroutines()
		{
			this.runningCoroutines.Clear();
			this.StopAllCoroutines();
		}

		private IEnumerator RunCoroutine(Func<IEnumerator> func, IEnumerator coroutine)
		{
			while (coroutine.MoveNext())
			{
				yield return coroutine.Current;
			}

			// Reached only when the inner enumerator completes; stopped routines are removed by
			// the Stop methods instead.
			this.runningCoroutines.Remove(func);
		}

	}
}
