/*
 * Floating number text for damage or coins, reused through the ObjMgr pool. The spawner sets
 * Position, Damage, Critical and optionally Speed and FONTTYPE, and Init then places it, scales it
 * and formats the value. Each frame the text rises by Speed units per second. After three seconds
 * it hides itself with a zero scale, resets its state and returns itself to the pool.
 */
using UnityEngine;

public class DamageFont : MonoBehaviour {
    public enum FONT_TYPE
    {
        FONT_DAMAGE,
        FONT_COIN
    };

    private Vector3 m_vPos;
    private double m_dValue;
    private float m_fTime;
    private float m_fSpeed = 100.0f;

    bool m_bCritical = false;
    bool m_bInit = false;

    static Color vCoinColorTop = new Color(1.0f, 229.0f / 255.0f, 19.0f / 255.0f, 1.0f);
    static Color vCoinColorBottom = new Color(244.0f / 255.0f, 130.0f / 255.0f, 80.0f / 255.0f, 1.0f);
    static Color vDamageColorTop = new Color(1.0f, 170.0f / 255.0f, 13.0f / 255.0f, 1.0f);
    static Color vDamageColorBottom = new Color(1.0f, 20.0f / 255.0f, 15.0f / 255.0f, 1.0f);

    /// <summary>
    /// Setting the type also restarts the alpha tween, so assigning it on each reuse is what
    /// replays the fade for a pooled instance.
    /// </summary>
    public FONT_TYPE FONTTYPE
    {
        set
        {
            UILabel LabelComponent = GetComponent<UILabel>();
            if (value == FONT_TYPE.FONT_COIN)
            {
                LabelComponent.gradientTop = vCoinColorTop;
                LabelComponent.gradientBottom = vCoinColorBottom;
            }
            else
            {
                LabelComponent.gradientTop = vDamageColorTop;
                LabelComponent.gradientBottom = vDamageColorBottom;
            }

            LabelComponent.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            GetComponent<TweenAlpha>().enabled = true;
            GetComponent<TweenAlpha>().ResetToBeginning();
        }
    }

    public bool Critical
    {
        set { m_bCritical = value; }
    }

    public float Speed
    {
        set { m_fSpeed = value; }
    }

    public Vector3 Position
    {
        set { m_vPos = value; }
    }

    public double Damage
    {
        set { m_dValue = value; }
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Start calls this on first use, and Update calls it again when a reused instance has m_bInit
    /// cleared, since Start runs only once per object.
    /// </summary>
    void Init()
    {
        m_bInit = true;
        transform.localPosition = m_vPos;

        if (m_bCritical == true)
        {
            // Critical hits are drawn 1.8 times larger.
            transform.localScale = new Vector3(1.8f, 1.8f, 1.0f);   
        }
        else
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);   
        }

        GetComponent<UILabel>().text = SingletonMonoBehaviour<DataMgr>.Instance.ConvertFormatString(m_dValue);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bInit == false)
        {
            Init();
        }

        float fDetaTime = Time.deltaTime;
        m_fTime += fDetaTime;

        // At the default speed of 100, the text climbs 300 units over its three-second life.
        m_vPos.y += fDetaTime * m_fSpeed;
        transform.localPosition = m_vPos;

        if (m_fTime > 3.0f)
        {
            transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            // Clearing these makes the next reuse run Init again and show a normal hit unless
            // Critical is set again.
            m_bInit = false;
            m_bCritical = false;
            m_fTime = 0.0f;
            SingletonMonoBehaviour<ObjMgr>.Instance.ReturnObj(transform.gameObject);
        }
    }
}
