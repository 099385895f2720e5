/*
 * Closes the popup that owns this button: plays the attached sound if there is one, clears
 * GameMgr's PopUpOn flag and destroys the parent object.
 */
using UnityEngine;

public class ParentDestroy : MonoBehaviour {

    void OnClick()
    {
        if (audio != null)
            audio.Play();

        SingletonMonoBehaviour<GameMgr>.Instance.PopUpOn = false;
        DestroyObject(transform.parent.gameObject);
    }
}
