/*
 * Each frame, turns two child hands, Hari1 and Hari2, about their local y axis at 40 and 500
 * degrees per second. Both speeds are scaled by MainController's TimeScale, so the hands stop when
 * it is 0.
 */
using UnityEngine;

public class GuidWatch : MonoBehaviour
{
    protected GameObject _hari1;
    protected GameObject _hari2;
    
    
    void Start()
    {
        _hari1 = transform.Find("Hari1").gameObject;
        _hari2 = transform.Find("Hari2").gameObject;
    }

    
    void Update()
    {
        Vector3 angle = _hari1.transform.localEulerAngles;
        angle.y += MainController.Instance.TimeScale * Time.deltaTime * 40;
        _hari1.transform.localEulerAngles = angle;
        
        angle = _hari2.transform.localEulerAngles;
        angle.y += MainController.Instance.TimeScale * Time.deltaTime * 500;
        _hari2.transform.localEulerAngles = angle;
    }
}
