/*
 * Fills a UIGrid with upgrade-bar rows for one of four panels chosen by m_FuntionType. Start
 * creates 8 player rows or 1 servant row, and no rows for the cash shop. The artifact panel
 * returns early and its rows come from other code. AddButton instantiates the prefab for the
 * panel, parents it under this object and attaches the matching upgrade component. Grid layout is
 * deferred through m_bRePosition to the next Update.
 */
using UnityEngine;

public class UpGradeCreater : MonoBehaviour {
    /// <summary>
    /// Selects both the prefab and the component that AddButton uses.
    /// </summary>
    public enum FuntionType
    {
        PlayerUpGrade,
        SavantUpGrade,
        ArtifactUpGrade,
        CashShop,
    }

    // 펑션 타입
    public FuntionType m_FuntionType;

    /// <summary>
    /// Set after rows are added; Update consumes it once and asks the grid to reposition.
    /// </summary>
    private bool m_bRePosition;

	// Use this for initialization
    void OnEnable()
    {
        // Requests a layout each time the panel is enabled, so existing rows are arranged again.
        GetComponent<UIGrid>().repositionNow = true;
    }
	
	void Start () {

        int iMaxCnt = 0;

        switch(m_FuntionType)
        {
            case FuntionType.PlayerUpGrade:
                iMaxCnt = 8;
                break;
            case FuntionType.SavantUpGrade:
                iMaxCnt = 1;
                break;
                // 아티팩트는 언락시스템이 따로 존재하기 때문에
            case FuntionType.ArtifactUpGrade:
                iMaxCnt = 0;
                // Returning here also skips setting m_bRePosition.
                return;
            case FuntionType.CashShop:
                iMaxCnt = 0;
                break;
        }

        for (int i = 0; i < iMaxCnt; i++ )
        {
            AddButton(i);
        }

        // The layout happens in the next Update, after all rows from the loop are in place.
        m_bRePosition = true;
	}

    void Update()
    {
        if(false == m_bRePosition)
        {
            return;
        }

        // The flag is cleared after one request, so several AddButton calls in a single frame lead
        // to only one reposition.
        GetComponent<UIGrid>().repositionNow = true;

        m_bRePosition = false;
        
    }

    // 버튼 생성
    public void AddButton(int _iIndex)
    {
        GameObject tempPref = null;

        switch(m_FuntionType)
        {
            case FuntionType.PlayerUpGrade:
                tempPref = SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar_PlayerSkill");
                break;
            case FuntionType.SavantUpGrade:
                tempPref = SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar_Savant");
                break;
            case FuntionType.ArtifactUpGrade:
                // The artifact and cash shop rows reuse the servant bar prefab.
                tempPref = SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar_Savant");
                break;
            case FuntionType.CashShop:
                tempPref = SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar_Savant");
                break;
        }

        GameObject tempObj = Instantiate(tempPref) as GameObject;

        GameObject tempButtonObj = tempObj.transform.FindChild("UpGradeButton").gameObject;

        // Assigning the parent keeps the world transform, so the scale is reset to 1 under the
        // grid.
        tempObj.transform.parent = transform;
        tempObj.transform.localScale = new Vector3(1f, 1f, 1f);

        switch (m_FuntionType)
        {
            case FuntionType.PlayerUpGrade:
                     tempButtonObj.AddComponent("PlayerUpGrade");
                     tempButtonObj.GetComponent<PlayerUpGrade>().Index = _iIndex;
                break;
            case FuntionType.SavantUpGrade:
                     tempButtonObj.AddComponent("SavantUpGrade");
                     tempButtonObj.GetComponent<SavantUpGrade>().Index = _iIndex;

                // 스킬 액티브는 따로 생성
                GameObject tempSkillObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("SkillActive")) as GameObject;

                // The skill-active object is parented to the row, not the button, and its local
                // position and scale are reset.
                tempSkillObj.transform.parent = tempObj.transform;

                tempSkillObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                tempSkillObj.transform.localScale = new Vector3(1f, 1f, 1f);

                // Gives the SavantUpGrade component a reference to the skill-active object created
                // for this row.
                tempButtonObj.GetComponent<SavantUpGrade>().SetSkillActiveObj(tempSkillObj);
                break;
            case FuntionType.ArtifactUpGrade:
                     // Unlike ArtifactMgr, this path doesn't assign Info.
                     tempButtonObj.AddComponent("ArtifactUpGrade");
                break;
            case FuntionType.CashShop:
                     tempButtonObj.AddComponent("CashShopFuntion");
                break;
        }
        

        // Each added row triggers a layout in the next Update.
        m_bRePosition = true;
    }
}
