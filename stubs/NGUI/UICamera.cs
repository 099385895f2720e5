// Stands in for NGUI's UICamera: the touch state that the host's input sets, and the camera it sits on.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>Screen position in pixels of the last touch; set by the host's input.</summary>
    public static Vector2 lastTouchPosition;
    /// <summary>Touches down this frame; set by the host's input.</summary>
    public static int touchCount;

    static readonly List<UICamera> s_List = new List<UICamera>();

    /// <summary>The Camera on the first enabled UICamera, as in NGUI.</summary>
    public static Camera mainCamera
    {
        get
        {
            s_List.RemoveAll(c => c == null);
            foreach (UICamera c in s_List) if (c.enabled && c.gameObject.activeInHierarchy) return c.GetComponent<Camera>();
            return null;
        }
    }

    void OnEnable() { s_List.Add(this); }
    void OnDisable() { s_List.Remove(this); }
}
