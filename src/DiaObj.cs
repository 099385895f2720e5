/*
 * A diamond pickup with the same bounce-then-fly motion as the gold coin. It bounces from Position
 * and flies to a fixed target when touched within 20 units, or 2 seconds after it stops bouncing.
 * On arrival it adds one diamond to DataMgr and destroys itself.
 */
using UnityEngine;

public class DiaObj : MonoBehaviour 
{
    static readonly Vector3 EndPos = new Vector3( 46 , 295 , 0 );

    private Transform m_Transform = null ;

    private Vector3 m_vDir  = Vector3.zero ;
    private Vector3 m_vPos  = new Vector3( 0 , 0 , 0 ) ;
    private float m_fTime   = 0 ;

    private bool m_bFly     = false ;
    private bool m_bBound   = true ;
    public Vector3 Position {
        set { m_vPos = value ; }
    }

    void Start()
    {
        // The x part is applied per second; y is an upward step per frame between 6 and 10.
        m_vDir = new Vector3 ( Random.Range ( -100f , 100f ) , Random.Range ( 6f , 10f ) , 0 ) ;
        m_Transform = transform;
        m_Transform.localPosition = m_vPos;
    }

    void Update()
    {
        if ( UICamera.touchCount > 0 )
        {
            Vector3 vTouchPos = GameMgr.Instance.TouchPos ;
            if ( Vector3.Distance ( vTouchPos , m_Transform.localPosition ) < 20 )
            {
                m_bFly = true;
            }
        }

        if ( m_bFly == true ) 
        {
            Vector3 vDir = EndPos - m_Transform.localPosition;
            if ( vDir.magnitude < 20 || m_Transform.localPosition.y > EndPos.y  )
            {
                // Each diamond object always adds exactly one, wherever it was spawned from.
                DataMgr.Instance.Diamond += 1 ;
                Destroy ( gameObject ) ;
            }
            else
            {
                vDir.Normalize() ;
                // m_fTime is frozen while flying, so speed is 500 plus 50 per second since the
                // last bounce.
                m_Transform.localPosition += vDir * Time.deltaTime * ( 500 + m_fTime * 50 ) ;
            }
            
        }
        else 
        {
            m_fTime += Time.deltaTime ;
            if ( m_bBound )
            {
                // Rises while 49 t squared is below the launch y, then falls; the result is
                // subtracted from the position.
                Vector3 vBoundDir = new Vector3 ( m_vDir.x * Time.deltaTime , -m_vDir.y + 98 * m_fTime * m_fTime / 2 , 0 ) ;
                m_Transform.localPosition -= vBoundDir ;

                // Side walls at x -172 and 172 reverse horizontal velocity.
                if ( m_Transform.localPosition.x < -172 || m_Transform.localPosition.x > 172 )
                {
                    m_vDir.x *= -1 ;
                }

                if( vBoundDir.y > 0 ) 
                {
                    // Floor at y 50 while falling: velocity is damped to 40% and the clock reset
                    // on each hit, so a launch y of 6 goes 2.4, 0.96, 0.384, 0.154, 0.061 and
                    // stops on the fifth hit.
                    if ( m_Transform.localPosition.y < 50 )
                    {
                        vBoundDir = m_Transform.localPosition ;
                        m_Transform.localPosition = new Vector3 ( vBoundDir.x , 50 , 0 ) ;
                        m_vDir *= 0.4f ;

                        m_fTime = 0 ;
                        if( m_vDir.y <= 0.1f ) 
                        {
                            m_bBound = false ;
                        }
                    }
                }
            }
            else
            {
                // The resting diamond flies off by itself 2 seconds after its last bounce.
                if( m_fTime > 2 ) 
                {
                    m_bFly = true ;
                }
            }
        }
    }
}
