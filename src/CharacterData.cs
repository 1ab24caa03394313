/*
 * Character asset, creatable from the editor menu, holding a name, description, prefab to spawn,
 * and starting health and damage; its Attack does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Character", menuName = "Characters/Character Data")]
public class CharacterData : CharacterBase
{
    public new string name;
    public string description;
    public GameObject prefab;
    public int health = 10;
    public int damage = 1;

    public override void Attack()
    {
        
    }
}
