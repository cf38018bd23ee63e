// Stand-in for UnityEngine.UI (the Unity engine is not rebuilt): the controls the views read and
// set, with only the members the project calls. Each says what it shows for the player's `show`;
// setting a Toggle fires its listeners, as a click or code does in Unity.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public override string Describe() { return "text=\"" + text + "\"" + color.Tint; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public override string Describe() { return "image=" + (sprite != null ? sprite.name : "none") + color.Tint; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public override string Describe() { return "[button]"; }
    }

    public class Toggle : MonoBehaviour
    {
        bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // In a toggle group (the prefab's), the others are turned off before this one fires.
                if (value && PlayerLoop.InToggleGroup(gameObject))
                    foreach (Transform t in transform.parent) foreach (Toggle o in t.gameObject.GetComponents<Toggle>()) if (o != this) o.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public override string Describe() { return "toggle=" + (m_IsOn ? "on" : "off"); }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public int value;
        public List<OptionData> options = new List<OptionData>();
        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); }
        public override string Describe()
        {
            return "value=" + value + (value >= 0 && value < options.Count ? " (" + options[value].text + ")" : "");
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public override string Describe() { return "input=\"" + text + "\""; }
    }
}
