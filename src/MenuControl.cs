/*
 * Toggle button for one menu tab. A click asks GameMgr to open the menu at m_iIndex, or passes -1
 * when the child controller is already active, and on opening destroys any label attached through
 * LABEL_OBJ. ActiveContol raises the button 10 units and shows the child while active, and
 * restores the saved position when inactive.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour {

    [SerializeField]
    GameObject m_ChildObj = null;
    [SerializeField]
    int m_iIndex = 0;
    GameObject m_LabelObj = null;
    Vector3 m_vLocalPos = new Vector3();

    void Awake()
    {
        // Saved once, so repeated activations do not add up the 10-unit offset.
        m_vLocalPos = transform.localPosition;

        if (m_ChildObj == null)
        {
            // Falls back to a child named "Controller" when none is assigned in the inspector, and
            // starts it hidden.
            m_ChildObj = transform.FindChild("Controller").gameObject;
            m_ChildObj.SetActive(false);
        }
    }

	void OnClick()
	{
        if (audio != null && SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND == true)
        {
            audio.Play();    
        }

        // The child's active state is the only record of whether this menu is open.
        if (m_ChildObj.activeSelf == false)
        {
            SingletonMonoBehaviour<GameMgr>.Instance.SetMenu(m_iIndex);

            if (m_LabelObj != null)
            {
                DestroyObject(m_LabelObj);
                m_LabelObj = null;
            }
        }
        else
        {
            SingletonMonoBehaviour<GameMgr>.Instance.SetMenu(-1);
        }
	}

    public void ActiveContol(bool _bActive)
    {
       
            if (_bActive == false)
            {
                transform.localPosition = m_vLocalPos;
            }
            else
            {
                transform.localPosition = new Vector3(m_vLocalPos.x, m_vLocalPos.y + 10.0f, 1.0f);
            }
           
            m_ChildObj.SetActive(_bActive);
        
    }

    public GameObject LABEL_OBJ
    {
        set { m_LabelObj = value;  }
    }
}
