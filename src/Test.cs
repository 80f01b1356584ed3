using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps this UI element over a world target in screen space, clamped so it stays fully inside its
/// parent rect.
/// </summary>
public class Test : MonoBehaviour
{
    public Transform targetTr;
    private RectTransform thisTr;
    private Vector2 targetPos;
    private Vector2 localSize, parentSize;


    private void Start() {
        thisTr = GetComponent<RectTransform>();
        localSize = (thisTr.rect.size) / 2;
        // Upper bound is parent size minus half the element size, and the lower bound is half the
        // size; this matches screen pixels only if the parent fills the screen unscaled.
        parentSize = transform.parent.GetComponent<RectTransform>().rect.size - localSize;
    }

    void Update()
    {
        targetPos = Camera.main.WorldToScreenPoint(targetTr.position);
        if (targetPos.x > parentSize.x) {
            targetPos.x = parentSize.x;
        } else if (targetPos.x < localSize.x) {
            targetPos.x = localSize.x;    
        }
        print(targetPos.y);
        
        if (targetPos.y > parentSize.y)
        {
            print(1);
            targetPos.y = parentSize.y;
        }else if (targetPos.y < localSize.y) {
            print(2);
            targetPos.y = localSize.y;
        }
        thisTr.position = targetPos;
    }

    public float GetInputAngles(Vector2 pos) {
        float angle;
        angle = Vector2.Angle(Vector2.up, pos);
        print(angle);
        return angle;
    }
}
