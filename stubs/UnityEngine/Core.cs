// Unity 引擎的替身（stand-in）：对象树、组件与帧循环。没有渲染器，屏幕上的内容就是活动的 GameObject 树。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destruction is immediate in this stub, unlike Unity, which destroys the object after the
        /// current Update loop. The object and everything under it compare equal to null at once.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o == null) return;
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.transform.SetParent(null);
                Player.roots.Remove(go);
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                }
            }
        }

        // 与 Unity 一样：被销毁的对象与 null 相等
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u && this == u; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf = true;
        public GameObject gameObject { get { return this; } }

        /// <summary>与 Unity 一样：只有要求 RectTransform（或 Canvas）时才不是普通的 Transform</summary>
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) || types.Contains(typeof(Canvas)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.roots.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here, whereas Unity also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Player.behaviours.Add(m);
                m.Call("Awake");
            }
            // Here the first Camera ever added becomes Camera.main, while Unity returns the first
            // enabled camera tagged MainCamera.
            if (c is Camera cam && Camera.main == null) Camera.main = cam;
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            list.AddRange(go.components.OfType<T>());
            foreach (Transform c in go.transform.children)
                if (includeInactive || c.gameObject.activeSelf) Collect(c.gameObject, list, includeInactive);
        }

        /// <summary>
        /// Names are matched level by level starting from a root object. A bare name of a nested
        /// object therefore gives null here, while Unity searches the whole scene for it.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject go = Player.roots.FirstOrDefault(r => r.name == names[0] && r.activeSelf);
            for (int i = 1; go != null && i < names.Length; i++)
                go = go.transform.children.Select(t => t.gameObject).FirstOrDefault(g => g.name == names[i] && g.activeSelf);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// worldPositionStays is ignored and the local position is always kept. Unity, when it is
        /// true, changes the local position to keep the world position.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (parent != null) parent.children.Remove(this);
            else Player.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.destroyed) Player.roots.Add(gameObject);
        }

        public Transform root { get { return parent == null ? this : parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
    }

    /// <summary>替身约定：锚点与轴心都在左上角，anchoredPosition.y 向上为正</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;

        /// <summary>屏幕像素中的矩形（左下角原点）；替身专用，供点击路由与宿主显示</summary>
        public Rect screenRect
        {
            get
            {
                float x = anchoredPosition.x, top = anchoredPosition.y, sx = localScale.x, sy = localScale.y;
                for (Transform p = parent; p != null; p = p.parent)
                {
                    RectTransform r = (RectTransform)p;
                    x = r.anchoredPosition.x + x * r.localScale.x;
                    top = r.anchoredPosition.y + top * r.localScale.y;
                    sx *= r.localScale.x;
                    sy *= r.localScale.y;
                }
                return new Rect(x, Screen.height + top - sizeDelta.y * sy, sizeDelta.x * sx, sizeDelta.y * sy);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// The routine is only queued and first runs in the next Player.Frame, whereas Unity runs
        /// it at once up to its first yield.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { coroutines.Add(routine); }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class WaitForSeconds
    {
        internal int frames;
        /// <summary>
        /// Seconds become a count of frames at 60 per second, so waits follow Player.Frame calls
        /// rather than real time as in Unity.
        /// </summary>
        public WaitForSeconds(float seconds) { frames = (int)Math.Ceiling(Math.Round(seconds * 60, 3)); }
    }

    /// <summary>替身专用：宿主每帧调用一次 Frame，代替 Unity 的播放器循环</summary>
    public static class Player
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<IEnumerator, int> waits = new Dictionary<IEnumerator, int>();

        public static void Frame()
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
                b.Call("Update");
            }
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.gameObject.activeInHierarchy) b.coroutines.Clear();
                foreach (IEnumerator c in b.coroutines.ToList())
                {
                    if (waits.TryGetValue(c, out int n) && n > 1)
                    {
                        waits[c] = n - 1;
                        continue;
                    }
                    waits.Remove(c);
                    if (!c.MoveNext()) b.coroutines.Remove(c);
                    else if (c.Current is WaitForSeconds w) waits[c] = w.frames;
                }
            }
            // 与 EventSystem 一样：松开按键时，指针下最上层的活动按钮收到点击
            if (Input.GetMouseButtonUp(0))
                UI.Button.Under(Input.mousePosition)?.onClick.Invoke();
            Input.EndFrame();
        }

        /// <summary>按绘制顺序列出画布上活动的对象（后出现的在上层）；不在 Canvas 下的对象不会绘制</summary>
        public static IEnumerable<GameObject> Active()
        {
            return roots.Where(r => r.GetComponent<Canvas>() != null).ToList().SelectMany(r => Walk(r));
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeSelf) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Walk(c.gameObject)) yield return g;
        }

        /// <summary>清空整个场景，供测试重新启动</summary>
        public static void Reset()
        {
            foreach (GameObject r in roots.ToList()) Object.Destroy(r);
            behaviours.Clear();
            waits.Clear();
            Camera.main = null;
        }
    }
}
