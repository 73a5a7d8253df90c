// Stand-in for the Unity engine: the event system's pointer. Not Unity's code. An event reaches an object
// only where Unity's graphic raycaster would let it: the object active with an enabled raycast-target
// Graphic, its canvases enabled, an enabled GraphicRaycaster on its canvas, and nothing in the way: no
// full-screen raycast target drawn above it (a later sibling on its canvas, or on a canvas of a higher
// sortingOrder).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Pointer
    {
        /// <summary>Why the pointer can't reach the object, or null when it can.</summary>
        public static string Blocked(GameObject go)
        {
            if (!go.activeInHierarchy) return "inactive";
            var g = go.GetComponent<Graphic>();
            if (g == null || !g.enabled || !g.raycastTarget) return "not a raycast target";
            var canvases = go.GetComponentsInParents<Canvas>();
            if (canvases.Count == 0 || canvases.Any(c => !c.enabled)) return "no enabled canvas";
            var rc = canvases[0].GetComponent<GraphicRaycaster>();
            if (rc == null || !rc.enabled) return "canvas has no enabled raycaster";
            var mine = DrawOrder().ToList();
            int at = mine.IndexOf(g);
            int order = canvases[0].sortingOrder;
            foreach (var other in mine)
            {
                var rt = (RectTransform)other.transform;
                if (other == g || !rt.Stretched || !other.raycastTarget || !other.enabled) continue;
                if (go.transform.IsChildOf(other.transform)) continue;
                var oc = other.gameObject.GetComponentsInParents<Canvas>();
                if (oc.Count == 0 || oc.Any(c => !c.enabled)) continue;
                var orc = oc[0].GetComponent<GraphicRaycaster>();
                if (orc == null || !orc.enabled) continue;
                int o = oc[0].sortingOrder;
                if (o > order || (o == order && oc[0] == canvases[0] && mine.IndexOf(other) > at))
                    return "covered by " + other.transform.Path;
            }
            return null;
        }

        static IEnumerable<Graphic> DrawOrder()
        {
            return Engine.SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Graphic>());
        }

        static List<T> GetComponentsInParents<T>(this GameObject go) where T : Component
        {
            var l = new List<T>();
            for (var t = go.transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) l.Add(c); }
            return l;
        }
        static bool IsChildOf(this Transform t, Transform p) { for (; t != null; t = t.parent) if (t == p) return true; return false; }

        static GameObject hovered;
        /// <summary>Whether the object the pointer is over has been entered: false while something covers it.</summary>
        static bool inside;
        /// <summary>Gaze or mouse enters: the object and its parents get OnPointerEnter. There is one pointer, so
        /// the object it was on gets OnPointerExit first, as in Unity.</summary>
        public static void Enter(GameObject go)
        {
            Over(go);
            inside = true;
            Notify(go, true);
        }
        /// <summary>The pointer moves onto the object without entering it (it is covered): the object it was on gets
        /// OnPointerExit; this one gets OnPointerEnter once it can be reached.</summary>
        public static void Over(GameObject go)
        {
            if (hovered != null && hovered != go) Exit(hovered);
            hovered = go;
            inside = false;
        }
        public static void Exit(GameObject go)
        {
            if (go == hovered) { hovered = null; if (!inside) return; }
            Notify(go, false);
        }
        /// <summary>Each frame, as Unity's event system raycasts the pointer: the object it is over gets OnPointerExit
        /// when something comes over it, and OnPointerEnter when it can be reached again.</summary>
        public static void Track()
        {
            if (hovered == null || (Blocked(hovered) == null) == inside) return;
            inside = !inside;
            Notify(hovered, inside);
        }
        /// <summary>The object and its parents get OnPointerEnter, or OnPointerExit.</summary>
        static void Notify(GameObject go, bool enter)
        {
            if (enter) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(new PointerEventData()), true);
            else Send<IPointerExitHandler>(go, h => h.OnPointerExit(new PointerEventData()), true);
        }
        /// <summary>A click goes to the nearest object, up from the one hit, that handles clicks.</summary>
        public static void Click(GameObject go)
        {
            Input.PressMouse(0);
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData()), false);
        }

        static void Send<T>(GameObject go, System.Action<T> call, bool all)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var hs = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                foreach (var h in hs) Engine.Guard(() => call(h));
                if (hs.Count > 0 && !all) return;
            }
        }
    }
}
