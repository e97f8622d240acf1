using System;
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
	public class CoroutineManager: GlobalSingleton<CoroutineManager>
	{
		public void StartUnityCoroutine(Func<IEnumerator> func)
		{
			this.StartCoroutine(func());
		}

		public void StopUnityCoroutine(Func<IEnumerator> func)
		{
			this.StopCoroutine(func());
		}

		public void StopAllUnityCoroutines()
		{
			this.StopAllCoroutines();
		}

	}
}
