/*
 * SetActiveExtend calls SetActive only when activeSelf differs from the requested state, so asking
 * for the current state does nothing.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static void SetActiveExtend(this GameObject gameObject, bool active)
    {
        if (active)
        {
            if (!gameObject.activeSelf) gameObject.SetActive(true);
        }
        else
        {
            if (gameObject.activeSelf) gameObject.SetActive(false);
        }
    }
}
