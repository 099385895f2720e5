/*
 * On click, shows the platform leaderboard if the local user is signed in; otherwise opens a popup
 * through CreatePopup and puts a sign-in message in its Desc_0 label.
 */
using UnityEngine;

public class CallLeaderBorad : CallPopup {

    void OnClick()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            GameObject popupObj = CreatePopup("InternetConnectPopup");
            if (popupObj.transform.FindChild("Desc_0") != null)
            {
                popupObj.transform.FindChild("Desc_0").GetComponent<UILabel>().text = "구글플레이에 로그인 해야합니다.";
            }
            else
            {
                // If the popup has no Desc_0 child, it is detached and destroyed.
                popupObj.transform.parent = null;
                UnityEngine.Object.DestroyObject(popupObj.gameObject);
            }
        }
    }
}
