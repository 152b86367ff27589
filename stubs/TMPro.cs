// Stand-in for TextMeshPro (TMPro: TMP_Text, TextMeshPro, TextMeshProUGUI, TMP_Dropdown, VertexGradient): own code, written from the documented behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Four corner colours of a text gradient.</summary>
    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;
        public VertexGradient(Color color) { topLeft = topRight = bottomLeft = bottomRight = color; }
        public VertexGradient(Color color0, Color color1, Color color2, Color color3)
        {
            topLeft = color0; topRight = color1; bottomLeft = color2; bottomRight = color3;
        }
    }

    /// <summary>Holds the text as written (rich-text tags included) and its look; nothing is rendered.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string textValue = "";
        public virtual string text { get => textValue; set => textValue = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
        public float fontSizeMax { get; set; } = 72f;
        public VertexGradient colorGradient { get; set; } = new VertexGradient(Color.white);
        /// <summary>Rebuilds the text mesh; there is no mesh here.</summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
    }

    /// <summary>The world-space text.</summary>
    public class TextMeshPro : TMP_Text { }

    /// <summary>The canvas text.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        int current;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>Index of the chosen option, kept inside the list; a change fires onValueChanged.
        /// Ignored while there are no options.</summary>
        public int value
        {
            get => current;
            set
            {
                if (options.Count == 0) return;
                int v = Mathf.Clamp(value, 0, options.Count - 1);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(current);
            }
        }

        public void AddOptions(List<string> texts) { foreach (string t in texts) options.Add(new OptionData(t)); }
        public void AddOptions(List<OptionData> list) => options.AddRange(list);
    }
}
