/*
 * Hover feedback for a UI element: on pointer enter it jumps to a fixed scale and rises 20 local
 * units; on exit it returns to the scale saved in Start and the position saved on enter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIOnHoverEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    private Vector3 targetSize = new Vector3(1.5f,1.5f,1.5f);
    [SerializeField] private float yOffset;
    [SerializeField] private float scaleMultiplier;
    private LayoutElement layoutElement;
    private Vector3 initialScale;
    private Vector3 initialPos;

    // Start is called before the first frame update
    private void Start()
    {
        layoutElement = GetComponent<LayoutElement>();    
        initialScale = transform.localScale;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // scaleMultiplier is the absolute scale, not a factor of the start scale; for example 1.2
        // gives (1.2, 1.2, 1.2).
        transform.localScale = new Vector3(scaleMultiplier, scaleMultiplier, scaleMultiplier);
        initialPos = transform.localPosition;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 20, transform.localPosition.z);
    }

    public void OnPointerExit(PointerEventData eventData){
        transform.localScale = initialScale;
        transform.localPosition = initialPos;
    }
}
