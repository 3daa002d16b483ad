/*
 * Keeps a stack of back-button handlers, each tied to a key and a Time.timeScale. Registering
 * pushes a handler and applies its time scale; rescinding removes it and restores the scale of the
 * new top entry. On Escape, when enabled, a visible full-screen ad is refreshed; otherwise
 * handlers run from the top down while each returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackKeyManager : MonoBehaviour
{
    public static BackKeyManager Init;

    public delegate bool BackKeyPressed(string key);

    private int identity;
    public bool BackKeyEnable = true; //Just for in game temporary disable

    public List<BackKeyDelegate> Stack = new List<BackKeyDelegate>();

    private void Awake()
    {
        // The first instance becomes Init; any later one destroys its GameObject.
        if (Init == null)
            Init = this;
        else if (Init != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public string ReceiveDelegateArgsFunc(string key, BackKeyPressed func, bool ispop = false, float timeScale = 1f)
    {
        if (string.IsNullOrEmpty(key))
        {
            // Blank keys get a generated name, DefaultName0, DefaultName1 and so on.
            key = "DefaultName" + identity;
            identity++;
        }

        if (GetDelegateFromKey(key) != null)
            throw new Exception(key);

        Stack.Add(new BackKeyDelegate { Key = key, Func = func, IsPop = ispop, TimeScale = timeScale });
        Time.timeScale = timeScale;

        return key;
    }

    public void RescindDelegate(string key)
    {
        if (string.IsNullOrEmpty(key))
            return;
        for (int i = Stack.Count - 1; i >= 0; i--)
        {
            if (Stack[i].Key == key)
            {
                Stack.RemoveAt(i);
                break;
            }
        }

        // If the stack is now empty, Time.timeScale keeps its last value.
        SetTimeScale();
    }

    public void SetTimeScale()
    {
        for (int i = Stack.Count - 1; i >= 0; i--)
        {
            Time.timeScale = Stack[i].TimeScale;
            break;
        }
    }

    public BackKeyDelegate GetDelegateFromKey(string key)
    {
        for (int i = 0; i < Stack.Count; i++)
        {
            if (Stack[i].Key == key)
                return Stack[i];
        }

        return null;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && BackKeyEnable)
        {
            if (ADController.Init.IsFullVisible)
            {
                ADController.Init.RefreshFullAd(10);
            }
            else if (Stack.Count > 0)
            {
                for (int i = Stack.Count - 1; i >= 0; i--)
                {
                    var isFinish = Stack[i].Func.Invoke(Stack[i].Key);
                    // A handler returning false stops the walk; returning true passes the same
                    // press to the next lower handler.
                    if (!isFinish)
                        break;
                }
            }
        }
    }

    public class BackKeyDelegate
    {
        public BackKeyPressed Func;
        public string Key;
        public bool IsPop;
        public float TimeScale;
    }
}
