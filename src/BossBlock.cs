/*
 * Shows the boss block: Start resets it and pins it to a fixed local position and scale. Reset
 * takes the current HP as the bar's maximum and picks one of six sprite variants for the block and
 * its "BossBlock_Over" child. ScreenBlockData sends HP and the HP-to-maximum ratio to DataMgr's UI
 * values.
 */
using UnityEngine;

public class BossBlock : MonoBehaviour 
{
    private int m_iOption = 0 ;
    private double m_dHP = 5 ;
    public  double HP {
        get { return m_dHP ; }
        set { m_dHP = value ; }
    }
    
    private double m_dMaxHP = 0 ;

	// Use this for initialization
	void Start ()
    {
        Reset() ;
        transform.localPosition = new Vector3( 0 , -120 , 0 ) ;
        transform.localScale = new Vector3( 11 , 9.2f , 1 ) ;
    }

    public void Reset()
    {
        // HP must be set before Reset is called, because the bar's maximum is copied from it here.
        m_dMaxHP = m_dHP ;

        m_iOption = Random.Range( 0 , 6 ) ;
        GetComponent<UISprite>().spriteName = "Boss_Block_" + m_iOption.ToString() ;
        transform.FindChild( "BossBlock_Over" ).GetComponent<UISprite>().spriteName = "Boss_BlockOver_" + m_iOption.ToString() ;
    }

    public void SetOption( int _iOption )
    {
        m_iOption = _iOption ;
    }

    public void ScreenBlockData()
    {            
        DataMgr.Instance.SetUIValue( "HP" , m_dHP ) ;
        DataMgr.Instance.SetUISpriteValue( "HP_Bar" , (float)( m_dHP / m_dMaxHP ) ) ;
    }
}
