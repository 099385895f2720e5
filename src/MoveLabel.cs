/*
 * A label that holds still for 1.5 seconds, then slides sideways at 500 units per second and
 * destroys itself at 3 seconds. The direction comes from m_eDir, whose enum value, -1 or 1, is
 * used as the sign.
 */
using UnityEngine;

public class MoveLabel : MonoBehaviour
{
    public enum DIR
    {
        DIR_LEFT = -1 , 
        DIR_RIGHT = 1 , 
    }

    private Vector3 m_vPos = Vector3.zero ;
    private float m_fTime = 0 ;

    [SerializeField]
    private DIR m_eDir = DIR.DIR_LEFT ;

	// Use this for initialization
	void Start ()
    {
        m_vPos = transform.localPosition ;
	}
	
	// Update is called once per frame
	void Update () 
    {
        m_fTime += Time.deltaTime ;
        if ( m_fTime > 1.5f )
        {
            m_vPos.x += ( 500 * Time.deltaTime ) * (int)m_eDir ;
            transform.localPosition = m_vPos ;
        }

        if( m_fTime > 3.0f )
        {
            DestroyImmediate( gameObject );
        }
	}
}
