/*
 * Shows one of eight background sprites, keeps the choice in PlayerPrefs, and plays or stops the
 * attached audio for SoundMgr.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
	void Start()
	{
		// An unsaved key reads as 0, giving BackGround_0.
		int	iIndex = PlayerPrefs.GetInt("BackGround");
		GetComponent<UISprite>().spriteName = "BackGround_" + iIndex.ToString();
	}

	public void	ChangeBackGround()
{
		int iIndex = Random.Range(0, 8);
		if (iIndex >= 8)
		{
			iIndex = 7;
}
		GetComponent<UISprite>().spriteName = "BackGround_" + iIndex.ToString();
		PlayerPrefs.SetInt("BackGround", iIndex);
}

	public void SetSound(bool _Play)
{
		if (_Play)
	{
			audio.Play();
}
		else
	{
			audio.Stop();
	}
}
}
