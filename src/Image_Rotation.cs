/*
 * Spins this object's image clockwise at one turn per second, each frame while the static
 * START_ROTATION_FLAG is set.
 */
using UnityEngine;

/// <summary>
/// 検索中に回るくるくる画像。START_ROTATION_FLAG の間だけ回す(フラグは別スレッドからも変わる)。
/// </summary>
public class Image_Rotation : MonoBehaviour
{
    public static bool START_ROTATION_FLAG;

    void Update()
    {
        if (START_ROTATION_FLAG)
        {
            // 1秒で1回転(時計回り)
            transform.localEulerAngles += new Vector3(0, 0, -360f * Time.deltaTime);
        }
    }
}
