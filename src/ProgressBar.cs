using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ProgressBar : MonoBehaviour
{
    public int minimum;
    public int maximum;
    public int current;
    public Image mask;
    public Image fill;
    public Color color;

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        GetCurrentFill();

    }

    private void GetCurrentFill(){

        // Offsets become floats before dividing so the ratio keeps its fraction: minimum 0,
        // maximum 10, current 3 fills 0.3.
        float currentOffset = current - minimum;
        float maximumOffset = maximum - minimum;

        mask.fillAmount = currentOffset / maximumOffset;

        fill.color = color;
        
    }
}
