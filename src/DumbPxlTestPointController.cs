/*
 * Each LateUpdate clamps a transform's local position within ±maxPos, writes it back, and sends
 * its absolute value as a fraction of maxPos to the sprite material's "_TestPoint" vector.
 */
using UnityEngine;

public class DumbPxlTestPointController : MonoBehaviour
{
    [SerializeField] private Transform testPointTransform;
    [SerializeField] private Vector2 maxPos;
    [SerializeField] private SpriteRenderer homer;
    
    // Update is called once per frame
    public void LateUpdate()
    {
        Vector3 testPoint = this.testPointTransform.localPosition;
        
        if (Mathf.Abs(testPoint.x) > maxPos.x)
        {
            testPoint.x = maxPos.x * Mathf.Sign(testPoint.x);
        }

        if (Mathf.Abs(testPoint.y) >= maxPos.y)
        {
            testPoint.y = maxPos.y * Mathf.Sign(testPoint.y);
        }

        // For example, with maxPos (4, 2) and a point at (-2, 3), y clamps to 2 and the material
        // gets (0.5, 1).
        Vector2 homerPixelWork = new Vector2(Mathf.Abs(testPoint.x) / maxPos.x, Mathf.Abs(testPoint.y) / maxPos.y);
        homer.material.SetVector("_TestPoint", homerPixelWork);
        testPointTransform.localPosition = testPoint;
    }
}
