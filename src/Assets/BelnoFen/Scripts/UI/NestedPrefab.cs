/*
 * Instantiates Prefab as a child on every enable and destroys that copy on disable, resetting its
 * local scale to one after parenting.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class NestedPrefab : MonoBehaviour
    {
        public GameObject Prefab;

        private GameObject instance;

        public void OnDisable()
        {
            Destroy(this.instance);
        }

        public void OnEnable()
        {
            this.instance = Instantiate(this.Prefab);

            var instanceTransform = this.instance.transform;
            instanceTransform.parent = this.transform;
            instanceTransform.localScale = Vector3.one;
        }
    }
}
