/*
 * On click, opens the savant info popup and passes it the stored savant index.
 */
using System;
using UnityEngine;

public class CallSavantInfo : CallPopup
{
    private int m_iIndex;
    public int Index { set { m_iIndex = value; } }

    void OnClick()
    {
        GameObject newObj = CreatePopup("SavantInfoPopup");
        newObj.GetComponent<SavantInfoPopup>().Index = m_iIndex;
    }
}
