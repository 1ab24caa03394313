using UnityEngine;

/// <summary>
/// Subscribes to inventory changes and reacts when items change.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    Inventory inventory;
    
    // Start is called before the first frame update
    void Start()
    {
        // Inventory.instance must exist before this Start runs.
        inventory = Inventory.instance;
        inventory.onItemChangedCallback += UpdateUI;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void UpdateUI()
    {
        Debug.Log("Updating UI...");
    }
}
