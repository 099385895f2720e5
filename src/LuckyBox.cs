/*
 * A floating lucky box that wobbles along a sine and cosine path and sinks at 20 units per second
 * until it is below y 100. After that it rises and is destroyed above y 400. The first click opens
 * it: the "Box" child is removed, the box rises at 150 units per second, an item index is drawn
 * from the probability table and a LuckyBoxItem is spawned there.
 */
using UnityEngine;

public class LuckyBox : MonoBehaviour 
{
    public Vector3 Position {
        set { m_vPos = value ; }
    }

    /// <summary>
    /// These are cumulative thresholds, and the chosen index is the first one above the roll. On a
    /// full 0 to 99 roll this gives 5% each for indices 0 to 4, 10% for 5, 25% each for 6 and 7,
    /// and 15% for 8.
    /// </summary>
    private readonly int[]  m_iArrayProbability = new int[] { 5, 10, 15 ,20 , 25, 35, 60 , 85, 100 } ;

    private Vector3 m_vPos  = Vector3.zero ;
    private float   m_fTime = 0 ;
    private float   m_fSpeed = 20 ;

    private int     m_iDir      = -1 ;

    private bool    m_bClick = false ;
	// Use this for initialization
	void Start () 
    {
        transform.localPosition = m_vPos ;
	}
	
	// Update is called once per frame
	void Update () 
    {
        m_fTime += Time.deltaTime ;
        m_vPos.x += Mathf.Cos ( m_fTime / 2 ) * Time.deltaTime * 70 ;
        m_vPos.y += Mathf.Sin ( m_fTime * 4 ) * Time.deltaTime * 70 + m_fSpeed * Time.deltaTime * m_iDir ;

        if ( m_vPos.y < 100 )
        {
            m_iDir = 1 ;
        }

        if( m_vPos.y > 400 )
        {
            Destroy( gameObject ) ; 
        }

        transform.localPosition = m_vPos ;
	}

    void OnClick() 
    {
        // Only the first click does anything.
        if ( m_bClick ) { return; }
        m_bClick = true ;

        DestroyObject( transform.FindChild( "Box" ).gameObject );

        m_iDir = 1 ;
        m_fSpeed = 150;

        int iRand = 0 ;
        int iBoxCount = 0 ;
        if ( Application.internetReachability != NetworkReachability.NotReachable ) 
        {
            iBoxCount = GameMgr.Instance.LuckyBoxCnt ;
        } else {
            iBoxCount = 20 ;
        }
        // With no connection, or with 20 or more boxes counted, the roll is 0 to 24, which reaches
        // only indices 0 to 4; a roll of 24 lands on index 4, threshold 25.
        if ( iBoxCount < 20 ) {
            iRand = Random.Range ( 0 , 100 ) ;
        }
        else {
            iRand = Random.Range ( 0 , 25 ) ;
        }

        int iItemIndex = 0 ;
        for ( int i = 0 ; i < 9 ; ++i ) 
        {
            if( iRand < m_iArrayProbability[i] ) 
            {
                iItemIndex = i ;
                break ;
            }
        }

        GameObject ItemObj = GameObject.Instantiate( ObjMgr.Instance.GetPrefab( "LuckyBoxItem" ) ) as GameObject ;
        ItemObj.GetComponent<LuckyBoxItem>().Index = iItemIndex ;
        ItemObj.GetComponent<LuckyBoxItem>().Position = m_vPos ;

        //업적보드
        AchievementBoardMgr.Instance.AddLuckyBoxCnt();
    }
}
