/*
 * Base for upgrade rows, holding the level, price, value and label lookup that subclasses fill. It
 * also tracks a press-and-hold: SetPress starts the timing, and SetFastUpGrade advances the timer
 * each frame and shows the given object after 0.7 seconds. UpdateFastUpGrade then rejects the
 * click that follows a press longer than 0.5 seconds, and it starts the scale pop for normal
 * clicks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpGradeButton : MonoBehaviour 
{
    protected string        m_strName;
    protected int           m_iIndex                = 0;
    protected int           m_iLevel                = 0;

    protected float         m_fFastUpGradeTime      = 0.0f;
    protected float         m_fScailTimer           = 0.0f;
    protected bool          m_bOnFastUpGrade        = false;
    protected bool          m_bScailMove            = false;

    protected Dictionary<string, UILabel> m_DicLabel            = new Dictionary<string, UILabel>();

    protected int           m_iMaxLevel             = 2000;
    protected double        m_dLevelUPCost          = 10.0;
    protected double        m_dCurrntValue          = 2.0;
    protected double        m_dIncreaseOptionValue  = 2.0;


    public int Index
    {
        set
        {
            m_iIndex = value;
        }
    }

    public int LEVEL
    {
        get
        {
            return m_iLevel;
        }
    }

    /// <summary>
    /// Collects the UILabels among the parent's children and this object's children, keyed by
    /// GameObject name. Dictionary.Add throws on a repeated name, so names must be unique across
    /// both sets and FindLabel may run only once.
    /// </summary>
    protected void FindLabel()
    {
        GameObject WindowGO = transform.parent.gameObject;

        int iChildCount = WindowGO.transform.childCount;

        for(int i = 0; i < iChildCount; ++i)
        {
            if (WindowGO.transform.GetChild(i).GetComponent<UILabel>() != null)
            {
                m_DicLabel.Add(WindowGO.transform.GetChild(i).name, WindowGO.transform.GetChild(i).GetComponent<UILabel>());
            }
        }

        iChildCount = transform.childCount;

        for(int i = 0; i < iChildCount; ++i)
        {
            if(transform.GetChild(i).GetComponent<UILabel>() != null)
            {
                m_DicLabel.Add(transform.GetChild(i).name, transform.GetChild(i).GetComponent<UILabel>());
            }
        }
    }

    protected bool UpdateFastUpGrade()
    {
        if(m_fFastUpGradeTime > 0.5f)
        {
            return false;
        }

        m_bScailMove = true;
        // Resetting the timer restarts the pop from 0.9 scale, even while one is already running.
        m_fScailTimer = 0;

        return true;
    } 

    protected void SetPress(bool _bDown)
    {
        m_bOnFastUpGrade = _bDown;

        if (_bDown)
        {
            // The hold timer is reset on press only; release keeps its value so that the click
            // that follows can read it.
            m_fFastUpGradeTime = 0.0f;
        }
    }

    protected void SetFastUpGrade(GameObject _Obj)
    {
        if (m_bOnFastUpGrade)
        {
            m_fFastUpGradeTime += Time.deltaTime;

            if (m_fFastUpGradeTime > 0.7f)
            {
                _Obj.SetActive(true);
            }
        }
    }

    protected void SetScailAnimation()
    {
        if (m_bScailMove)
        {
            m_fScailTimer += Time.deltaTime;

            if (m_fScailTimer < 0.1f)
            {
                transform.localScale = new Vector3(0.9f + m_fScailTimer, 0.9f + m_fScailTimer, 1f);
            }
            else
            {
                m_bScailMove = false;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    
}
