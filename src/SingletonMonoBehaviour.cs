using UnityEngine;
/// <summary>
/// Instance finds an existing component or creates a new GameObject for it, so reading Instance
/// never returns null.
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : Component
{
    private static T instance;

    /// <summary>
    /// 상속받은 객체가 Awake를 할 경우 자동으로 초기화
    /// </summary>
    public abstract void Init();

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    var SingletonObj = new GameObject(typeof(T).ToString());
                    instance = SingletonObj.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    public static bool IsInit
    {
        get { return instance != null; }
    }
	
	/// <summary>
	/// Only the first instance runs Init, also when Instance found it before its Awake; a later
	/// duplicate destroys its whole GameObject.
	/// </summary>
	public virtual void Awake()
	{
		if (instance == null || instance == this)
        {
			instance = this as T;
			Init();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Clearing on quit stops later Instance reads during shutdown from returning a destroyed
	/// object.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	protected virtual void OnDestroy()
{
		if (instance == this)
		{
			instance = null;
    }
    }
}
