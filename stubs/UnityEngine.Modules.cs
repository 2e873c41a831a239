// Stand-in for the Unity engine's SceneManagement, Events, UI and EventSystems parts: only the
// members the scripts in src/ call, behaving as Unity does. Not Unity's code.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        // Persistent calls, as the Inspector sets them: a target and a method name.
        internal readonly List<(object target, string method)> calls = new();
        UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void AddPersistentListener(Object target, string methodName) => calls.Add((target, methodName));

        public void Invoke()
        {
            foreach (var (target, method) in calls) Host.Call(target, method);
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Text : Graphic { public string text; }

    public class Image : Graphic { public Sprite sprite; }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector3 position; }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
