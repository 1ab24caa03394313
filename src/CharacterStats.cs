/*
 * Tracks current health, which starts at maxHealth in Awake. TakeDamage subtracts defense from
 * each hit, and reaching zero or below calls the overridable Die, which only logs.
 */
using UnityEngine;


public class CharacterStats : MonoBehaviour
{
    public int maxHealth = 100;
    public int currentHealth { get; private set; }
    public Stat damage;
    public Stat defense;
    public Stat evasion;

    void Awake()
    {
        currentHealth = maxHealth;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            TakeDamage(10);
        }
    }

    public void TakeDamage(int damage)
    {
        damage -= defense.GetValue(); 
        // The clamp stops a defense larger than the hit from healing; for example, 10 damage
        // against defense 15 gives -5, which becomes 0.
        damage = Mathf.Clamp(damage, 0, int.MaxValue);

        currentHealth -= damage;

        Debug.Log(transform.name + " takes " + damage + " damage.");

        if (currentHealth <= 0)
        {
            Die();   
        }
        
    }

    public virtual void Die()
    {
        Debug.Log(transform.name + " died");
    }

    
}
