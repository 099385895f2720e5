/*
 * Shows one of nine loading tips in the Desc_0 label, rotating across launches. The index is read
 * from the Tips preference and picks the text, then it is advanced and saved so the next Start
 * shows the following tip.
 */
using UnityEngine;

public class Tips : MonoBehaviour {

    
    /// <summary>
    /// Must match the number of switch cases, since the index wraps to 0 when it reaches this
    /// count.
    /// </summary>
    static readonly int iTipCnt = 9;

    int m_iIndex = 0;

    string m_strDesc_0 = string.Empty;
	// Use this for initialization
	void Start () {
        m_iIndex = PlayerPrefs.GetInt("Tips");

        // An index outside 0 to 8 leaves the text empty.
        switch (m_iIndex)
        {
            case 0:
                m_strDesc_0 = "화면을 터치하면 땅을 팝니다.";
                break;
            case 1:
                m_strDesc_0 = "서번트의 초상화를 클릭해 보세요.";
                break;
            case 2:
                m_strDesc_0 = "환생하면 유물을 얻을 수 있습니다.";
                break;
            case 3:
                m_strDesc_0 = "게임을 삭제하면 데이터가 삭제 됩니다.";
                break;
            case 4:
                m_strDesc_0 = "주인공의 레벨이 오르면 환생할 수 있습니다.";
                break;
            case 5:
                m_strDesc_0 = "재밌어질때까지 업데이트 하겠습니다.";
                break;
            case 6:
                m_strDesc_0 = "환생해도 유물은 사라지지 않습니다.";
                break;
            case 7:
                m_strDesc_0 = "삽질은 원래 끝이 없습니다.";
                break;
            case 8:
                m_strDesc_0 = "데이터 조작으로 인한 손실은 책임지지 않습니다.";
                break;

        }
        if (transform.FindChild("Desc_0") != null)
        {
            transform.FindChild("Desc_0").GetComponent<UILabel>().text = m_strDesc_0;
        }
        ++m_iIndex; 
        // After tip 8, the next index is 8 + 1 = 9, which reaches iTipCnt and wraps to 0.
        if (m_iIndex >= iTipCnt)
        {
            m_iIndex = 0;
        }
        PlayerPrefs.SetInt("Tips",m_iIndex);
        
	}

}
