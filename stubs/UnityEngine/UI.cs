// Stand-in for Unity UI (uGUI), UnityEvents and the EventSystems namespace: plain state, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Serializable: Instantiate gives the copy its own event with the wired calls, as in Unity.
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    internal class EventSystemsStandIn { }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class CanvasGroup : Behaviour
    {
        float a = 1f;
        public float alpha { get => a; set => a = Mathf.Clamp01(value); }
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public bool resizeTextForBestFit;
        public float lineSpacing = 1f;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
        public bool interactable = true;
        bool? shown;

        // Interactable, and no CanvasGroup above it turns interaction off.
        public bool IsInteractable()
        {
            for (Transform t = transform; interactable && t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
            return interactable;
        }

        // The Animation transition: the object's Animator plays the "Normal" or the "Disabled" state as the button's
        // state changes.
        void Update()
        {
            if (transition != Transition.Animation || !(GetComponent<Animator>() is Animator a)) return;
            bool on = IsInteractable();
            if (shown == on) return;
            shown = on;
            a.Play(on ? "Normal" : "Disabled");
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
        Image img;
        // Unset, the button's graphic is the Image on its own object.
        public Image image { get => img != null ? img : GetComponent<Image>(); set => img = value; }
    }
}
