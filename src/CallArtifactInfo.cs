/*
 * On click, opens the artifact popup and passes this button's artifact name into it before the
 * popup's Start runs.
 */
using UnityEngine;

public class CallArtifactInfo : CallPopup {
    string m_strName;

    public string ArtifactName
    {
        set { m_strName = value; }
    }
    void OnClick()
    {
        GameObject newObj = CreatePopup("ArtifactPopup");

        newObj.GetComponent<ArtifactInfoPopup>().ArtifactName = m_strName;
    }
}
