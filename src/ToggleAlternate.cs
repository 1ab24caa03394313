using UnityEngine;
using UnityEngine.UI;


//This script, add it to a game object that has a Toggle component.

//When there are multiple groups of toggles within a scene, each one in a group doesn't know what others in the group are doing.

//This script adds some awareness to the toggle, so this toggle can alter the state of the others. 

//A group member is selected, the rest are deselected. 

//The game object receiving the UI script must have a toggle component 

[RequireComponent(typeof(Toggle))] 
public class ToggleAlternate : MonoBehaviour
{
    
    [SerializeField]
    private Toggle toggle;
    
    [SerializeField]
    private Toggle otherToggle;

    [SerializeField]
    private Image backgroundImage;
    

    [SerializeField]
    private Color defaultColor;
    
    [SerializeField]
    private Color highlightedColor;

    /// <summary>
    /// The background is taken from the second child, replacing any serialized value; a toggle that
    /// starts on is highlighted and locked so it cannot be switched off directly.
    /// </summary>
    void Awake()
    {
        //For Toggle Image 
        backgroundImage = transform.GetChild(1).GetComponent<Image>();

        toggle = GetComponent<Toggle>();

        if(toggle.isOn == true)
        {
            backgroundImage.color = highlightedColor;
            toggle.interactable = false;
        }
    }

    public void Alternate()
    {
        //if the other toggle is on, highlight it and turn this one off
        if(otherToggle.isOn == true)
        {
            backgroundImage.color = defaultColor;
            // The other toggle's background is also expected as its second child.
            otherToggle.transform.GetChild(1).GetComponent<Image>().color = highlightedColor;
            toggle.isOn = false;
            // Unlocking this one and locking the other leaves only the toggle that is off
            // clickable.
            toggle.interactable = true;
            otherToggle.interactable = false;
        }
    }
}
