// Stands in for the UI plugins: UnityEngine.UI (Graphic, Image, RawImage, Text, InputField),
// UnityEngine.EventSystems, TextMeshPro (TextMeshProUGUI, TMP_FontAsset), the CurvedUI components,
// and NGUI's UILabel. They hold what the scripts set; nothing is drawn.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public class PointerEventData { }

    public abstract class UIBehaviour : MonoBehaviour { }

    public abstract class BaseInputModule : UIBehaviour { }

    public class StandaloneInputModule : BaseInputModule { }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5,
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Null here; Unity's Graphic gives its default white texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        /// <summary>
        /// An empty body: Unity marks layout, vertices and material for rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = value < 0 ? 0 : value > 1 ? 1 : value; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        /// <summary>
        /// Null when no texture is set; Unity's RawImage then falls back to the material's texture
        /// or to white.
        /// </summary>
        public override Texture mainTexture { get { return texture; } }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour { }

    public class InputField : Selectable { }
}

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public abstract class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public void SetText(string text) { this.text = text; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace CurvedUI
{
    public class CurvedUISettings : MonoBehaviour { }
    public class CurvedUITMP : MonoBehaviour { }
    public class CurvedUIVertexEffect : MonoBehaviour { }
    public class CurvedUIInputFieldCaret : MonoBehaviour { }
}

namespace UnityEngine.AI
{
    // Imported by two scripts, nothing used.
    internal static class Unused { }
}

namespace UnityEngine.Events
{
    // Imported by TMP_TextElements.cs, nothing used.
    internal static class Unused { }
}

// NGUI label.
public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
}
