// Stand-in for UnityEngine.UI.Image, written for this project (Dinocide scripts on .NET); not Unity's code.
// A UI picture: holds its sprite; SetNativeSize sizes its RectTransform to the sprite's texture.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            var rectTransform = this.transform as RectTransform;
            if (this.sprite == null || rectTransform == null)
            {
                return;
            }

            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(this.sprite.texture.width, this.sprite.texture.height);
        }
    }
}
