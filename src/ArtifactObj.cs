/*
 * Animates a flying artifact pickup that curves toward a fixed point and, on arrival, adds its
 * ArtifactCnt to DataMgr's points and destroys itself; Position must be set before Start, because
 * Start applies it.
 */
using UnityEngine;

public class ArtifactObj : MonoBehaviour 
{
    private Vector3 m_vDir;
    private static readonly Vector3 EndPos = new Vector3(-150f, 225f, 0f);
    private Vector3 m_vPos;
    private float m_fTime;
    private int m_iArtifactCnt;

    public int ArtifactCnt
    {
        get { return m_iArtifactCnt; }
        set { m_iArtifactCnt = value; }
    }
    public Vector3 Position
    {
        set { m_vPos = value; }
    }
    void Start()
    {
        // 방향 인위적으로 정해주기
        m_vDir = new Vector3(Random.Range(-150f, 250f), Random.Range(-150f, -250f), 0);
        transform.localPosition = m_vPos;
    }

    void Update()
    {
        // 목표해서 움직이는 시간
        float fMove = Time.deltaTime;
        m_fTime += fMove;

        Vector3 vDir = EndPos - transform.localPosition;
        if (vDir.magnitude < 10 || transform.localPosition.y > EndPos.y)
        {
            // Destory
            SingletonMonoBehaviour<DataMgr>.Instance.Artifact += m_iArtifactCnt;
            Destroy(gameObject);
            return;
        }
        vDir.Normalize();

        // The sideways push shrinks linearly and reverses after one second, while forward speed
        // grows: at t = 0.5 the push factor is 1 and the speed is 325 units per second.
        Vector3 vSidePush = m_vDir * (2f - 2f * m_fTime) * fMove;
        transform.localPosition += vDir * fMove * (300f + m_fTime * 50f) + vSidePush;
    }
}
