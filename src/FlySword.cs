/*
 * A sword projectile: Start turns its z rotation into a heading, and Update moves it 1000 units
 * per second. Once it drops below y 40, it deals the combined player attack to the block, spawns a
 * smoke effect and destroys itself.
 */
using UnityEngine;

public class FlySword : MonoBehaviour {
    public Vector3 Position {
        get { return m_vPos; }
        set { m_vPos = value ; }
    }

    private Vector3 m_vPos = Vector3.zero ;
    private Vector3 m_vDir = Vector3.zero ;

	// Use this for initialization
	void Start () 
    {
        // The angle is 270 degrees plus z, so z 0 gives (0, -1), straight down.
        m_vDir = new Vector3 ( Mathf.Cos( ( 270 + transform.eulerAngles.z ) * 3.141592f / 180f )
                             , Mathf.Sin( ( 270 + transform.eulerAngles.z ) * 3.141592f / 180f )
                             , 0 ) ;
        transform.localPosition = m_vPos ;
	}
	
	// Update is called once per frame
	void Update () 
    {
        m_vPos += m_vDir * ( Time.deltaTime * 1000 ) ;
        transform.localPosition = m_vPos ;

        if ( transform.localPosition.y < 40 ) 
        {
            GameMgr.Instance.AttBlock( GameMgr.Instance.CombinePlayerAtt() ) ;
            ObjMgr.Instance.CreateEffect ( "Smoke" , transform.localPosition, new Vector3( 0.7f , 0.5f , 1 ) ) ;
            DestroyObject( gameObject ) ;
        }
	}
}
