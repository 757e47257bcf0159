using System;
using UnityEngine;

/// <summary>
/// Counts windows open across all subclasses. OnChangeWindows gets 1 when the first opens and 0
/// when the last closes.
/// </summary>
public class Window : MonoBehaviour
{
    private static int _count = 0;
    public static int CountOpen{
       get{
         return _count;
       }
    }
    
    public static Action<int> OnChangeWindows;

    protected virtual void Start(){
      _count++;
      if(_count == 1 && OnChangeWindows != null){
        OnChangeWindows(1);
      }
    }

    protected virtual void OnDestroy(){
      // Keeps the count from going negative if a window is destroyed before its Start ran.
      if(_count>0){
        _count--;
        if(_count == 0 && OnChangeWindows != null){
        OnChangeWindows(0);
      }
      }
    }

}
