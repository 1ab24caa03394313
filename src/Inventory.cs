using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one inventory of the scene; tells its subscribers whenever its items change.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory instance;

    public delegate void OnItemChanged();
    public OnItemChanged onItemChangedCallback;

    public List<Item> items = new List<Item>();

    void Awake()
    {
        instance = this;
    }

    public void Add(Item item)
    {
        items.Add(item);
        onItemChangedCallback?.Invoke();
    }

    public void Remove(Item item)
    {
        items.Remove(item);
        onItemChangedCallback?.Invoke();
    }
}
