/*
 * On Start, asks the CubeLettersGrid for the cube inscribed at this object's z and scales the
 * object to that size. When setPosition is on, it also moves the object to that cube's position.
 */
using UnityEngine;

public class Test_GridCube : MonoBehaviour
{
    [SerializeField] private CubeLettersGrid cubeLettersGrid;
    [SerializeField] private bool setPosition;
    
    // Start is called before the first frame update
    public void Start()
    {
        
        cubeLettersGrid.GetInscribedCubeTransform(this.transform.position.z, out Vector3 position,  out float size);

        if (setPosition)
        {
            this.transform.position = position;
        }
        this.transform.localScale = Vector3.one * size;
    }

}
