/*
 * Each LateUpdate copies a transform's local position into the grid data's TestPoint, whose setter
 * raises OnTestPointChanged.
 */
using UnityEngine;

public class DumbTestPointController : MonoBehaviour
{
    [SerializeField] private WordGridData gridData;
    [SerializeField] private Transform testPointTransform;

    // Update is called once per frame
    public void LateUpdate()
    {
        this.gridData.TestPoint = this.testPointTransform.localPosition;
    }
}
