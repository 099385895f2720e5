/*
 * Defines only an empty Awake, so the component does nothing when the scene loads.
 */
using UnityEngine;

public class SceneStarter : MonoBehaviour {

    void Awake()
    {
    }
}
