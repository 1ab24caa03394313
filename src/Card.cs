/*
 * Asset holding a card's display name, description text and sprite.
 */
using UnityEngine;

public class Card : ScriptableObject 
{
	public new string name;
	public string description;
	public Sprite sprite;
}
