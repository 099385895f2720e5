/*
 * Shows a countdown icon for a skill. Start places it, picks the sprite Skill_Icon_ plus Index and
 * finds the Timer label. Update then counts UseTime down and destroys the object at zero.
 */
using UnityEngine;

public class SkillTimer : MonoBehaviour {

    UILabel pLabel;
    float m_fUseTime = 0.0f;
    int m_iIndex = 0;
    Vector3 m_vPos = new Vector3( -23.0f, 115.0f, 0.0f );
    /// <summary>
    /// Pos, UseTime and Index must be set before Start, which reads Pos and Index once.
    /// </summary>
    public Vector3 Pos
    {
        set { m_vPos = value; }
    }
    public float UseTime
    {
        set { m_fUseTime = value;}
    }
    public int Index
    {
        set { m_iIndex = value; }
    }

    void Start () 
    {
        transform.localPosition = m_vPos;
        GetComponent<UISprite>().spriteName = "Skill_Icon_" + m_iIndex.ToString();
        pLabel = transform.FindChild("Timer").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        m_fUseTime -= Time.deltaTime;
        // The cast truncates, so 4.7 seconds left is shown as 0 : 4.
        pLabel.text = "0 : " + ((int)m_fUseTime).ToString();

        if( m_fUseTime <= 0.0f )
        {
            DestroyObject(gameObject);
            return;

        }
	}
}
