/*
 * Drives a login or logout button for Play Games sign-in. Start marks a popup as open in GameMgr
 * and saves the sprite set in the scene. FixedUpdate swaps between that sprite and Button_8
 * depending on whether the user is signed in, with LOG_IN and LOG_OUT buttons showing opposite
 * sprites. OnClick activates the platform and signs in, or signs out, and does nothing if the user
 * is already in the requested state.
 */
using UnityEngine;

public class GoolglePlayerConnect : MonoBehaviour {
    enum CONTROL_TYPE
    {
        LOG_IN = 0,
        LOG_OUT
    }
    [SerializeField]
    private CONTROL_TYPE m_eType = CONTROL_TYPE.LOG_IN;

    static System.Action<bool> jd;

    string m_strSpriteName = string.Empty;
    void Start()
    {
        SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = true;
        m_strSpriteName = GetComponent<UISprite>().spriteName;
    }
    void FixedUpdate()
    {
        if (Social.localUser.authenticated)
        {
            if (m_eType == CONTROL_TYPE.LOG_IN)
                GetComponent<UISprite>().spriteName = "Button_8";
            else
                GetComponent<UISprite>().spriteName = m_strSpriteName;
        }
        else
        {
            if (m_eType == CONTROL_TYPE.LOG_IN)
                GetComponent<UISprite>().spriteName = m_strSpriteName;
            else
                GetComponent<UISprite>().spriteName = "Button_8";
        }
    }

    void OnClick()
    {
        if (m_eType == CONTROL_TYPE.LOG_IN)
        {
            if (Social.localUser.authenticated) return;

            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log(success);
            });
        }
        else
        {
            if (Social.localUser.authenticated)
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            else
                return;
        }
    }
}
