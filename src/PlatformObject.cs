/*
 * On Awake, activates or deactivates its GameObject according to the serialized androidVisibility
 * flag.
 */
using UnityEngine;

public class PlatformObject : MonoBehaviour
{
    [SerializeField] private bool editorVisibility = true;
    [SerializeField] private bool defaultVisibility = true;
    [SerializeField] private bool iOSVisibility = true;
    [SerializeField] private bool androidVisibility = true;

    public void Awake()
    {
        gameObject.SetActive(androidVisibility);
        
    }
}
