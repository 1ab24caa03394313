using UnityEngine;

public class SetScale : MonoBehaviour
{

    public FloatValue gameScale;
    // Start is called before the first frame update
    void Start()
    {
        // Applied once at Start, keeping z; later gameScale changes are not followed.
        transform.localScale = new Vector3(gameScale.Value,gameScale.Value,transform.localScale.z);
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
