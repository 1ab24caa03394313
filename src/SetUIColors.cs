/*
 * Every frame, in edit mode too, paints each listed Image with the shared color asset's value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SetUIColors : MonoBehaviour
{
    public List<Image> someColor = new List<Image>();
    Event wat;

    public ColorValue colorData;
    private void Awake() {
        
    }

    // Update is called once per frame
    private void Update()
    {
        // An empty list leaves nothing to paint.
        foreach(Image img in someColor){
            img.color = colorData.Value;
        }
    }
}
