// Stand-in for the game engine's UI components (UnityEngine.UI): they hold what the scripts and
// the host give them; nothing is drawn. Not the engine's code.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public void Select() { }
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        string value = "";

        /// <summary>Raised with the new text each time it changes, as the engine's event is.</summary>
        public event Action<string> onValueChanged;

        public string text
        {
            get => value;
            set
            {
                if (this.value == (value ?? "")) return;
                this.value = value ?? "";
                onValueChanged?.Invoke(this.value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 velocity;
    }
}
