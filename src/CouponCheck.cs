/*
 * Sends coupon text from a UILabel to a server and credits the diamond count it returns. OnClick
 * reads the label and, if the network is reachable, posts the text in a form field named Coupon.
 * It then starts CouponCheckCoroutine, and m_bConnecting blocks further clicks until the reply
 * arrives. The coroutine parses the reply as an integer, adds it to DataMgr's Diamond and opens a
 * CouponPopup under the PopupWindow object showing the amount.
 */
using UnityEngine;
using System.Collections;

public class CouponCheck : MonoBehaviour {

    [SerializeField]
    UILabel pCouponLabel;

    bool m_bConnecting = false;

    string m_strCoupon = string.Empty;
    /// <summary>
    /// Any value set here is replaced by the label text on the next click.
    /// </summary>
    public string Coupon
    {
        set { m_strCoupon = value; }
    }

    void Start()
    {
        // With no label assigned in the inspector, a sibling named CouponLabel is looked up; if
        // there is none, the label stays null and OnClick does nothing.
        if (pCouponLabel == null)
        {
            Transform pLabelTrans = transform.parent.FindChild("CouponLabel");
            if (pLabelTrans == null)
                return;

            pCouponLabel = pLabelTrans.gameObject.GetComponent<UILabel>();
            m_strCoupon = pCouponLabel.text;
        }
    }

    void OnClick()
    {
        if (pCouponLabel == null || m_bConnecting)
            return;

        m_strCoupon = pCouponLabel.text;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            m_bConnecting = true;
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("Coupon", m_strCoupon);
            WWW wwwCoupon = new WWW("http://203.0.113.10/ProjectGMCouponCheckTest.php", wwwForm);
            StartCoroutine("CouponCheckCoroutine", wwwCoupon);
        }
    }

    IEnumerator CouponCheckCoroutine(WWW _CouponWWW)
    {
        yield return _CouponWWW;

        // Cleared before the error check, so every finished request, failed or not, allows clicks
        // again.
        m_bConnecting = false;
        if (_CouponWWW.error != null)
        {
            Debug.Log(_CouponWWW.error);
            _CouponWWW.Dispose();
            yield break;
        }

        string strResult = _CouponWWW.text;
        _CouponWWW.Dispose();

        // A reply of NoData or an empty body credits nothing and shows no popup.
        if (strResult == "NoData" || strResult == string.Empty)
            yield break;

        int iDiamond = 0;
        try
        {
            // A non-numeric reply makes ToInt32 throw before the add, so Diamond is unchanged and
            // the catch exits without a popup.
            iDiamond = System.Convert.ToInt32(strResult);
            SingletonMonoBehaviour<DataMgr>.Instance.Diamond += iDiamond;
        }
        catch (System.Exception Error)
        {
            Debug.Log("Error Log" + Error.ToString());
            yield break;
        }

        GameObject pObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("CouponPopup")) as GameObject;
        GameObject parentObj = GameObject.Find("PopupWindow").gameObject;
        pObj.transform.parent = parentObj.transform;
        pObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        pObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        pObj.GetComponent<CouponPopup>().Diamond = iDiamond;

        yield return null;
    }
}
