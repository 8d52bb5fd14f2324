// Stand-in for TextMeshPro (package): TMP_Text, TextMeshProUGUI (canvas text), TextMeshPro (3-D text)
// and TMP_SpriteAsset. They keep the text, colour and sprite asset; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_SpriteAsset m_spriteAsset;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public TMP_SpriteAsset spriteAsset
        {
            get { return m_spriteAsset; }
            set { m_spriteAsset = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>The sprite sheet that `&lt;sprite=n&gt;` tags in a text refer to.</summary>
    public class TMP_SpriteAsset : ScriptableObject
    {
    }
}
