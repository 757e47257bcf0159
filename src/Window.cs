/*
 * A base class that counts open windows in a static counter. It raises OnChangeWindows with 1 when
 * the first window opens and with 0 when the last one closes.
 */
using System;
using UnityEngine;

public class Window : MonoBehaviour
{
    private static int _count = 0;
    public static int CountOpen{
       get{
         return _count;
       }
    }
    
    public static Action<int> OnChangeWindows;

    /// <summary>
    /// Set only in Start, so each window decrements the shared counter at most once and only if it
    /// incremented it.
    /// </summary>
    private bool _counted;

    protected virtual void Start(){
      _counted = true;
      _count++;
      if(_count == 1 && OnChangeWindows != null){
        OnChangeWindows(1);
      }
    }

    protected virtual void OnDestroy(){
      // A window destroyed before its Start ran was never counted.
      if(_counted){
        _count--;
        if(_count == 0 && OnChangeWindows != null){
        OnChangeWindows(0);
      }
      }
    }

}
