/*
 * Each frame snaps this object to targetPos's world position, once both pos and targetPos are
 * assigned.
 */
using UnityEngine;

public class UpdatePosition : MonoBehaviour
{
    public Transform pos;
    public Transform targetPos;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(pos != null && targetPos != null){
            transform.position = targetPos.position;
        }
    }

    void SetPos(Vector3 _pos, Vector3 _targetPos){
        _pos = _targetPos;
    }
}
