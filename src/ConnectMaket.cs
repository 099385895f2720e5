/*
 * On click, opens the app's store page and then quits the application.
 */
using UnityEngine;

public class ConnectMaket : MonoBehaviour {

    void OnClick()
    {
        Application.OpenURL("market://details?id=com.selratia.ProjectGM");
        Application.Quit();
    }
}
