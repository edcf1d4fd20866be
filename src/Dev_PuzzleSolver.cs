/*
 * Rotates the shared puzzle center in two ways: arrow keys turn it every frame, and StartSolving
 * (also on the context menu) runs a coroutine that spins it randomly for at least minSolvingTime
 * seconds and then steers each axis back toward the target angles. The coroutine ends when
 * PuzzleTracker reports the puzzle solved or the game leaves the Playing state. Both paths act on
 * the Transform taken from Entry in Awake, so the keys still work while the coroutine runs.
 * StartSolving stops any earlier solve before starting a new one.
 */
using System.Collections;
using UnityEngine;

public class Dev_PuzzleSolver : MonoBehaviour
{
    [SerializeField]
    private float minSolvingTime = 3;
    [SerializeField]
    private float targetXRotation = 3;
    [SerializeField]
    private float targetYRotation = 3;
    [SerializeField]
    private float targetZRotation = 20;

    [Space]
    [SerializeField]
    private float manualSensitivity = 10;
    [SerializeField]
    private float directionChangeSpeed = 4;

    [Space]
    [SerializeField]
    private KeyCode leftKey = KeyCode.LeftArrow;
    [SerializeField]
    private KeyCode rightKey = KeyCode.RightArrow;
    [SerializeField]
    private KeyCode upKey = KeyCode.UpArrow;
    [SerializeField]
    private KeyCode downKey = KeyCode.DownArrow;

    private Transform puzzleCenter;

    public void Awake()
    {
        puzzleCenter = Entry.Instance.puzzleCenterTransform;
    }

    public void Update()
    {
        ManuallyRotate();
    }

    [ContextMenu("StartSolving")]
    public void StartSolving()
    {
        StopAllCoroutines();
        StartCoroutine(Solve());
    }

    private IEnumerator Solve()
    {
        // Each axis starts spinning in a randomly chosen direction, +1 or -1.
        float verticalSign = Random.value < 0.5f ? 1 : -1;
        float horizontalSign = Random.value < 0.5f ? 1 : -1;
        float deepSign = Random.value < 0.5f ? 1 : -1;
        // The effective signs trail the wanted signs at directionChangeSpeed per second, so a
        // reversal passes smoothly through zero; at speed 4, going from 1 to -1 takes half a
        // second.
        float effectiveVerticalSign = verticalSign;
        float effectiveHorizontalSign = horizontalSign;
        float effectiveDeepSign = deepSign;
        float solvingTime = 0;
        PuzzleTracker puzzleTracker = Entry.Instance.puzzleTracker;

        Vector3 targetRotation = new Vector3(targetXRotation, targetYRotation, targetZRotation);
        GameController gameController = Entry.Instance.gameController;

        while (solvingTime < minSolvingTime || !puzzleTracker.IsPuzzleSolved(targetRotation, true))
        {
            solvingTime += Time.deltaTime;

            // The checks below use Mathf.Abs and Mathf.Sign on these converted angles.
            Vector3 currentRotation = MathG.GetLessThan180Degree(puzzleCenter.eulerAngles);
            // Until minSolvingTime has passed, x and y always turn; z turns only while its angle
            // exceeds the target. After that, each axis turns only while its angle is larger than
            // its target.
            bool toChangeVerticalDirection = solvingTime < minSolvingTime || Mathf.Abs(currentRotation.x) > Mathf.Abs(targetXRotation);
            bool toChangeHorizonalDirection = solvingTime < minSolvingTime || Mathf.Abs(currentRotation.y) > Mathf.Abs(targetYRotation);
            bool toChangeDeepDirection = Mathf.Abs(currentRotation.z) > Mathf.Abs(targetZRotation);

            // After the minimum time, each axis outside its target is pointed back toward zero;
            // for example x at 10 with target 3 sets the sign to -1. Because the test is strict,
            // nothing changes on a frame that lands exactly on minSolvingTime.
            if (solvingTime > minSolvingTime)
            {
                if (Mathf.Abs(currentRotation.x) > Mathf.Abs(targetXRotation))
                    verticalSign = -Mathf.Sign(currentRotation.x);
                if (Mathf.Abs(currentRotation.y) > Mathf.Abs(targetYRotation))
                    horizontalSign = -Mathf.Sign(currentRotation.y);
                if (Mathf.Abs(currentRotation.z) > Mathf.Abs(targetZRotation))
                    deepSign = -Mathf.Sign(currentRotation.z);
            }

            effectiveVerticalSign = Mathf.MoveTowards(effectiveVerticalSign, verticalSign, Time.deltaTime * directionChangeSpeed);
            effectiveHorizontalSign = Mathf.MoveTowards(effectiveHorizontalSign, horizontalSign, Time.deltaTime * directionChangeSpeed);
            effectiveDeepSign = Mathf.MoveTowards(effectiveDeepSign, deepSign, Time.deltaTime * directionChangeSpeed);

            // The step is deltaTime times sensitivity times the effective sign, or zero for an
            // axis that is held still; at 60 fps with sensitivity 10 this is about 0.17 degrees
            // per frame.
            float verticalDegree = Time.deltaTime * manualSensitivity * effectiveVerticalSign * (toChangeVerticalDirection ? 1 : 0);
            float horizontalDegree = Time.deltaTime * manualSensitivity * effectiveHorizontalSign * (toChangeHorizonalDirection ? 1 : 0);
            float deepDegree = Time.deltaTime * manualSensitivity * effectiveDeepSign * (toChangeDeepDirection ? 1 : 0);

            // All three turns use world axes through the center's own position, applied in the
            // order y, x, z.
            puzzleCenter.RotateAround(puzzleCenter.position, Vector3.up, horizontalDegree);
            puzzleCenter.RotateAround(puzzleCenter.position, Vector3.right, verticalDegree);
            puzzleCenter.RotateAround(puzzleCenter.position, Vector3.forward, deepDegree);

            // The state is checked after each frame's wait, so leaving Playing ends the solve on
            // the next frame.
            yield return null;
            if (gameController.CurrentState != GameState.Playing)
                break;
        }
    }

    private void ManuallyRotate()
    {
        float verticalDegree = Time.deltaTime * manualSensitivity * GetVerticaleSign();
        float horizontalDegree = Time.deltaTime * manualSensitivity * GetHorizontalSign();

        // Manual input turns about Vector3.down and Vector3.left, the opposite world axes from the
        // solver.
        puzzleCenter.RotateAround(puzzleCenter.position, Vector3.down, horizontalDegree);
        puzzleCenter.RotateAround(puzzleCenter.position, Vector3.left, verticalDegree);
    }

    /// <summary>
    /// Left is checked first, so holding both left and right gives -1; GetVerticaleSign likewise
    /// favors up.
    /// </summary>
    private float GetHorizontalSign()
    {
        if (Input.GetKey(leftKey))
            return -1;
        if (Input.GetKey(rightKey))
            return 1;

        return 0;
    }

    private float GetVerticaleSign()
    {
        if (Input.GetKey(upKey))
            return -1;
        if (Input.GetKey(downKey))
            return 1;

        return 0;
    }
}
