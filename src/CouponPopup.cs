/*
 * Shows the granted diamond count in the Desc_0 label. Diamond must be set before Start runs, and
 * a zero or negative value leaves the label untouched.
 */
using UnityEngine;

public class CouponPopup : MonoBehaviour {

    int m_iDia = 0;
    public int Diamond
    {
        set { m_iDia = value; }
    }

    void Start()
    {
        if (m_iDia <= 0)
            return;

        Transform pDescTrans = transform.FindChild("Desc_0");
        if (pDescTrans == null)
            return;

        pDescTrans.gameObject.GetComponent<UILabel>().text = "다이아 " + m_iDia.ToString() + "개를 지급해드렸습니다.";
    }
}
