/*
 * Each frame projects a world target to screen coordinates and clamps this UI element's position
 * between half its own size and the parent's size minus that half, so its rect stays inside the
 * parent's bounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public Transform targetTr;
    private RectTransform thisTr;
    private Vector2 targetPos;
    private Vector2 minPos, maxPos;


    private void Start() {
        thisTr = GetComponent<RectTransform>();
        // Half the element's size is the lowest allowed center: a 100x40 element can't go below
        // (50, 20).
        minPos = (thisTr.rect.size) / 2;
        maxPos = transform.parent.GetComponent<RectTransform>().rect.size - minPos;
    }

    void Update()
    {
        targetPos = Camera.main.WorldToScreenPoint(targetTr.position);
        if (targetPos.x > maxPos.x) {
            targetPos.x = maxPos.x;
        } else if (targetPos.x < minPos.x) {
            targetPos.x = minPos.x;    
        }
        print(targetPos.y);
        
        if (targetPos.y > maxPos.y)
        {
            print(1);
            targetPos.y = maxPos.y;
        }else if (targetPos.y < minPos.y) {
            print(2);
            targetPos.y = minPos.y;
        }
        thisTr.position = targetPos;
    }

    /// <summary>
    /// Returns the unsigned angle between up and pos, from 0 to 180 degrees.
    /// </summary>
    public float GetInputAngles(Vector2 pos) {
        float angle;
        angle = Vector2.Angle(Vector2.up, pos);
        print(angle);
        return angle;
    }
}
