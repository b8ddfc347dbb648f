// Stand-in for the Unity engine's UI and networking modules (no Unity here): only the members
// that the scripts and the example use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>The listeners are each button's own: a clone gets none of the original's.</summary>
        public class ButtonClickedEvent
        {
            private readonly List<System.Action> listeners = new List<System.Action>();
            public void AddListener(System.Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(call => call());
        }
    }
}

namespace UnityEngine.Networking
{
    // IntegrationReporter names this namespace; it uses nothing from it.
}
