// Stand-in for UnityEngine.UI: Text, Image, Button, Toggle, Slider and GridLayoutGroup as components that keep
// their state (text, colour, sprite, fill, interactable, isOn, value, cell size). Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }

        /// <summary>Sizes the RectTransform to the sprite's texture.</summary>
        public void SetNativeSize()
        {
            if (sprite is null || rectTransform is null) return;
            rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        /// <summary>Clamped to minValue..maxValue.</summary>
        public float value { get => current; set => current = System.Math.Clamp(value, minValue, maxValue); }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}
