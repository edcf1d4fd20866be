/*
 * Turns test point drags into rotation of this object about its own position. The x of each
 * translation delta becomes a turn about world down, and the y becomes a turn about world left,
 * both scaled by angularSensitivity. The handler is attached only while the component is enabled.
 */
using UnityEngine;

public class BindTestPointToXYRotation : MonoBehaviour
{
    [SerializeField]
    private TestPointController testPointController;


    /// <summary>
    /// Multiplies each delta axis; the default of -1 on both axes reverses the turn direction for
    /// both.
    /// </summary>
    [SerializeField]
    private Vector2 angularSensitivity = new Vector2(-1, -1);



    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed object from
    /// receiving drags.
    /// </summary>
    public void OnEnable()
    {
        testPointController.OnTestPointTranslated += TestPointController_OnTestPointTranslated;
    }

    public void OnDisable()
    {
        testPointController.OnTestPointTranslated -= TestPointController_OnTestPointTranslated;
    }

    private void TestPointController_OnTestPointTranslated(Vector2 delta)
    {
        // Example with the default sensitivity: a delta of (2, 3) gives rotationAngleY = -2 and
        // rotationAngleX = -3 degrees.
        float rotationAngleX = delta.y * angularSensitivity.y;
        float rotationAngleY = delta.x * angularSensitivity.x;

        transform.RotateAround(transform.position, Vector3.down, rotationAngleY);
        transform.RotateAround(transform.position, Vector3.left, rotationAngleX);
    }

    private void LateUpdate()
    {
    }
}
