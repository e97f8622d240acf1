/*
 * MonoBehaviour holding one inspector-serialized key of type TKey behind a read-write property.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
	public class BaseAtomicEnumValueControl<TKey> : MonoBehaviour
	{
		[SerializeField]
		private TKey key;

		public TKey Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}
	}
}
