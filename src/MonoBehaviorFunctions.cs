/*
 * Public actions that destroy this GameObject or move it to the layer with a given name.
 */
using UnityEngine;

public class MonoBehaviorFunctions : MonoBehaviour
{
    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }
    
    public void SetLayer(string layerName)
    {
        gameObject.layer = LayerMask.NameToLayer(layerName);
    }
}
