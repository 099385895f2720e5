/*
 * A treasure chest that drops in, bounces to rest and opens into loot. Start picks a sideways
 * launch and mirrors the chest when it moves right. Update bounces it on the floor at y 56 and
 * opens it 2 seconds after it settles, or as soon as it is clicked. Opening spawns four smoke
 * puffs, then either a diamond or 7 to 10 curve coins worth the current stage gold each, and
 * destroys the chest in the same frame.
 */
using UnityEngine;

public class GoldChest : MonoBehaviour
{
    /// <summary>
    /// Must be set before Start; when true, the launch x stays between -50 and -5, so the chest
    /// never moves right and is never mirrored.
    /// </summary>
    public bool NON_ROTATION {
        set { m_bNonRotation = value; }
    }

    public double Gold {
        set { m_dGold = value; }
    }
    
    private Vector3 m_vDir  = Vector3.zero ;
    private double m_dGold  = 0 ;
    private float m_fTime   = 0 ;
    private bool m_bOpen    = false ;
    private bool m_bBound   = true ;

    private bool m_bNonRotation = false ;

	// Use this for initialization
	void Start () 
    {
        if ( m_bNonRotation )
        {
            m_vDir = new Vector3(Random.Range(-50f, -5f), 7f, 0);
        }
        else
        {
            m_vDir = new Vector3(Random.Range(-50f, 50f), 7f, 0);
        }
        transform.localPosition = new Vector3(0f, 15f, 0f) ;

        // A 180 degree turn around y mirrors the chest when it travels right.
        if( m_vDir.x > 0 ) 
        {
            transform.eulerAngles = new Vector3( 0 , 180 , 0 ) ;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        m_fTime += Time.deltaTime;
        if (m_bBound)
        {
            // The x part is applied per second, and y is 7 minus 49 t squared per frame,
            // subtracted from the position. Unlike the coins, the chest has no side walls.
            Vector3 vBoundDir = new Vector3(m_vDir.x * Time.deltaTime, -m_vDir.y + 98 * m_fTime * m_fTime / 2, 0);
            transform.localPosition -= vBoundDir ;
            if (vBoundDir.y > 0)
            {
                // Floor at y 56 while falling; damping to 20% takes launch y 7 to 1.4, 0.28 and
                // 0.056, so the chest settles on its third floor hit.
                if (transform.localPosition.y < 56)
                {
                    vBoundDir = transform.localPosition;
                    transform.localPosition = new Vector3(vBoundDir.x, 56, 0);
                    m_vDir *= 0.2f;

                    m_fTime = 0;
                    if (m_vDir.y <= 0.1f)
                    {
                        m_bBound = false;
                    }
                }
            }
        }
        else
        {
            if (m_fTime > 2)
            {
                m_bOpen = true;
            }
        }

        // Also reached through OnClick, even mid-bounce.
        if ( m_bOpen == true ) 
        {
            // The integer range is 0 to 9, and only 7 gives a diamond: one chance in ten.
            int iCoinIndex = Random.Range( 0 , 10 ) ;

            Vector3 vPos = transform.localPosition ;
            for ( int i = 0 ; i < 4 ; ++i )
            {
                // Integer ranges exclude the maximum, so the x offset is -5 to 4 and the y offset
                // 5 to 9.
                int iOffsetX = Random.Range( -5 , 5 ) ;
                int iOffsetY = Random.Range( 5 , 10 ) ;
                ObjMgr.Instance.CreateEffect( "AttSmoke", new Vector3( vPos.x + iOffsetX , vPos.y + iOffsetY , 0 ) , new Vector3( 2.5f , 2.5f , 1 ) ) ;
            }

            if( iCoinIndex == 7 )
            {
                GameObject diaObj = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "DiaObj" ) ) as GameObject;
                diaObj.GetComponent<DiaObj>().Position = transform.localPosition;
            }
            else
            {
                double dGold = GameMgr.Instance.GetCurrentStageGold() ;
                // Gives 7 to 10 coins, because the maximum is excluded.
                int iCount = Random.Range( 7 , 11 ) ;
                for( int i = 0 ; i < iCount ; ++i )
                {
                    GameObject Coin = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "CurveCoin" ) ) as GameObject;
                    Coin.GetComponent<CurveCoin>().Gold = dGold ;
                    Coin.GetComponent<CurveCoin>().Position = vPos ;
                }
            }
        
            DestroyObject( gameObject );
        }
	}

    void OnClick()
    {
        m_bOpen = true ;
    }

    /// <summary>
    /// Shows the chest's Gold at its position as a coin-style popup from the font pool.
    /// </summary>
    void CreateCoinValue()
    {
        GameObject damageFontObj = ObjMgr.Instance.GetFontObj() ;
        DamageFont DFScript = damageFontObj.GetComponent<DamageFont>() ;
        DFScript.Position = transform.localPosition;
        DFScript.Damage = m_dGold ;
        DFScript.Speed = 20f ;
        DFScript.FONTTYPE = DamageFont.FONT_TYPE.FONT_COIN ;
    }
}
