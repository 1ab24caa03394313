/*
 * Asset, creatable from the editor menu, holding one Color value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Color", menuName = "Colors/Color")]
public class ColorValue : ScriptableObject
{
    public Color Value;
}
