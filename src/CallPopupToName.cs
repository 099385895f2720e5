/*
 * On click, opens the popup prefab named in the inspector.
 */
using UnityEngine;

public class CallPopupToName : CallPopup
{
    [SerializeField]
    private string m_strName;

    void OnClick()
    {
        CreatePopup(m_strName);
    }
}
