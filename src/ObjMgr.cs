/*
 * Caches prefabs loaded from Resources by key, keeps two stacks of inactive prebuilt instances for
 * crash particles and damage fonts, and spawns effect prefabs at a given spot. Init fills each
 * pool with 20 inactive copies. Each Get pops one, or instantiates a fresh copy when the stack is
 * empty, and then activates it. Each Return deactivates the object and pushes it back. Every spawn
 * goes through GetPrefab, so a key loads from Resources once and later calls reuse the cached
 * asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjMgr : SingletonMonoBehaviour<ObjMgr> {

	/// <summary>
	/// Maps a Resources path to its loaded prefab; only loads that returned an object are stored.
	/// </summary>
	Dictionary<string, GameObject> m_ObjPrefabMgr = new Dictionary<string, GameObject>();

	Stack <GameObject> m_stackPaticleEffectPool = new Stack<GameObject>();
	Stack <GameObject> m_stackDamageFontPool = new Stack<GameObject>();
	
	public ObjMgr() { }

	public override void Init()
	{
		// Twenty per pool is only a warm start: the get methods instantiate when a stack is empty
		// and the return methods push without a cap, so a pool can grow past this.
		for(int i =0; i<20; i++)
		{
			UnityEngine.GameObject pObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("CrashParticle")) as GameObject;
			pObj.SetActive(false);
			m_stackPaticleEffectPool.Push(pObj);
		}

		for(int i =0; i<20; i++)
		{	
			UnityEngine.GameObject pObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("DamegeFont")) as GameObject;
			pObj.SetActive(false);
			m_stackDamageFontPool.Push(pObj);
		}
	}

	public GameObject GetCrashParticleObj()
	{
		GameObject pObj = null;
		
		// A stack hands out the most recently returned object first.
		if(m_stackPaticleEffectPool.Count > 0)
		{	
			pObj = m_stackPaticleEffectPool.Pop();
		}
		else
		{	
			pObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("CrashParticle")) as GameObject;
		}
		pObj.SetActive(true);
		return pObj;
	}

	public void ReturnCrashParticleObj(GameObject _pParticleObj)
	{
		_pParticleObj.SetActive(false);
		m_stackPaticleEffectPool.Push(_pParticleObj);
	}

	public GameObject GetFontObj()
	{
		GameObject pObj = null;
		
		if(m_stackDamageFontPool.Count > 0)
		{	
			pObj = m_stackDamageFontPool.Pop();
		}
		else
		{	
			pObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("DamegeFont")) as GameObject;
		}
		pObj.SetActive(true);
		return pObj;
	}
	
	/// <summary>
	/// Pushes onto the damage-font pool, the counterpart of GetFontObj. Nothing checks whether the
	/// object is already pooled, so returning it twice lets two later GetFontObj calls receive the
	/// same object.
	/// </summary>
	public void ReturnObj(GameObject _pFontObj)
	{
		_pFontObj.SetActive(false);
		m_stackDamageFontPool.Push(_pFontObj);
	}

	public GameObject GetPrefab(string _strKey)
	{
		if(!m_ObjPrefabMgr.ContainsKey(_strKey))
		{
			UnityEngine.GameObject pObj = Resources.Load(_strKey , typeof(GameObject)) as UnityEngine.GameObject;
			if(pObj)
			{		
				m_ObjPrefabMgr.Add(_strKey,pObj);
			}
		}
	
		// If Resources.Load found nothing, the key was never added, so this indexer throws
		// KeyNotFoundException instead of returning null.
		return m_ObjPrefabMgr[_strKey];
	}

	public void CreateEffect( string _strName , Vector3 _vPos)
	{
		// Position is set through the Effect component on the spawned root, so the prefab must
		// carry one there.
		UnityEngine.GameObject pObj = Instantiate(GetPrefab(_strName)) as GameObject;
		pObj.GetComponent<Effect>().Position = _vPos;
	}

	public void CreateEffect( string _strName , Vector3 _vPos , Vector3 _vScale)
	{
		UnityEngine.GameObject pObj = Instantiate(GetPrefab(_strName)) as GameObject;
		pObj.GetComponent<Effect>().Position = _vPos;
		pObj.GetComponent<Effect>().Scale = _vScale;
	}

	public void CreateEffect( string _strName , Vector3 _vPos , Vector3 _vScale, Vector3 _vAngle)
	{
		UnityEngine.GameObject pObj = Instantiate(GetPrefab(_strName)) as GameObject;
		pObj.GetComponent<Effect>().Position = _vPos;
		pObj.GetComponent<Effect>().Scale = _vScale;
		pObj.transform.eulerAngles = _vAngle;
	}

	public void CreateEffect( string _strName , Vector3 _vPos , Vector3 _vScale, Vector3 _vAngle, bool _bMove)
	{
		UnityEngine.GameObject pObj = Instantiate(GetPrefab(_strName)) as GameObject;
		pObj.GetComponent<Effect>().Position = _vPos;
		pObj.GetComponent<Effect>().Scale = _vScale;
		pObj.transform.eulerAngles = _vAngle;

		pObj.GetComponent<Effect>().Move = _bMove;
	}


	public void CreateTouchEffect()
	{
		Vector3 vPos = SingletonMonoBehaviour<GameMgr>.Instance.TouchPos;		
		// The int overload of Random.Range excludes its max, so each offset is a whole number from
		// -15 to 14; a touch at (100, 200) can land anywhere from (85, 185) to (114, 214).
		vPos.x += Random.Range(-15,15);
		vPos.y += Random.Range(-15,15);
		// The z angle is a whole number from 0 to 359, while x and y are each set to 1 degree and
		// the scale stays at 1.
		SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect( "TouchEffect" , vPos , new Vector3( 1f , 1f , 1f) , new Vector3( 1f , 1f, Random.Range(0,360)));
	}

}
