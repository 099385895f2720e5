/*
 * Fills a UIGrid with one UpGradeBar per savant prototype. Each bar's Button child gets a
 * SavantUpGrade component holding its row index, and the grid is then asked to reposition.
 */
using UnityEngine;

public class SavantButtonCreater : MonoBehaviour {


    void Start()
    {
       int iCount = SingletonMonoBehaviour<SavantInfoTable>.Instance.TotalSavantProtoCnt();

       GameObject pPrefabObj = SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("UpGradeBar");

       for( int i = 0;i < iCount;i++ )
       {
           GameObject pObj = Instantiate(pPrefabObj) as GameObject;

           GameObject pButtonObj = pObj.transform.FindChild("Button").gameObject;
           if( pButtonObj == null )
           {
               DestroyObject(pObj);
               return;
           }

           pButtonObj.AddComponent("SavantUpGrade");
           // Parenting changes the local scale, so the scale is set back to 1 afterwards.
           pObj.transform.parent = transform;
           pObj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
           pButtonObj.GetComponent<SavantUpGrade>().Index = i;
       }
       // Set once, after all rows exist, so the grid lays them out together.
       GetComponent<UIGrid>().repositionNow = true;
    }
}
