/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class MeshEffectForTextMeshPro_Demo : MonoBehaviour
    {
    }
}
