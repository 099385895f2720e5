using UnityEngine;

public class ScailAnimation : MonoBehaviour
{
    private float m_fTime = 0f;
    private bool m_bScail = false;

    /// <summary>
    /// Turning the flag on restarts the pulse from time 0; turning it off freezes the current
    /// scale.
    /// </summary>
    public bool ScailMove { get { return m_bScail; } set { m_bScail = value; if (m_bScail) m_fTime = 0f; } }

    private void Update()
    {
        if (!m_bScail)
            return;

        m_fTime += Time.deltaTime;

        if (m_fTime > 0.1f)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            m_bScail = false;
            return;
        }

        // Scale starts at 1.2 × 1.1 and shrinks toward 1.0 × 1.0 over 0.1 s. After that, the scale
        // snaps to 1 and the pulse stops.
        transform.localScale = new Vector3(1.2f - m_fTime * 2f, 1.1f - m_fTime * 1f, 1f);
    }
}
