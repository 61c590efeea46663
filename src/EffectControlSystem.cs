/*
 * Keeps a registry of live particle effects, grouped by owner object name and then by effect name,
 * so effects can be removed by owner, by name or all at once. AddEft registers an effect and caps
 * each owner-and-name list at SameEftLimit by destroying the oldest entries. CreateEft and
 * CreateStageEft only spawn through AppParticleController.View and register nothing, so callers
 * pair them with AddEft. Every Update prunes entries destroyed elsewhere, along with any lists and
 * owners left empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EffectControlSystem : SystemBase<EffectControlSystem>
{

	/// <summary>
	/// Maps owner name to effect name to controllers, oldest first. Because keys are names, owners
	/// that share a name share one bucket.
	/// </summary>
	private Dictionary<string, Dictionary<string, List<AppParticleController>>> mEffectList = new Dictionary<string, Dictionary<string, List<AppParticleController>>>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        CheckEffectList();
	}

    /// <summary>
    /// Logs each owner and its per-name effect counts once a second, with a separator before the
    /// first owner.
    /// </summary>
    IEnumerator DebugLog()
    {
        while (true)
        {
            bool isFirst = false;
            foreach (var eftOwnerList in mEffectList)
            {
                if (!isFirst)
                {
                    Debug.Log("--------------------------------------------");
                    isFirst = true;
                }
                Debug.Log("owner {0}", eftOwnerList.Key);
                foreach (var eftList in eftOwnerList.Value)
                {
                    Debug.Log("    eft {0} ({1})", eftList.Key, eftList.Value.Count);
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Starts one removal per owner. With no delay, each removal runs inside StartCoroutine right
    /// away and changes only inner dictionaries, so the enumeration over owners is not disturbed.
    /// </summary>
    public void RemoveEft(string eftname, float time = 0f)
    {
        foreach (var owner in mEffectList)
        {
            RemoveEft(owner.Key, eftname, time);
        }
    }

    public void RemoveEft(GameObject owner, string eftname, float time = 0f)
    {
        RemoveEft(owner.name, eftname, time);
    }
    
    public void RemoveEft(string ownerName, string eftname, float time = 0f)
    {
        StartCoroutine(RemoveEftSub(ownerName, eftname, time));
    }

    IEnumerator RemoveEftSub(string ownerName, string eftname, float time)
    {
        // With a delay, the lookups happen later, so an owner or name that has disappeared by then
        // is quietly skipped.
        if (time > 0f)
        {
            yield return new WaitForSeconds(time);
        }

        if (!mEffectList.ContainsKey(ownerName))
        {
            yield break;
        }

        var eftlist = mEffectList[ownerName];

        if (!eftlist.ContainsKey(eftname))
        {
            yield break;
        }

        foreach (var eft in eftlist[eftname])
        {
            UnityEngine.Object.Destroy(eft);
        }
        // Only the name key is dropped here; an owner left empty is removed by the next
        // CheckEffectList.
        eftlist.Remove(eftname);
    }

    public void AddEft(string objname, string eftname, AppParticleController eft)
    {
        if (this.mEffectList.ContainsKey(objname))
        {
            var eftlist = this.mEffectList[objname];
            if (eftlist.ContainsKey(eftname))
            {
                // Keeps at most SameEftLimit entries per list. With 2 stored and one added,
                // overnum = 3 - 2 = 1, so index 0 is destroyed and removed before the new effect
                // is appended, leaving 2.
                if (SameEftLimit < (eftlist[eftname].Count + 1))
                {
                    int overnum = (eftlist[eftname].Count + 1) - SameEftLimit;
                    for (int i = 0; i < overnum; i++)
                    {
                        UnityEngine.Object.Destroy(eftlist[eftname][i]);
                    }
                    eftlist[eftname].RemoveRange(0, overnum);
                }
                eftlist[eftname].Add(eft);
            }
            else
            {
                eftlist.Add(eftname, new List<AppParticleController>() { eft });
            }
        }
        else
        {
            this.mEffectList.Add(objname, new Dictionary<string, List<AppParticleController>>());
            var eftlist = this.mEffectList[objname];
            eftlist.Add(eftname, new List<AppParticleController>() { eft });

        }
        
    }

    public void AllRemoveEft()
    {
        foreach (var owner in mEffectList)
        {
            foreach (var eftlist in owner.Value)
            {
                foreach (var eft in eftlist.Value)
                {
                    UnityEngine.Object.Destroy(eft);
                }
            }
        }

        mEffectList.Clear();
    }

    /// <summary>
    /// Runs every frame. Unity reports destroyed controllers as null, so they are dropped in place;
    /// names with no controllers and owners with no names are then deleted. Keys are collected
    /// first because a Dictionary cannot change while it is being enumerated.
    /// </summary>
    void CheckEffectList()
    {
        var delOwners = new List<string>();
        foreach (var owner in mEffectList)
        {
            var delEftNames = new List<string>();
            foreach (var eftlist in owner.Value)
            {
                int i = 0;
                while (i < eftlist.Value.Count)
                {
                    if (eftlist.Value[i] == null)
                    {
                        eftlist.Value.RemoveAt(i);
                    }
                    else
                    { 
                        ++i; 
                    }
                }

                if (eftlist.Value.Count > 0)
                {
                    continue;
                }

                delEftNames.Add(eftlist.Key);
            }
            foreach (var del in delEftNames)
            {
                owner.Value.Remove(del);
            }
            
            if (owner.Value.Count == 0)
            {
                delOwners.Add(owner.Key);
            }

        }

        foreach (var del in delOwners)
        {
            mEffectList.Remove(del);
        }
    }

    public AppParticleController CreateEft(GameObject owner, string name, string typename)
    {
        return AppParticleController.View(owner, name, typename);
    }

    public AppParticleController CreateEft(GameObject owner, GameObject target, string name, string typename)
    {
        return AppParticleController.View(owner, target, name, typename);
    }

    public AppParticleController CreateEft(GameObject owner, string name, string typename, Vector3 ofsPosition, Vector3 ofsRotation)
    {
        return AppParticleController.View(owner, name, typename, ofsPosition, ofsRotation);
    }

    public AppParticleController CreateEft(GameObject owner, GameObject target, string name, string typename, Vector3 ofsPosition, Vector3 ofsRotation)
    {
        return AppParticleController.View(owner, target, name, typename, ofsPosition, ofsRotation);
    }

    public AppParticleController CreateStageEft(string name, string typename, Vector3 ofsPosition, Vector3 ofsRotation)
    {
        // GameObject.Find matches an active object named "Stage", and its result is passed to View
        // as the owner.
        var stageObj = GameObject.Find("Stage");
        return AppParticleController.View(stageObj, name, typename, ofsPosition, ofsRotation);
    }

    private static readonly int SameEftLimit = 2;
}
