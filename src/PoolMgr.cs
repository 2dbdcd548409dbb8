/*
 * Recycles scene objects in lists keyed by avatar id or effect name, and treats an inactive object
 * as free. Returning something to the pool therefore means deactivating it. The Get methods reuse
 * the first inactive entry or instantiate a prefab from LocalAssetMgr, register it, and activate
 * any object they return. The Play helpers fetch an effect, start its SpriteAnimation and attach
 * it under a given transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PoolMgr : Singleton<PoolMgr>
{
    Dictionary<int, List<GameObject>> dicAvatar = new Dictionary<int, List<GameObject>>();
    Dictionary<string, List<GameObject>> dicEffect = new Dictionary<string, List<GameObject>>();
    
    public void Init()
    {
    }

    public void Clear()
    {
    }

    public GameObject GetAvatar(int _id)
    {
        GameObject go = null;
        // A first request creates the empty list so that the Add below finds a key.
        if (dicAvatar.ContainsKey(_id))
        {
            List<GameObject> gos = dicAvatar[_id];
            for (int i = 0; i < gos.Count; i++)
            {
                if (!gos[i].activeSelf)
                {
                    go = gos[i];
                    break;
                }
            }
        }
        else
        {
            List<GameObject> gos = new List<GameObject>();
            dicAvatar.Add(_id, gos);
        }
        if (go == null)
        {
            // The prefab is loaded by name "Enemy" plus the id, with no null check, unlike
            // GetEffect.
            GameObject tmpGo = LocalAssetMgr.Instance.Load_Avatar("Enemy" + _id);
            go = GameObject.Instantiate<GameObject>(tmpGo);
            dicAvatar[_id].Add(go);
        }
        go.SetActive(true);
        return go;
    }

    public void PlayBreakLine(Transform parent,Vector3 pos)
    {
        string animName = "breakLine";
        GameObject go = GetEffect(animName);
        if (go == null)
            return;
        SpriteAnimation anim = go.GetComponent<SpriteAnimation>();
        anim.Play();
        // The effect is parented without keeping its world position, then placed at pos in world
        // space.
        go.transform.SetParent(parent, false);
        go.transform.position = pos;
    }

    public void PlayBreakHead(Transform parent, Vector3 pos)
    {
        string animName = "headBreak";
        GameObject go = GetEffect(animName);
        if (go == null)
            return;
        SpriteAnimation anim = go.GetComponent<SpriteAnimation>();
        anim.Play();
        go.transform.SetParent(parent, false);
        go.transform.position = pos;
    }

    /// <summary>
    /// Only the parent is set, so the effect keeps its current local position under trans.
    /// </summary>
    public void PlayMagicEffect(Transform trans,int _id)
    {
        string animName = "magic" + _id;
        GameObject go = GetEffect(animName);
        if (go == null)
            return;
        SpriteAnimation anim = go.GetComponent<SpriteAnimation>();
        anim.Play();
        go.transform.SetParent(trans, false);
    }

    public void PlayInjuryEffect(Transform trans)
    {
        // The name suffix comes from ToolMgr.Range(0, 2).
        string animName = "injuryeffect" + ToolMgr.Range(0, 2);
        GameObject go = GetEffect(animName);
        if (go == null)
            return;
        SpriteAnimation anim = go.GetComponent<SpriteAnimation>();
        anim.Play();
        go.transform.SetParent(trans, false);
    }

    public GameObject GetEffect(string name)
    {
        GameObject go = null;
        if (dicEffect.ContainsKey(name))
        {
            List<GameObject> gos = dicEffect[name];
            for (int i = 0; i < gos.Count; i++)
            {
                if (!gos[i].activeSelf)
                {
                    go = gos[i];
                    break;
                }
            }
        }
        else
        {
            List<GameObject> gos = new List<GameObject>();
            dicEffect.Add(name, gos);
        }
        if (go == null)
        {
            GameObject tmpGo = LocalAssetMgr.Instance.Load_Anim(name);
            // On a missing asset the empty list stays registered, so every request retries the
            // load. Callers return early on null.
            if (tmpGo == null)
            {
                return null;
            }
            go = GameObject.Instantiate<GameObject>(tmpGo);
            dicEffect[name].Add(go);
        }
        go.SetActive(true);
        return go;
    }
}
