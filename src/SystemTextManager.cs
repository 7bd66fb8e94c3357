/*
 * A singleton that owns the system-text page manager. Create instantiates its prefab from
 * Resources, resets the root's scale and position, and moves the objects to the SystemText layer.
 * SetDisable switches the page manager to Transit_NONE when one is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SystemTextManager : SingleObject<SystemTextManager>
{
    public SystemTextPageManager stpm;

	// Use this for initialization
	void Awake()
	{

	}

    // Use this for initialization
    IEnumerator Start()
    {
        yield break;
    }

    // Update is called once per frame
    void  Update()
    {
    }

    public void SetDisable()
    {
        if (stpm != null) {
            stpm.TransitPage(TransitMode.Transit_NONE);
        }
    }

    //===========================================================
    // static メソッド
    //===========================================================
    static public SystemTextManager Create() {
        
		SystemTextManager tm = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Manager/SystemTextManager"))).GetComponent<SystemTextManager>();
        tm.gameObject.name = "SystemTextManager";
        Transform t = tm.gameObject.transform;
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;

        // GetComponentsInChildren includes the root's own Transform but skips inactive children,
        // which keep their layer.
        foreach(Transform child in t.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = (int)CommonManager.eLayer.SystemText;
        }

        // Returns the singleton instance, not the local tm reference.
        return SystemTextManager.instance;
    }
}
