using UnityEngine;
using HeatMap_Calc;

/// <summary>
/// Caches the FreeTTS component on the same object in Awake so other scripts can use ftts from
/// their Start.
/// </summary>
public class Talk : MonoBehaviour
{
    public FreeTTS ftts;
    void Awake()
    {
        ftts = GetComponent<FreeTTS>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

}
