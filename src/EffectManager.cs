/*
 * Declares a parameterless EventFunc delegate type and a private target object field.
 */
using UnityEngine;


public class EffectManager : MonoBehaviour
{
    public delegate void EventFunc();
    
    GameObject targetObject;

}
