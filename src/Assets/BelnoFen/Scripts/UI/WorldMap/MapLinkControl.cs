/*
 * Draws one link between two world-map nodes as a stretched, rotated Image and wires directional
 * navigation between the nodes' buttons. Setup must run after Awake: it stores both node controls,
 * sizes and places the link, derives the direction angle in [0, 2π), rotates the image to match,
 * and gives each node weighted navigation toward the other, using the opposite angle for the far
 * node. Update repositions the link from the node data every frame, so Setup must have run before
 * the first Update.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Extensions;
using Assets.BelnoFen.Scripts.Xml.Other;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.WorldMap
{
    [RequireComponent(typeof(Image))]
    public class MapLinkControl: MonoBehaviour
    {
        /// <summary>
        /// Height of the link rectangle in UI units; its width is the shortened distance between
        /// the nodes.
        /// </summary>
        public const float DefaultThickness = 8;

        public Sprite SpriteCompleted;

        public Sprite SpriteNotCompleted;

        public XmlWorldMapNode FromNode
        {
            get { return this.FromNodeControl.Node; }
        }

        public MapNodeControl FromNodeControl { get; private set; }

        public XmlWorldMapNode ToNode
        {
            get { return this.ToNodeControl.Node; }
        }

        public MapNodeControl ToNodeControl { get; private set; }

        public void Setup(MapNodeControl fromNodeControl, MapNodeControl toNodeControl, bool isCompleted)
        {
            this.FromNodeControl = fromNodeControl;
            this.ToNodeControl = toNodeControl;

            this.UpdatePosition();

            float angleRad;
            {
                var vector = new UnityEngine.Vector2(this.FromNode.Position.X.Value,
                                       -this.FromNode.Position.Y.Value) -
                             new UnityEngine.Vector2(this.ToNode.Position.X.Value, -this.ToNode.Position.Y.Value);

                angleRad = Mathf.Atan2(vector.y, vector.x);
            }
            // Y is negated and from−to is used, so after flipping to π − a, 0 points right from
            // From to To and π/2 points up. Example: From (0,0) and To (0,10) give the vector
            // (0,10), Atan2 returns π/2, and π − π/2 = π/2 (up). Atan2 lies in (−π, π], so the
            // flipped angle lies in [0, 2π), as CalculateNavigation expects.
            angleRad = Mathf.PI - angleRad;
            // Turns the image so its x-axis runs along the link direction.
            this.rectTransform.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * angleRad);
            this.SetupNavigation(fromNodeControl, toNodeControl, angleRad);

            this.GetComponent<Image>().sprite = !isCompleted ? this.SpriteNotCompleted : this.SpriteCompleted;
        }

        private RectTransform rectTransform;

        private void Awake()
        {
            this.rectTransform = this.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Calculates the navigation of a node according to an angle
        /// </summary>
        /// <param name="toControl"></param>
        /// <param name="angleRad"></param>
        /// <returns></returns>
        private NavigationWithWeights CalculateNavigation(Selectable toControl, float angleRad)
        {
            // Each quadrant gives the target to its two bordering directions, with weights that
            // change linearly and always sum to 1. Example: π/6 (30°) gives right 2/3 and up 1/3.
            // On a quadrant boundary one weight is 0, which SelectBest never accepts, so in effect
            // only one direction is set.
            NavigationWithWeights navigation = new NavigationWithWeights();
            
            if (angleRad < Mathf.PI / 2)
            {
                navigation.selectOnRight = navigation.selectOnUp = toControl;
                navigation.selectOnRightWeight = 1 - angleRad / (Mathf.PI / 2);
                navigation.selectOnUpWeight = angleRad / (Mathf.PI / 2);

                return navigation;
            }

            if (angleRad < Mathf.PI)
            {
                navigation.selectOnLeft = navigation.selectOnUp = toControl;

                float angleDiff = angleRad - Mathf.PI / 2;

                navigation.selectOnLeftWeight = angleDiff / (Mathf.PI / 2);
                navigation.selectOnUpWeight = 1 - angleDiff / (Mathf.PI / 2);

                return navigation;
            }

            if (angleRad < 3 * Mathf.PI / 2)
            {
                navigation.selectOnLeft = navigation.selectOnDown = toControl;

                float angleDiff = angleRad - Mathf.PI;

                navigation.selectOnLeftWeight = 1 - angleDiff / (Mathf.PI / 2);
                navigation.selectOnDownWeight = angleDiff / (Mathf.PI / 2);

                return navigation;
            }

            // Last quadrant [3π/2, 2π): the down weight falls and the right weight rises as the
            // angle nears 2π.
            navigation.selectOnRight = navigation.selectOnDown = toControl;

            float angleBottomDiff = angleRad - (3*Mathf.PI/2);

            navigation.selectOnDownWeight = 1 - angleBottomDiff / (Mathf.PI/2);
            navigation.selectOnRightWeight = angleBottomDiff / (Mathf.PI/2);

            return navigation;
        }

        private void SetupNavigation(MapNodeControl fromNodeControl, MapNodeControl toNodeControl, float angleRad)
        {
            fromNodeControl.UpdateNavigation(this.CalculateNavigation(toNodeControl.Button, angleRad));
            // The reverse direction is the same line turned by π and wrapped into [0, 2π), so π/4
            // becomes 5π/4 (down-left).
            toNodeControl.UpdateNavigation(this.CalculateNavigation(fromNodeControl.Button,
                                                              (Mathf.PI + angleRad) % (2 * Mathf.PI)));
        }

        private void Update()
        {
            this.UpdatePosition();
        }

        private void UpdatePosition()
        {
            // Engine assumes that links are perfect lines between nodes;
            // however graphically lines should go from node circumference to circumference
            var fromPoint = this.FromNode.Position.ToUnityVector2();
            var toPoint = this.ToNode.Position.ToUnityVector2();
            // Each end moves 6 units toward the other, so nodes 100 apart give a length of 88.
            // MoveTowards does not overshoot: nodes closer than 6 units just swap ends, and the
            // length equals their distance.
            var correctedFromPoint = Vector2.MoveTowards(fromPoint, toPoint, 6);
            var correctedToPoint = Vector2.MoveTowards(toPoint, fromPoint, 6);
            var length = (correctedFromPoint - correctedToPoint).magnitude;

            this.rectTransform.sizeDelta = new Vector2(length, DefaultThickness);
            // The image is anchored at the shortened start point, not at the From node's centre.
            this.rectTransform.anchoredPosition = new Vector2(correctedFromPoint.x, correctedFromPoint.y);
        }
    }
}
