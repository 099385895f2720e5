/*
 * Runs a timed skill that dims the screen and rains FlySword objects. Each frame adds to two
 * timers. Whenever more than m_fAttDist seconds have built up, one sword spawns at a random x
 * between -160 and 160, at height 400, tilted by up to 15 degrees. After m_fEndTime seconds, the
 * overlay is switched off and the object destroys itself.
 */
using UnityEngine;

public class InfinitySpade : MonoBehaviour {

    float m_fSkillTimer = 0.0f;
    float m_fAttTime = 0.0f;

    float m_fEndTime = 5.0f;
    float m_fAttDist = 0.03333333333f;

	// Use this for initialization
	void Start () {
        SingletonMonoBehaviour<GameMgr>.Instance.SetActiveDarkOverray( true );

	}
    public float UseTime
    {
        // Negative values are ignored and the previous setting is kept.
        set { if (value >= 0.0f) m_fEndTime = value; }
    }

    public float AttDist
    {
        set { if (value >= 0.0f) m_fAttDist = value; }
    }
	// Update is called once per frame
	void Update () {
        m_fSkillTimer += Time.deltaTime;

        m_fAttTime += Time.deltaTime;
        if (m_fAttTime > m_fAttDist)
        {
            // Subtracting keeps the leftover time, but at most one sword spawns per frame: with
            // the default 1/30 s and a 0.1 s frame, 0.1 - 0.0333 = 0.0667 s is carried over.
            m_fAttTime -= m_fAttDist;
            GameObject Spade = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("FlySword")) as GameObject;
            Spade.GetComponent<FlySword>().Position = new Vector3(Random.Range(-160.0f, 160.0f), 400.0f, 0.0f);
            Spade.GetComponent<FlySword>().transform.eulerAngles = new Vector3( 0,0,Random.Range( -15.0f,15.0f) );
        }

        if (m_fSkillTimer > m_fEndTime)
        {
            SingletonMonoBehaviour<GameMgr>.Instance.SetActiveDarkOverray( false ); 
            Destroy(gameObject);
            return;
        }
	}
}
