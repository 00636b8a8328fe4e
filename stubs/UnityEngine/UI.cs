// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEventBase
    {
        internal List<Delegate> m_calls = new();
        public void RemoveAllListeners() => m_calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void Invoke() { foreach (UnityAction c in m_calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in m_calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        static readonly Material s_default = new() { name = "Default UI Material" };
        public Color color = Color.white;
        Material m_material;
        public virtual Material material { get => m_material ?? s_default; set => m_material = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        // One line of fontSize per text line (no wrapping is measured).
        public float preferredHeight => fontSize * (text ?? "").Split('\n').Length;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite, overrideSprite;
        public float fillAmount = 1f;
        /// <summary>
        /// Empty here; Unity resizes the RectTransform to the sprite's native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        [SerializeField] Image m_image;
        // Falls back to the Image beside it, as the editor sets the target graphic.
        public Image image { get => m_image != null ? m_image : GetComponent<Image>(); set => m_image = value; }
        protected bool Clickable => isActiveAndEnabled && interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new();
        // Host click: a disabled, inactive or non-interactable button does nothing.
        public void Click() { if (Clickable) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new();
        bool m_isOn;
        public bool isOn
        {
            get => m_isOn;
            set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); }
        }
        public void Click() { if (Clickable) isOn = !isOn; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// A plain field here: setting it moves no content, unlike Unity's ScrollRect, which
        /// scrolls its content to match.
        /// </summary>
        public Vector2 normalizedPosition;
    }

    // Nothing builds UI meshes here, so ModifyMesh is never called.
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    // Quads of 4 vertices; the stream view has 6 per quad (0,1,2,2,3,0).
    public class VertexHelper
    {
        readonly List<UIVertex> m_verts = new();
        public int currentVertCount => m_verts.Count;
        public void SetUIVertex(UIVertex vertex, int i) => m_verts[i] = vertex;
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int q = 0; q + 3 < m_verts.Count; q += 4)
                foreach (int k in new[] { 0, 1, 2, 2, 3, 0 }) stream.Add(m_verts[q + k]);
        }
    }
}
