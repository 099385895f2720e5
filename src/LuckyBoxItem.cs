/*
 * A prize spawned by LuckyBox; Index and Position must be set before Start. It bounces with
 * gravity off side walls at x -172 and 172 and a floor near y 60. 1.7 seconds after the bounces
 * stop, it grants the prize for its index, switches to the open sprite and stops moving. Prizes
 * are a diamond, a timed skill with a matching skill timer, five coins or a video-ad popup.
 */
using UnityEngine;

public class LuckyBoxItem : MonoBehaviour 
{
    public int Index {
        set { m_iIndex = value; }
    }

    public Vector3 Position {
        set { m_vPos = value ; }
    }

    /// <summary>
    /// Cached in Start and used for all movement and for the coin spawn position.
    /// </summary>
    private Transform m_Transform = null ;

    private Vector3 m_vDir  = Vector3.zero ;
    private Vector3 m_vPos  = Vector3.zero ;
    private float m_fTime  = 0 ;
    private int m_iIndex = 0 ;
    private bool m_bOpen   = false ;
    private bool m_bBound = true ;
	// Use this for initialization
	void Start () 
    {
        m_vDir = new Vector3 ( Random.Range ( -10f , 10f ) , 6f , 0 ) ;
        m_Transform = transform;
        m_Transform.localPosition = m_vPos;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // m_fTime restarts at each bounce and keeps running after opening, so the item is removed
        // about 1.3 s after its prize appears (3 minus 1.7).
        m_fTime += Time.deltaTime ;
        if( m_fTime > 3f ) 
        {
            DestroyObject( gameObject ) ;
        }

        // Once opened, the item only counts down to its removal.
        if ( m_bOpen ) { return ; }
        if ( m_bBound )
        {
            // The x part is applied per second, and y per frame as the launch y minus 49 t
            // squared, subtracted from the position.
            Vector3 vBoundDir = new Vector3 ( m_vDir.x * Time.deltaTime , -m_vDir.y + 98 * m_fTime * m_fTime / 2 , 0 ) ;
            m_Transform.localPosition -= vBoundDir ;

            if ( m_Transform.localPosition.x < -172 || m_Transform.localPosition.x > 172 )
            {
                m_vDir.x *= -1 ;
            }

            if( vBoundDir.y > 0 ) 
            {
                // Passing below 60 while falling puts the item at 59 and damps velocity to 20%;
                // launch y 6 becomes 1.2, 0.24 and 0.048, so bouncing stops on the third floor
                // hit.
                if ( m_Transform.localPosition.y < 60 )
                {
                    vBoundDir = m_Transform.localPosition ;
                    m_Transform.localPosition = new Vector3 ( vBoundDir.x , 59 , 0 ) ;
                    m_vDir *= 0.2f ;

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
            // m_bOpen, set right after, limits the grant to once.
            if( m_fTime > 1.7f ) 
            {
                CreateItem() ;           
                GetComponent<UISprite>().spriteName = "LuckyBox_Open" ;
                m_bOpen = true ;
            }
        }
	}

    /// <summary>
    /// Spawns a coin-style popup with speed 20 at the item's position; no amount is assigned to it.
    /// </summary>
    void CreateCoinValue()
    {
        GameObject damageFontObj = ObjMgr.Instance.GetFontObj() ;
        DamageFont DFScript = damageFontObj.GetComponent<DamageFont>() ;
        DFScript.Position = m_Transform.localPosition ;
        DFScript.Speed = 20f ;
        DFScript.FONTTYPE = DamageFont.FONT_TYPE.FONT_COIN ;
    }

    void CreateItem() 
    {
        // The indices match LuckyBox's table. An index outside 0 to 8 grants nothing, though the
        // sprite still switches to open.
        switch ( m_iIndex ) 
        {
            case 0 :
                GameObject DiaObj = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "DiaObj" ) ) as GameObject;
                DiaObj.GetComponent<DiaObj>().Position = transform.localPosition;
                break;
            case 1 :
                // Each skill prize pairs a SkillControl of a given type and duration with a
                // SkillTimer of matching duration; here that is 15 seconds with timer index 1.
                CreateSkillControll ( GameMgr.SKILL_TYPE.INFINITY_SPADE , 15 ) ;
                CreateSkillTimer ( 1, 15f ) ;
                // Also spawns an InfinitySpade with attack distance 0.04 that lasts the same 15
                // seconds.
                GameObject SpadeObj = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "InfinitySpade" ) ) as GameObject;
                SpadeObj.GetComponent<InfinitySpade>().AttDist = 0.04f ;
                SpadeObj.GetComponent<InfinitySpade>().UseTime = 15.0f;
                break ;
            case 2 :
                CreateSkillControll ( GameMgr.SKILL_TYPE.BERSERKER_LUCKY_BOX , 15 ) ;
                CreateSkillTimer ( 4, 15f ) ;
                break ;
            case 3 :
                CreateSkillControll ( GameMgr.SKILL_TYPE.WORK_SONG , 10 ) ;
                CreateSkillTimer ( 3, 10f ) ;
                break ;
            case 4 :
                CreateSkillControll ( GameMgr.SKILL_TYPE.WIND_SWORD_LUCKY_BOX , 10 ) ;
                CreateSkillTimer ( 2, 10f ) ;
                break ;
            case 5 :
                double dGold = GameMgr.Instance.GetCurrentStageGold() ;
                // Stage gold is rounded up, so each of the five coins carries a whole amount; 12.3
                // becomes 13 per coin, 65 in total.
                dGold =System.Math.Ceiling( dGold ) ;
                for( int i = 0 ; i < 5 ; ++i )
                {
                    GameObject Coin = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "Coin" ) ) as GameObject;
                    Coin.GetComponent<Coin>().Gold = dGold;
                    Coin.GetComponent<Coin>().Position = m_Transform.localPosition;
                }
                break ;
            case 6 :
                CreateVideoPopup ( VideoAdsPopup.AdType.Gold ) ;
                break ;
            case 7 :
                CreateVideoPopup ( VideoAdsPopup.AdType.HolyGrail ) ;
                break ;
            case 8 :
                CreateVideoPopup ( VideoAdsPopup.AdType.Diamond ) ;
                break ;


        }
    }

    void CreateSkillControll( GameMgr.SKILL_TYPE _eType , float _fUseTime ) 
    {
        GameObject SkillControlObj = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "SkillControll" ) ) as GameObject;
        SkillControlObj.GetComponent<SkillControl>().Type = _eType ;
        SkillControlObj.GetComponent<SkillControl>().UseTime = _fUseTime ;
    }

    /// <summary>
    /// The timer index differs per skill (1, 4, 3, 2 above) and its duration matches the skill's.
    /// </summary>
    void CreateSkillTimer( int _iIndex , float _fUseTime ) 
    {
        GameObject Timer = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "SkillTimer" ) ) as GameObject;
        Timer.GetComponent<SkillTimer>().Index = _iIndex;
        Timer.GetComponent<SkillTimer>().UseTime = _fUseTime;
    }

    /// <summary>
    /// The ad type goes to the VideoAdsPopup on the popup's "OK_Button" child. The popup is
    /// reparented under ScreenOverPanel and scaled to 2, so that panel must exist in the scene.
    /// </summary>
    void CreateVideoPopup( VideoAdsPopup.AdType _eType ) 
    {
        GameObject VideoPopup = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "LuckyBoxPopUP" ) ) as GameObject;
        VideoPopup.transform.FindChild( "OK_Button" ).GetComponent<VideoAdsPopup>().Type = _eType ;
        VideoPopup.transform.parent = GameObject.Find( "ScreenOverPanel" ).transform ;
        VideoPopup.transform.localScale = new Vector3( 2 , 2 , 1 ) ;
    }
}
