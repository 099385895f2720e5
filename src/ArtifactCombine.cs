/*
 * Runs an artifact-combine button: on first setup it fills the UIGrid two levels up with one entry
 * per artifact in DataMgr's container and shows the points and the next cost. A click spends that
 * cost for a new grid entry, refreshes the cost and saves through FileIOMgr. Setup runs once,
 * either from OnEnable or from Start after FileIOMgr reports INIT.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactCombine : MonoBehaviour
{
    private UIGrid pParentGrid;
    private UILabel pArtifactLabel;
    /// <summary>
    /// Set at the end of Init, so OnEnable and Start, which may both call Init, build the grid only
    /// once.
    /// </summary>
    private bool m_bInit = false;

    void Start()
    {
        if (!SingletonMonoBehaviour<FileIOMgr>.Instance.INIT)
        {
            return;
        }
        if (!m_bInit)
        {
            Init();
        }
	}

    void OnEnable()
    {
        if (!m_bInit)
        {
            Init();
        }
    }
	
    private void Init()
    {
        // The grid is the grandparent, so this object must sit two levels below a UIGrid.
        pParentGrid = transform.parent.parent.GetComponent<UIGrid>();
        if (transform.FindChild("UseArtifact") != null)
        {
            pArtifactLabel = transform.FindChild("UseArtifact").GetComponent<UILabel>();
        }
        // 아티팩트 데이터 생성 아이템
        int iActiveArtifact = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactCount();
        CreateArtifactUpGrade(iActiveArtifact);
        RenewalLabel();

        m_bInit = true;
    }

    void FixedUpdate()
    {
        // Rewrites the points label every physics step so it follows changes made elsewhere, such
        // as ArtifactObj adding points on arrival.
        if (pArtifactLabel != null)
        {
            pArtifactLabel.text = SingletonMonoBehaviour<DataMgr>.Instance.Artifact.ToString();
        }
    }

    private void RenewalLabel()
    {
        if (pArtifactLabel != null)
        {
            pArtifactLabel.text = SingletonMonoBehaviour<DataMgr>.Instance.Artifact.ToString();
        }
        int iActiveArtifact = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactCount();
        // Cost grows with the artifact count n as 2n + 2·1.8^(n-1), truncated to int: n = 1 gives
        // 2 + 2 = 4, and n = 3 gives 6 + 6.48 = 12. OnClick uses the same formula, so the shown
        // cost matches what is charged.
        int iCost = (int)((2* iActiveArtifact) + (2f * Mathf.Pow(1.8f, (iActiveArtifact - 1))));

        if (transform.FindChild("Cost") != null)
        {
            transform.FindChild("Cost").GetComponent<UILabel>().text = iCost.ToString();
        }
    }

    private void CreateArtifactUpGrade(int _iActiveArtifact)
    {
        Dictionary<string, Artifact> ArtifactDic = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactContainer();

        Dictionary<string, Artifact>.Enumerator iter = ArtifactDic.GetEnumerator();

        int iCnt = 0;

        while (iter.MoveNext())
        {
            iCnt++;
            GameObject pArtifactObj = SingletonMonoBehaviour<ArtifactMgr>.Instance.CreateUseArtifact(iter.Current.Value);
            // A null result ends the method at once, so later entries are not added and
            // repositionNow is not set.
            if (pArtifactObj == null)
            {
                return;
            }
            pArtifactObj.transform.parent = pParentGrid.transform;
            pArtifactObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        // Asks the grid to lay out its new children on its next update.
        pParentGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    void OnClick()
    {
        int iArtifactPoint = SingletonMonoBehaviour<DataMgr>.Instance.Artifact;
        int iArtifactCount = SingletonMonoBehaviour<DataMgr>.Instance.GetArtifactCount();
        int iCost = (int)((2* iArtifactCount) + (2f * Mathf.Pow(1.8f, (iArtifactCount - 1))));

        if (iArtifactPoint < iCost)
        {
            return;
        }
        // The currency is taken before CombineArtifact and given back when that returns null
        // (every artifact is owned).
        SingletonMonoBehaviour<DataMgr>.Instance.Artifact = iArtifactPoint - iCost;

        GameObject pArtifactObj = SingletonMonoBehaviour<ArtifactMgr>.Instance.CombineArtifact();
        if (pArtifactObj == null)
        {
            SingletonMonoBehaviour<DataMgr>.Instance.Artifact = iArtifactPoint;
            return;
        }
        pArtifactObj.transform.parent = pParentGrid.transform;
        pArtifactObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (pParentGrid != null)
        {
            pParentGrid.GetComponent<UIGrid>().repositionNow = true;
        }
        RenewalLabel();
        // Saving happens only after a successful combine; a refused or returned click writes
        // nothing.
        SingletonMonoBehaviour<FileIOMgr>.Instance.SaveData();
    }
}
