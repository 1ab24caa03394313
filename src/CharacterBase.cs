/*
 * Abstract asset base whose subclasses must supply an Attack action.
 */
using UnityEngine;

public abstract class CharacterBase : ScriptableObject 
{
	public abstract void Attack();
}
