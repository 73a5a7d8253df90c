/*
 * Relays UI control values to every UIDissolve on this GameObject or its active children, so one
 * slider or toggle drives them all together. Each method looks the components up again on every
 * call, so effects added or removed later are picked up. GetComponentsInChildren includes this
 * GameObject itself and, by default, skips inactive children.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class DissolveEffectForTMPro_Demo : MonoBehaviour
    {
        public void Play()
        {
            foreach (var uiDissolve in GetComponentsInChildren<UIDissolve>())
            {
                uiDissolve.Play();
            }
        }

        public void SetEffectFactor(float value)
        {
            foreach (var uiDissolve in GetComponentsInChildren<UIDissolve>())
            {
                uiDissolve.effectFactor = value;
            }
        }

        public void SetWidth(float value)
        {
            foreach (var uiDissolve in GetComponentsInChildren<UIDissolve>())
            {
                uiDissolve.width = value;
            }
        }

        public void SetSoftness(float value)
        {
            foreach (var uiDissolve in GetComponentsInChildren<UIDissolve>())
            {
                uiDissolve.softness = value;
            }
        }

        public void SplitByCharacter(bool flag)
        {
            foreach (var uiDissolve in GetComponentsInChildren<UIDissolve>())
            {
                uiDissolve.effectArea = flag ? EffectArea.Character : EffectArea.RectTransform;
            }
        }
    }
}
