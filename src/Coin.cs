/*
 * A gold coin that bounces with gravity from Position, then flies to a fixed target and credits
 * its gold; Gold and Position must be set before Start. A touch within 20 units, or resting 2
 * seconds after the bounces stop, switches it to flying. Flying shows a value popup once and
 * steers toward EndPos. On arrival it adds the gold, animates the gold icon and destroys the coin.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{
    private Transform m_Transform   = null ;

    private Vector3 m_vDir          = Vector3.zero ;
    private Vector3 m_vPos          = Vector3.zero ;
    private double  m_dGold         = 0 ;
    private float   m_fTime         = 0 ;

    private bool    m_bFly          = false ;
    private bool    m_bPrintValue   = false ;
    private bool    m_bBound        = true ;

    static readonly Vector3 EndPos  = new Vector3( -130 , 295 , 0 ) ;

    public double Gold {
        set { m_dGold = value ; }
    }

    public Vector3 Position {
        set { m_vPos = value ; }
    }

    void Start() 
    {
        // The x part is applied per second and the y part per frame, so a y of 7.5 to 10 is an
        // upward step taken each frame.
        m_vDir = new Vector3( Random.Range( -100f , 100f ) , Random.Range( 7.5f , 10f ) , 0 ) ;
        m_Transform = transform ;
        m_Transform.localPosition = m_vPos ;
    }
	
	void Update () 
    {
        // A touch grabs the coin whether it is still bouncing or already resting.
        if ( UICamera.touchCount > 0 )
        {
            Vector3 vTouchPos = GameMgr.Instance.TouchPos ;
            if ( Vector3.Distance ( vTouchPos , m_Transform.localPosition ) < 20 )
            {
                m_bFly = true ;
            }
        }

        if( m_bFly == true ) 
        {
            if ( false == m_bPrintValue )
            {
                m_bPrintValue = true ;
                CreateCoinValue() ;
            }
            Vector3 vDir = EndPos - m_Transform.localPosition;
            // A coin already above the target's height also counts as arrived, so an overshoot
            // ends the flight.
            if ( vDir.magnitude < 20 || m_Transform.localPosition.y > EndPos.y  )
            {
                DataMgr.Instance.AddGold( m_dGold );
                GameMgr.Instance.SetGoldIconAnimation() ;
                Destroy ( gameObject );
            }
            else
            {
                vDir.Normalize() ;
                // m_fTime stops growing while flying, so speed stays at 500 plus 50 per second
                // since the last bounce; a coin that waited out its 2 seconds flies at about 600
                // units per second.
                m_Transform.localPosition += vDir * Time.deltaTime * ( 500 + m_fTime * 50 ) ;
            }
        }
        else 
        {
            m_fTime += Time.deltaTime;
            if ( m_bBound )
            {
                // The vertical step is the launch y minus 49 t squared, and it is subtracted from
                // the position, so with a launch y of 10 the coin rises for about 0.45 s and then
                // falls.
                Vector3 vBoundDir = new Vector3 ( m_vDir.x * Time.deltaTime , -m_vDir.y + 98 * m_fTime * m_fTime / 2 , 0 ) ;
                m_Transform.localPosition -= vBoundDir ;
                if ( m_Transform.localPosition.x < -172 || m_Transform.localPosition.x > 172 )
                {
                    // Reverses horizontal velocity at the side walls, x -172 and 172.
                    m_vDir.x *= -1 ;
                }

                if( vBoundDir.y > 0 ) 
                {
                    // Only while falling: passing floor y 50 clamps the coin to it, damps velocity
                    // to 40% and restarts the gravity clock.
                    if ( m_Transform.localPosition.y < 50 )
                    {
                        vBoundDir = m_Transform.localPosition ;
                        m_Transform.localPosition = new Vector3 ( vBoundDir.x , 50 , 0 ) ;
                        m_vDir *= 0.4f ;

                        m_fTime = 0 ;
                        // A launch y of 10 damps to 4, 1.6, 0.64, 0.256, 0.102 and 0.041, so
                        // bouncing ends on the sixth floor hit.
                        if( m_vDir.y <= 0.1f ) 
                        {
                            m_bBound = false ;
                        }
                    }
                }
            }
            else
            {
                if( m_fTime > 2 ) 
                {
                    m_bFly = true ;
                }
            }
        }
	}

    void CreateCoinValue()
    {
        GameObject damageFontObj = ObjMgr.Instance.GetFontObj() ;
        DamageFont DFScript = damageFontObj.GetComponent<DamageFont>() ;
        DFScript.Position = m_Transform.localPosition ;
        DFScript.Damage = m_dGold ;
        DFScript.Speed = 20f ;
        DFScript.FONTTYPE = DamageFont.FONT_TYPE.FONT_COIN ;
    }
}
