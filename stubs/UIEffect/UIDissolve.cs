// Plain stand-in for the UIEffect package's UIDissolve (Coffee.UIExtensions): a renderer effect, so
// nothing is drawn; it keeps the values it is given.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public enum EffectArea { RectTransform, Fit, Character }

    public class UIDissolve : MonoBehaviour
    {
        public float effectFactor, width, softness;
        public EffectArea effectArea;
        public bool playing;
        public void Play() { playing = true; effectFactor = 0f; Debug.Log("UIDissolve " + transform.Path + ": Play"); }
    }
}
