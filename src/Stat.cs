/*
 * Serializable integer set in the inspector and returned unchanged by GetValue.
 */
using System;
using UnityEngine;

[Serializable]
public class Stat 
{
    [SerializeField]
    private int baseValue;

    public int GetValue()
    {
        return baseValue;
    }
}
