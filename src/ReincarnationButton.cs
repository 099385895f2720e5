/*
 * On click, starts reincarnation on the parent object's ReincarnationPopup.
 */
using UnityEngine;

public class ReincarnationButton : MonoBehaviour
{
    void OnClick()
    {
        transform.parent.GetComponent<ReincarnationPopup>().Reincarnation();
    }
}
