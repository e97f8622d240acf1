/*
 * Holds one results line. Each property setter stores its value and immediately pushes it into the
 * matching UI control, so the getters return exactly what is currently shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    public class SpeedrunResultsRow : MonoBehaviour
    {
        public Image ImageControlResultMark;

        public Text TextControlTime;

        public Text TextControlTitle;

        private Sprite spriteResultMark;

        private string textTime;

        private string textTitle;

        public Sprite SpriteResultMark
        {
            get
            {
                return this.spriteResultMark;
            }

            set
            {
                this.spriteResultMark = value;
                this.ImageControlResultMark.sprite = value;
                // The image is resized to the sprite's native size, so marks of different sizes
                // keep their own dimensions.
                this.ImageControlResultMark.SetNativeSize();
            }
        }

        public string TextTime
        {
            get
            {
                return this.textTime;
            }

            set
            {
                this.textTime = value;
                this.TextControlTime.text = value;
            }
        }

        public string TextTitle
        {
            get
            {
                return this.textTitle;
            }

            set
            {
                this.textTitle = value;
                this.TextControlTitle.text = value;
            }
        }
    }
}
