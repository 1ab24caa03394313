/*
 * On Start, spawns the assigned character's prefab as a child at zero local offset with identity
 * rotation, then renames this object after the character; with no data assigned, nothing happens.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public CharacterData data;
    
    // Start is called before the first frame update
    void Start()
    {
        if (data != null)
        {
            LoadEnemy(data);
            name = data.name;
        }
    }

    void LoadEnemy(CharacterData data)
    {
        GameObject enemy = Instantiate(data.prefab);
        enemy.transform.SetParent(transform);
        enemy.transform.localPosition = Vector3.zero;
        enemy.transform.localRotation = Quaternion.identity;
    }
}
