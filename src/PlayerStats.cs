/*
 * Player stats, with health, damage and death behaviour inherited unchanged from CharacterStats.
 */
using UnityEngine;

public class PlayerStats : CharacterStats
{
    
}
