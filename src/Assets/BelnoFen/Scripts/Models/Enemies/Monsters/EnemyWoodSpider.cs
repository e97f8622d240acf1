/*
 * Hanging enemy that draws a vertical web from an anchor point above it down to its current
 * height. Start spawns the WebContainer clone and takes its LineRenderer. It then casts a ray up
 * to 100 units for an anchor on startPointLayer; if nothing is hit, the anchor stays at the spawn
 * position. Update redraws both line ends every frame and destroys the web once the data object
 * reports death.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyWoodSpider : EnemyModel
    {
        GameObject webClone;
        Vector3 startPosition;
        LineRenderer webRenderer;
        public GameObject WebContainer;
        LayerMask startPointLayer = 0b0100_0010_0000_0000;

        protected override void Start()
        {
            base.Start();

            webClone = Instantiate(WebContainer, transform.position, Quaternion.identity);
            startPosition = transform.position;
            webRenderer = webClone.GetComponent<LineRenderer>();
            webRenderer.sortingLayerName = "C4";
            webRenderer.sortingOrder = 1;

            SetWebStartPoint();
        }

        protected override void Update()
        {
            base.Update();

            // After the web object is destroyed, Unity's overloaded null check reports its
            // LineRenderer as null, so drawing is skipped from then on.
            if (webRenderer != null)
            {
                webRenderer.SetPosition(0, new Vector3(startPosition.x, startPosition.y));
                // Both ends share the anchor's x, so the web stays vertical. Only the lower end
                // follows the spider's y.
                webRenderer.SetPosition(1, new Vector3(startPosition.x, transform.position.y));
            }

            if (DataObject.IsDead)
            {
                Destroy(webClone);
            }
        }

        void SetWebStartPoint()
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up, 100f, startPointLayer);

            if (hit)
            {
                startPosition = hit.centroid;
            }
        }
    }
}
