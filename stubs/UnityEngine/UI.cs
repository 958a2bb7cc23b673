// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement): the widgets hold their values; nothing is drawn. Not Unity.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>Host-set: whether the pointer is over a UI element.</summary>
        public static bool pointerOverUI;

        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;

        void OnEnable() => current = this;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only so that the namespace exists: a script names it and calls nothing in it.</summary>
    public static class SceneManager
    {
    }
}
