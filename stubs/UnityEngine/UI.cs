// Stand-in for the Unity engine's UI (UnityEngine.UI.dll), events, AOT attribute and the namespaces the game only imports.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
    }

    public class Text : Graphic
    {
        [SerializeField]
        protected string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            // Stores null as given, where Unity's Text stores an empty string and marks itself
            // dirty.
            set { m_Text = value; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        Sprite m_OverrideSprite;

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite ?? sprite; }
            set { m_OverrideSprite = value; }
        }

        /// <summary>
        /// Uses the sprite's pixel size as is, where Unity divides it by pixels per unit and resets
        /// the anchors.
        /// </summary>
        public void SetNativeSize()
        {
            if (overrideSprite != null)
                rectTransform.sizeDelta = new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);
        }
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : UIBehaviour
    {
        public string text = "";
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Constraint constraint;
    }

    public static class LayoutUtility
    {
        /// <summary>
        /// Returns sizeDelta, where Unity works out the preferred size from the object's layout
        /// components.
        /// </summary>
        public static float GetPreferredWidth(RectTransform rect) { return rect.sizeDelta.x; }
        public static float GetPreferredHeight(RectTransform rect) { return rect.sizeDelta.y; }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

// Namespaces that the game's files import and use nothing from.
namespace UnityEngine.SceneManagement { internal class Imported { } }
namespace UnityEngine.AI { internal class Imported { } }
namespace UnityEngine.SocialPlatforms.Impl { internal class Imported { } }
namespace UnityEditor { internal class Imported { } }
namespace UnityEditor.Callbacks { internal class Imported { } }
namespace System.Runtime.Remoting.Messaging { internal class Imported { } }
