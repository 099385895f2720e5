/*
 * One class covers three roles chosen by m_eType. A CALL_WINDOW object shows and hides its PopUP
 * child when Escape is pressed. END_WINDOW and END_GAME buttons inside that popup either close it
 * or quit the application.
 */
using UnityEngine;

public class EndGame : MonoBehaviour {
    public enum CONTROL_TYPE
    {
        CALL_WINDOW = 0,
        END_WINDOW,
        END_GAME
    }
    public CONTROL_TYPE m_eType = CONTROL_TYPE.CALL_WINDOW;

    private bool m_bEnable = false;
    public bool Enable
    {
        set { m_bEnable = value; }
    }

    void Update()
    {
        if (m_eType != CONTROL_TYPE.CALL_WINDOW)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while GameMgr reports another popup open.
            if (SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn) return;
            m_bEnable = !m_bEnable;
            transform.FindChild("PopUP").gameObject.SetActive(m_bEnable);
        }
    }

    void OnClick()
    {
        if (m_eType == CONTROL_TYPE.CALL_WINDOW)
            return;
        if (m_eType == CONTROL_TYPE.END_GAME)
        {
            Application.Quit();
        }
        else
        {
            // Expects the button to sit two levels below the CALL_WINDOW object; resetting that
            // object's flag means the next Escape press opens the popup again.
            transform.parent.parent.GetComponent<EndGame>().m_bEnable = false;
            transform.parent.gameObject.SetActive(false);
        }
    }

}
