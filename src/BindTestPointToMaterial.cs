/*
 * Copies the test point controller's position into the renderer material's _TestPoint vector in
 * LateUpdate, which runs after the frame's Update calls have moved the point.
 */
using UnityEngine;

public class BindTestPointToMaterial : MonoBehaviour
{
    [SerializeField]
    private TestPointController testPointController;

    [SerializeField]
    private Renderer renderer;

    public void LateUpdate()
    {
        renderer.material.SetVector("_TestPoint", testPointController.Position);
    }
}
