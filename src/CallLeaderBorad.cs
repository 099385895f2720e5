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
            GameObject obj = CreatePopup("InternetConnectPopup");
            if (obj.transform.FindChild("Desc_0") != null)
            {
                obj.transform.FindChild("Desc_0").GetComponent<UILabel>().text = "구글플레이에 로그인 해야합니다.";
            }
            else
            {
                obj.transform.parent = null;
                UnityEngine.Object.DestroyObject(obj.gameObject);
            }
        }
    }
}
