/*
 * On click, opens the player skill popup and passes it the stored skill index.
 */
using System;
using UnityEngine;

public class CallPlayerSkillInfo : CallPopup
{
    private int m_iIndex;
    public int Index { set { m_iIndex = value; } }

    void OnClick()
    {
        GameObject newObj = CreatePopup("PlayerSkillPopup");
        newObj.GetComponent<PlayerSkillPopup>().Index = m_iIndex;
    }
}
