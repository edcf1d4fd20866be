/*
 * Watches the puzzle's rotation and ends the game once the rotation has stayed close enough to the
 * target orientation for a minimum time. Tracking starts in Awake if a game is already playing and
 * again on every new game, but a guard keeps only one tracking coroutine alive. The coroutine
 * waits an initial delay, then alternates between waiting for a solved pose and timing how long
 * that pose holds.
 */
using System.Collections;
using UnityEngine;

public class PuzzleTracker : MonoBehaviour
{
    [SerializeField]
    private Vector3 targetRotation = new Vector3(3f, 3f, 45f);

    [SerializeField]
    private Vector3 maxMagnitudeVector = new Vector3(10f, 0f);

    [SerializeField]
    private float delayTracking = 1f;

    [SerializeField]
    private float minStayingTime = 0.5f;

    private Coroutine trackerCoroutine;

    private Transform puzzleCenter;

    private float maxMagnitude;

    public void Awake()
    {
        puzzleCenter = Entry.Instance.puzzleCenterTransform;
        maxMagnitude = maxMagnitudeVector.magnitude;

        if (Entry.Instance.gameController.CurrentState == GameState.Playing)
        {
            StartTracking();
        }

        GameController.OnStartNewGame += GameController_OnStartNewGame;
    }

    public void OnDestroy()
    {
        GameController.OnStartNewGame -= GameController_OnStartNewGame;
    }

    private void GameController_OnStartNewGame(GameState lastState)
    {
        StartTracking();
    }

    private void StartTracking()
    {
        if (trackerCoroutine == null)
        {
            trackerCoroutine = StartCoroutine(TrackPuzzle());
        }
    }

    private IEnumerator TrackPuzzle()
    {
        yield return new WaitForSeconds(delayTracking);
        var isSolved = false;

        while (!isSolved)
        {
            // Wait for solved
            while (!IsPuzzleSolved(targetRotation, false))
            {
                yield return null;
            }

            // Solved, double check
            yield return null;
            // The pose must hold continuously; if it leaves the target before minStayingTime has
            // accumulated, the outer loop goes back to waiting.
            float t = Time.deltaTime;

            while (IsPuzzleSolved(targetRotation, false))
            {
                yield return null;
                t += Time.deltaTime;

                if (t >= minStayingTime)
                {
                    isSolved = true;
                    break;
                }
            }
        }

        Entry.Instance.gameController.EndGame();
        // The handle is cleared so the next game start can launch a new tracker.
        trackerCoroutine = null;
    }

    public bool IsPuzzleSolved(Vector3 targetRotation, bool ignoreMagnitue)
    {
        // Unity reports Euler angles from 0 to 360, so they are wrapped to -180 to 180 first; 350
        // degrees becomes -10 and counts as near zero.
        var eulerAngles = MathG.GetLessThan180Degree(puzzleCenter.eulerAngles);
        if (!ignoreMagnitue && eulerAngles.magnitude > maxMagnitude)
        {
            return false;
        }

        // With the default fields, (2, 1, 5) has a magnitude of about 5.5, within 10, and each
        // axis is within (3, 3, 45), so it counts as solved. (0, 0, 20) fails the magnitude test
        // even though z is within 45.
        return Mathf.Abs(eulerAngles.x) <= Mathf.Abs(targetRotation.x) && Mathf.Abs(eulerAngles.y) <= Mathf.Abs(targetRotation.y) && Mathf.Abs(eulerAngles.z) <= Mathf.Abs(targetRotation.z);
    }
}
