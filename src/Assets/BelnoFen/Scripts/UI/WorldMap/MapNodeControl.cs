/*
 * Shows one world-map node as a button whose sprite reflects whether it is focused, available or
 * finished; the file also defines the weighted navigation struct that links feed into it. Setup
 * places the node at its data position and sets availability, which also enables or disables the
 * button. Focus changes refresh the sprite and start or reset the focus animation. Each link calls
 * UpdateNavigation, which merges the new targets per direction through SelectBest and rebuilds the
 * button's explicit navigation. Clicking an available node stores it as the current node and
 * scene, clears the camp items and loads the camp screen.
 */
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Xml.Other;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.WorldMap
{
    [RequireComponent(typeof(Animation))]
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    public class MapNodeControl: MonoBehaviour, IAtomicFocusableControl
    {
        public Sprite SpriteAvailable;

        public Sprite SpriteFinished;

        public Sprite SpriteFocused;

        private Button button;

        /// <summary>
        /// Starts as the default struct, with no targets and zero weights in every direction.
        /// </summary>
        private NavigationWithWeights currentNavigation;

        private Image image;

        // state
        private bool isAvailable;

        private bool isFocused;

        public Button Button
        {
            get { return this.button; }
        }

        public bool IsAvailable
        {
            get { return this.isAvailable; }
            private set
            {
                this.isAvailable = value;
                this.button.enabled = this.isAvailable;
            }
        }

        public bool IsFocused
        {
            get { return this.isFocused; }
            set
            {
                this.isFocused = value;
                this.RefreshSprite();
            }
        }

        public XmlWorldMapNode Node { get; private set; }

        /// <summary>
        /// Width of the texture behind the sprite currently shown, so the value can differ between
        /// the focused and unfocused states.
        /// </summary>
        public float Size
        {
            get { return this.image.sprite.texture.width; }
        }

        public void Awake()
        {
            this.image = this.GetComponent<Image>();
           cachedAnimation = this.GetComponent<Animation>();
            this.button = this.GetComponent<Button>();            
        }

        public void OnClick()
        {
            if (!this.IsAvailable)
            {
                return;
            }

            SaveGameDataContainer.CurrentNodeId = this.Node.Id;

            GameSessionModel.CurrentSceneId = this.Node.SceneId;
            GameSessionModel.ClearCampItems();

            SceneManager.LoadScene("CampScreen");
        }

        public void Setup(XmlWorldMapNode node, bool isAvailable)
        {
            this.Node = node;
            this.IsAvailable = isAvailable;

            var rectTransform = this.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector3(node.Position.X.Value, node.Position.Y.Value);

            this.RefreshSprite();
        }

        private Animation cachedAnimation;

        public void UpdateNavigation(NavigationWithWeights nav)
        {
            // Merging keeps, for each direction, the highest-weighted target seen over all links.
            // Example: links at 10° and 60° give right weights 0.89 and 0.33 and up weights 0.11
            // and 0.67, so right goes to the first link's node and up to the second's.
            this.currentNavigation = this.currentNavigation.SelectBest(nav);
            this.button.navigation = this.currentNavigation.ToUnityNavigation();
        }

        private void RefreshSprite()
        {
            // Focus takes priority over availability, and unavailable nodes show the finished
            // sprite. SetNativeSize then resizes the image to the chosen sprite.
            this.image.sprite = this.IsFocused
                                    ? this.SpriteFocused
                                    : (this.IsAvailable ? this.SpriteAvailable : this.SpriteFinished);
            this.image.SetNativeSize();

            if (this.isFocused)
            {
                this.cachedAnimation.Play();
            }
            else
            {
                // Rewind followed by Sample applies the animation's first frame before stopping,
                // which resets the node's look when focus leaves.
                this.cachedAnimation.Rewind();
                this.cachedAnimation.Sample();
                this.cachedAnimation.Stop();
            }
        }

        private void Start()
        {
            // Applies the sprite and animation state once at start for the current focus and
            // availability values.
            this.RefreshSprite();
        }
    }

    /// <summary>
    /// Targets for each direction with weights in [0, 1], as produced by MapLinkControl. A higher
    /// weight means the link points closer to that direction.
    /// </summary>
    public struct NavigationWithWeights
    {
        public Selectable selectOnDown;
        public float selectOnDownWeight;
        public Selectable selectOnLeft;
        public float selectOnLeftWeight;
        public Selectable selectOnRight;
        public float selectOnRightWeight;
        public Selectable selectOnUp;
        public float selectOnUpWeight;

        /// <summary>
        /// A direction is replaced only by a non-null target with a strictly greater weight, so
        /// zero weights never win and on a tie the earlier target stays. The method changes this
        /// value and returns it, and the caller assigns the result.
        /// </summary>
        public NavigationWithWeights SelectBest(NavigationWithWeights nav)
        {
            if (nav.selectOnLeft != null && nav.selectOnLeftWeight > this.selectOnLeftWeight)
            {
                this.selectOnLeft = nav.selectOnLeft;
                this.selectOnLeftWeight = nav.selectOnLeftWeight;
            }

            if (nav.selectOnUp != null && nav.selectOnUpWeight > this.selectOnUpWeight)
            {
                this.selectOnUp = nav.selectOnUp;
                this.selectOnUpWeight = nav.selectOnUpWeight;
            }

            if (nav.selectOnRight != null && nav.selectOnRightWeight > this.selectOnRightWeight)
            {
                this.selectOnRight = nav.selectOnRight;
                this.selectOnRightWeight = nav.selectOnRightWeight;
            }

            if (nav.selectOnDown != null && nav.selectOnDownWeight > this.selectOnDownWeight)
            {
                this.selectOnDown = nav.selectOnDown;
                this.selectOnDownWeight = nav.selectOnDownWeight;
            }

            return this;
        }

        public UnityEngine.UI.Navigation ToUnityNavigation()
        {
            // Explicit mode: any direction that was never given a target stays null.
            return new UnityEngine.UI.Navigation
                   {
                       mode = Navigation.Mode.Explicit,
                       selectOnLeft = this.selectOnLeft,
                       selectOnUp = this.selectOnUp,
                       selectOnRight = this.selectOnRight,
                       selectOnDown = this.selectOnDown,
                   };
        }
    }
}
