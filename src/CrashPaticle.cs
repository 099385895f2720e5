/*
 * A pooled crash particle: ObjMgr hands it out with Type and Position set. The first Update runs
 * Init, which picks a random size, launch velocity and colour. Later Updates apply gravity and
 * fading until its lifetime ends, and then the particle goes back to the pool.
 */
using UnityEngine;

public class CrashPaticle : MonoBehaviour 
{
    public enum ParticleType
    {
        TYPE_SuperStrong    = -1 ,
        TYPE_Strong         = 0 ,
        TYPE_Soft           = 1 ,
    }
    private Vector3       m_vDir            = Vector3.zero ;
    private Vector3       m_vPos            = Vector3.zero ;
    private Color         m_vColor          = new Color( 0, 0, 0, 0 ) ;
    private float         m_fTime           = 0 ;
    private float         m_fRandomTime     = 0 ;
    private ParticleType  m_eType           = ParticleType.TYPE_Soft;

    /// <summary>
    /// Cleared before the particle returns to the pool, so the first Update after reuse runs Init
    /// again with the new Type and Position.
    /// </summary>
    private bool          m_bItit           = false ;

    public ParticleType Type {
        set { m_eType = value ; }
    }
    public Vector3 Position {
        set { m_vPos = value ; }
    }

	void Start () 
    {
        // Zero scale keeps the particle invisible until Init gives it a real size.
        transform.localScale = new Vector3( 0 , 0 , 0 ) ;
	}

    public void Init () 
    {
        m_bItit = true ;
        m_fTime = 0 ;
        m_fRandomTime = Random.Range( 0f, 0.1f ) ;
        float fScale = 0 ;
        switch( m_eType )
        {
            case ParticleType.TYPE_SuperStrong :
                fScale = Random.Range( 0.1f , 0.27f ) ;
                m_vDir = new Vector3( Random.Range( -100f , 100f ) , Random.Range( 2f , 4f ) , 0 ) ;
                break ;
            case ParticleType.TYPE_Strong :
                fScale = Random.Range( 0.1f , 0.23f ) ;
                m_vDir = new Vector3( Random.Range( -100f , 100f ) , Random.Range( 2f , 4f ) , 0 ) ;
                break ;
            case ParticleType.TYPE_Soft :
                fScale = Random.Range( 0.1f , 0.15f ) ;
                m_vDir = new Vector3( Random.Range( -60f , 60f ) , Random.Range( 1.5f , 3f ) , 0 ) ;
                break ;
        }
        transform.localPosition = m_vPos ;
        transform.localScale = new Vector3( fScale , fScale , 1 ) ;
        // Red is fixed at 1, blue at 0 and green is random; alpha starts at 1 until Update sets
        // it.
        m_vColor = new Color( 1 , Random.Range( 0.0392f , 0.8235f ) , 0 ) ;
        GetComponent<UISprite>().color = m_vColor ;
    }

    void Update () 
    {
        if( m_bItit == false )
        {
            Init() ;
        }


        float fDeltaTime = Time.deltaTime ;
        m_fTime += fDeltaTime ;
        // The x part moves per second and the y part per frame as the launch y minus 49 t squared;
        // subtracting it makes the particle rise briefly and then fall.
        Vector3 vDir = new Vector3 ( m_vDir.x * fDeltaTime , -m_vDir.y + 98 * m_fTime * m_fTime * 0.5f , 0 ) ;
        transform.localPosition -= vDir ;
        // Alpha falls from 1.5 by one per second; because lifetime is at most 0.8 s, it is still
        // at least 0.7 when the particle is removed.
        m_vColor.a = ( 1.5f - m_fTime ) ;
        GetComponent<UISprite>().color = m_vColor ;    
        // Lifetime uses the enum value as a number: 0.5 minus type times 0.2, plus up to 0.1
        // random. So SuperStrong (-1) lasts 0.7 to 0.8 s, Strong 0.5 to 0.6 s and Soft 0.3 to 0.4
        // s.
        if ( m_fTime > 0.5f - (int)m_eType * 0.2f + m_fRandomTime )
        {
            m_bItit = false ;
            ObjMgr.Instance.ReturnCrashParticleObj( gameObject ) ;
        }
    }
}
