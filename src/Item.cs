/*
 * Inventory item asset with an icon, a default-item flag and a name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Item")]
public class Item : ScriptableObject {

	public Sprite icon = null;
	public bool isDefaultItem = false;
	public new string name = "New Item";

}
