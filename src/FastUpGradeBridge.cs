/*
 * Holds a pair of bulk-upgrade buttons that hide themselves after three seconds. Each button click
 * resets the timer through CheckTime, and re-enabling starts the timer at zero. SetSpriteType
 * assigns the 10-level and 100-level button types for either the player or the savant upgrade. The
 * object hides itself in Start.
 */
using UnityEngine;

public class FastUpGradeBridge : MonoBehaviour {
    float m_fTime = 0.0f;

    public enum BRIDGE_TYPE
    {
        TYPE_NONE = 0,
        PLAYERSKILL_BRIDGE,
        SAVANT_BRIDGE
    }

    void OnEnable()
    {
        m_fTime = 0.0f;
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }
    // Use this for initialization
	void Start () 
    {
        gameObject.SetActive(false);
	}

    public float CheckTime
    {
        set { m_fTime = value; }
    }

	// Update is called once per frame
	void Update () 
    {
        m_fTime += Time.deltaTime;

        if (m_fTime > 3.0f)
        {
            gameObject.SetActive(false);
        }
	}

    public void SetSpriteType(BRIDGE_TYPE _eType)
    {
        if (_eType == BRIDGE_TYPE.PLAYERSKILL_BRIDGE)
        {
            transform.FindChild("AddButton_0").GetComponent<FastUpGradeButton>().TYPE = FastUpGradeButton.BUTTON_TYPE.PLAYERSKILL_BUTTON_10;
            transform.FindChild("AddButton_1").GetComponent<FastUpGradeButton>().TYPE = FastUpGradeButton.BUTTON_TYPE.PLAYERSKILL_BUTTON_100;
        }
        else
        {
            transform.FindChild("AddButton_0").GetComponent<FastUpGradeButton>().TYPE = FastUpGradeButton.BUTTON_TYPE.SAVANT_BUTTON_10;
            transform.FindChild("AddButton_1").GetComponent<FastUpGradeButton>().TYPE = FastUpGradeButton.BUTTON_TYPE.SAVANT_BUTTON_100;
        }
    }
}
