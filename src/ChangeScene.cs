/*
 * Loads the scene named in m_strNextScene when the object is clicked.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

    public string m_strNextScene;

    void OnClick()
    {
        Application.LoadLevel(m_strNextScene);
    }
}
