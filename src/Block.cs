/*
 * Holds a stacked block's hit points and slides it into place by depth: Reset captures the current
 * HP as the maximum, places the block, starts its tween, and hides it when HP is already zero or
 * below.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    private int iDepth;
    private int iOption;
    private double dMaxHP;
    private double dHP = 25;
    private bool bMove = true;

    public bool Move
    {
        get { return bMove; }
        set
        {
            bMove = value;
            if (bMove)
                SetTWeenPos();
        }
    }

    public double HP
    {
        get { return dHP; }
        set { dHP = value; }
    }

    public double MaxHP
    {
        get { return dMaxHP; }
    }

    void Start()
    {
        Reset();
    }

    // 블럭 리셋
    public void Reset()
    {
        // MaxHP is copied from HP here, so HP must be set before Reset for the bar ratio to start
        // at 1.
        InitMaxHP();
        InitPos();
        SetTWeenPos();
        GetComponent<UISprite>().spriteName = "Block_" + iOption;

        if (dHP <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
    }

    public void InitPos()
    {
        // The start sits 64 units below the tween target: depth 2 starts at y = -198 and rises to
        // -134.
        transform.localPosition = new Vector3(0.0f, iDepth * -64 - 70, 0.0f);
    }

    public void InitMaxHP()
    {
        dMaxHP = dHP;
    }

    private void SetTWeenPos()
    {
        TweenPosition tTweenPos = GetComponent<TweenPosition>();
        tTweenPos.from = transform.localPosition;
        tTweenPos.to = new Vector3(0.0f, iDepth * - 64 - 6, 0.0f);
        tTweenPos.enabled = true;
        tTweenPos.ResetToBeginning();
    }

    public void SetDepth(int _iDepth)
    {
        iDepth = _iDepth;
    }
    
    public void SetOption(int _iOption)
    {
        iOption = _iOption;
    }

    // 현재 이 블럭이 떨어질 때 변경해야하는 데이터
    public void ScreenBlockData()
    {
        SingletonMonoBehaviour<DataMgr>.Instance.SetUIValue("HP", System.Math.Ceiling(dHP));
        // The label shows HP rounded up, so 0.2 remaining reads as 1.
        SingletonMonoBehaviour<DataMgr>.Instance.SetUISpriteValue("HP_Bar", (float)(dHP / dMaxHP));
    }
}
