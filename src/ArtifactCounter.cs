/*
 * Copies the artifact total from DataMgr into its UILabel every frame, and also once in Start so
 * the label shows the value at startup. The object destroys itself if no UILabel is attached.
 */
using UnityEngine;

public class ArtifactCounter : MonoBehaviour {
    private UILabel pLabel;

	// Use this for initialization
	void Start () 
    {
        pLabel = GetComponent<UILabel>();

        if (pLabel == null)
        {
            DestroyObject(gameObject);
            return;
        }

        pLabel.text = SingletonMonoBehaviour<DataMgr>.Instance.Artifact.ToString();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (pLabel == null)
        {
            DestroyObject(gameObject);
            return;
        }

        pLabel.text = SingletonMonoBehaviour<DataMgr>.Instance.Artifact.ToString();
	}

    void OnDestroy()
    {
    }
}
