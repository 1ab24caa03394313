using UnityEngine;

/// <summary>
/// Shared float asset so several objects can reference one value.
/// </summary>
[CreateAssetMenu(fileName = "New Float", menuName = "Values/Float")]
public class FloatValue : ScriptableObject
{
    public float Value;
}
