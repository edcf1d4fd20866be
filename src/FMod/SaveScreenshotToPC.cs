/*
 * Defines a MonoBehaviour component that declares no members of its own.
 */
namespace FMod {
    public class SaveScreenshotToPC : UnityEngine.MonoBehaviour
    {
    }
}
