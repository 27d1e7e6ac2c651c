// Unity 引擎的替身（stand-in）：UnityEngine.UI 的图像、文字与按钮，以及 EventSystem 的指针查询。
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>替身专用：指针下最上层的活动按钮</summary>
        internal static Button Under(Vector3 point)
        {
            return Player.Active().Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null
                && b.transform.root.gameObject.GetComponent<GraphicRaycaster>() != null && ((RectTransform)b.transform).screenRect.Contains(point));
        }
    }

    /// <summary>画布上有它，按钮才收得到点击</summary>
    public class GraphicRaycaster : Component { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Here current always holds an instance; in Unity it stays null until an EventSystem
        /// component is enabled in a scene.
        /// </summary>
        public static EventSystem current = new EventSystem();

        /// <summary>替身只把按钮当作射线目标</summary>
        public bool IsPointerOverGameObject() { return UI.Button.Under(Input.mousePosition) != null; }
    }
}
