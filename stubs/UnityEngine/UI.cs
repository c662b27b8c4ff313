// Stand-in for the Unity engine: the UI components that the game's scripts use. A change of text is logged.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown = "";
        public Font font;
        public int fontSize = 14;

        public string text
        {
            get => shown;
            set
            {
                if (value != shown)
                    Engine.Log($"{gameObject.name}: {value}");
                shown = value;
            }
        }

        internal override void Added() => gameObject.AddComponent<RectTransform>();
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
