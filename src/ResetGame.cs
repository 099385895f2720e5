using UnityEngine;

/// <summary>
/// Rebirth scene: it holds attacks paused for just over three seconds, resets the saved progress
/// and then returns to the main game.
/// </summary>
public class ResetGame : MonoBehaviour {
	float m_fTimer = 0f;
	float m_fMaxTime = 3.0f;

	// Use this for initialization
	void Start () 
	{
        SingletonMonoBehaviour<GameMgr>.Instance.PauseAtt = true;
    }
	
	// Update is called once per frame
	void Update () 
	{
		m_fTimer += Time.deltaTime;
		
		if( m_fTimer > m_fMaxTime )
		{
			// The reset runs before attacks are unpaused and the main scene loads, so the reloaded
			// game starts from the reset state.
			SingletonMonoBehaviour<FileIOMgr>.Instance.ReincarnationGame();
            SingletonMonoBehaviour<GameMgr>.Instance.PauseAtt = false;
            Application.LoadLevel("MainGame");			
		}
	}
}
