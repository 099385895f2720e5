/*
 * Fills a popup with the details of the artifact named through ArtifactName. If DataMgr reports
 * that artifact as not in use, the popup destroys itself instead. Every child label and sprite is
 * found by name under this object.
 */
using UnityEngine;

public class ArtifactInfoPopup : PopupBase {
    string m_strName;

    public string ArtifactName
    {
        set { m_strName = value; }
    }

	// Use this for initialization
	void Start () 
    {
        // This check runs in Start, so ArtifactName has to be assigned right after the popup is
        // created, as CallArtifactInfo does, before the first frame.
        if (SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(m_strName) == false)
        {
            DestroyObject(gameObject);
            return;
        }

        Artifact pArtifact = SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(m_strName);

        transform.FindChild("Artifact_Img").GetComponent<UISprite>().spriteName = "Artifact_Potrati_" + pArtifact.m_tInfo.m_iArtifactNumber.ToString();
        transform.FindChild("Artifact_Name").GetComponent<UILabel>().text = pArtifact.m_tInfo.m_strName;
        transform.FindChild("Artifact_Desc").GetComponent<UILabel>().text = "Tier " + pArtifact.m_tInfo.m_iTier.ToString();
        transform.FindChild("ArtifactLevel").GetComponent<UILabel>().text = "Artifact Levels : " + pArtifact.m_iArtifactLevel.ToString();
        transform.FindChild("OptionValue").GetComponent<UILabel>().text = pArtifact.m_iCurrntValue.ToString() + "% 만큼 " + pArtifact.m_tInfo.m_strDescription;
        transform.FindChild("TapDamagevalue").GetComponent<UILabel>().text = pArtifact.m_iCurrentTapDamage.ToString() + "% 만큼 탭 데미지 증가";

        // Splits the story across two labels at 15 characters: a 20-character story puts 15
        // characters in Desc_0 and the remaining 5 in Desc_1, while a story shorter than 15 goes
        // entirely into Desc_0 and Desc_1 is emptied.
        int iCut = 15;
        if ( pArtifact.m_tInfo.m_strStory.Length < iCut )
        {
            transform.FindChild("Desc_0").GetComponent<UILabel>().text = pArtifact.m_tInfo.m_strStory;
            transform.FindChild("Desc_1").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            transform.FindChild("Desc_0").GetComponent<UILabel>().text = pArtifact.m_tInfo.m_strStory.Substring( 0, iCut );
            transform.FindChild("Desc_1").GetComponent<UILabel>().text = pArtifact.m_tInfo.m_strStory.Substring(iCut, pArtifact.m_tInfo.m_strStory.Length - iCut);
        }
	}
}
