/*
 * Turns single-touch swipes into movement of a point kept between -1 and 1 on each axis. Update
 * reads the first touch as a world point; while the touch is held, each frame's world delta times
 * effectiveSensitivity is added to Position and reported through OnTestPointTranslated. On
 * release, the last swipe velocity, with small axes zeroed, decays linearly to zero over
 * maxInertialTime and keeps moving the point. Position wraps past ±1 to the opposite side.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestPointController : MonoBehaviour
{
    #region Serialized Private Fields
    [SerializeField] private Camera orthogonalCamera;
    [SerializeField] private float effectiveSensitivity;
    [SerializeField] private Vector2 minReleaseVelocity;
    [Space, SerializeField] private bool randomizeAtAwake;
    [SerializeField] private float maxInertialTime = 0.5f;

    [Header("Test"), SerializeField] private float test_number;
    [SerializeField] private Text test_currentVelText;
    [SerializeField] private Text test_CurrentPointText;
    [SerializeField] private Text test_LastPointText;
    [SerializeField] private Text test_InertialVelStartText;
    #endregion

    #region Private Fields
    /// <summary>
    /// True while no glide is running. A release clears it, and OnInertial sets it again once
    /// maxInertialTime has passed.
    /// </summary>
    private bool stopInertialFlag = true;
    private Vector2 currentVelocity;
    private Vector2 lastPoint;
    private Vector2 currentPoint;
    /// <summary>
    /// Records whether a touch was held last frame. Update compares it with this frame's input to
    /// find where a swipe starts and ends.
    /// </summary>
    private bool isHolding = false;

    private float inertialStartTime;
    private Vector2 inertialStartVelocity;
    private Vector2 position;
    private Camera camera;
    #endregion

    #region Public Fields
    public Vector2 NormalizedPosition { get; private set; }
    public Vector2 Position
    {
        get
        {
            return position;
        }
        set
        {
            // Wraps each axis before storing it, then maps -1..1 to 0..1, so x = -0.5 gives a
            // normalized 0.25.
            position = Loop(value);

            float normalizedX = (position.x + 1f) / 2f;
            float normalizedY = (position.y + 1f) / 2f;

            NormalizedPosition = new Vector2(normalizedX, normalizedY);
        }
    }
    #endregion

    #region Events
    public event TestPointTranslatedHandler OnTestPointTranslated;
    #endregion

    #region MonoBehaviour

    public void Awake()
    {
        if (randomizeAtAwake)
        {
            RandomizePosition();
        }

        this.camera = this.orthogonalCamera == null ? Camera.main : this.orthogonalCamera;
    }

    public void RandomizePosition()
    {
        this.Position = new Vector2(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));
    }

    public void Update()
    {
        // Saved before currentPoint is overwritten, so that OnSwipe can take the per-frame delta.
        lastPoint = currentPoint;

        if (GetCurrentWorldPoint(out currentPoint))
        {
            if (isHolding)
            {
                OnSwipe();
            }
            else
            {
                isHolding = true;
                // The first touched frame only resets the velocity and moves nothing, because
                // lastPoint then holds the zero point that was written while no touch was held.
                OnStartSwipe();
            }
        }
        else
        {
            if (isHolding)
            {
                isHolding = false;
                OnEndSwipe();
                // On release, the glide starts from the last swipe velocity and is timed from this
                // moment. OnInertial runs in this same frame.
                inertialStartVelocity = GetInertialStartVelocity(currentVelocity);
                inertialStartTime = Time.time;
                this.stopInertialFlag = false;
                OnInertial();
            }
            else
            {
                OnInertial();
            }
        }
    }

    #endregion

    #region Logic

    private Vector2 GetInertialStartVelocity(Vector2 currentVelocity)
    {
        var velocity = new Vector2();
        // An axis keeps its velocity only above the matching threshold, so a minimum of (0.5, 0.5)
        // turns (2, 0.3) into (2, 0).
        velocity.x = Mathf.Abs(currentVelocity.x) > minReleaseVelocity.x ? currentVelocity.x : 0.0f;
        velocity.y = Mathf.Abs(currentVelocity.y) > minReleaseVelocity.y ? currentVelocity.y : 0.0f;
        return velocity;
    }

    private void OnStartSwipe()
    {
        currentVelocity = Vector2.zero;
    }

    private void OnSwipe()
    {
        var deltaWorldPos = currentPoint - lastPoint;

        // Velocity in world units per second. A frame with a zero deltaTime (time stopped) keeps the
        // last velocity, as dividing by it would give an infinite or NaN value.
        if (Time.deltaTime > 0)
            currentVelocity = deltaWorldPos / Time.deltaTime;

        TranslateTestPoint(deltaWorldPos);
    }

    private void OnEndSwipe()
    {

    }

    private void OnInertial()
    {
        if(stopInertialFlag)
        {
            return;
        }

        var inertialTime = Time.time - inertialStartTime;

        // With maxInertialTime 0.5, the speed is half the start speed 0.25 s after release and
        // zero from 0.5 s on, because Lerp clamps its fraction to 1.
        currentVelocity = Vector2.Lerp(inertialStartVelocity, Vector2.zero, inertialTime / maxInertialTime);

        TranslateTestPoint(currentVelocity * Time.deltaTime);

        // The glide stops only after the time passes the limit, so the last glide frame moves by
        // zero.
        if (inertialTime > maxInertialTime)
        {
            this.stopInertialFlag = true;
        }
    }

    private void TranslateTestPoint(Vector2 deltaWorlPosition)
    {
        var newPos = deltaWorlPosition * this.effectiveSensitivity;
        Position += newPos;

        // Listeners receive the scaled delta from before the wrap, not the change in Position.
        OnTestPointTranslated?.Invoke(newPos);
    }

    private float Loop(float v)
    {
        // Wraps by the fractional part: 1.3 becomes -0.7, and -1.3 becomes 0.7 because C# % keeps
        // the sign of the dividend. Exactly 2.0 becomes -1.0. Values within ±1, including the
        // ends, pass unchanged.
        if (v > 1.0f)
        {
            return -1.0f + v % 1.0f;
        }
        else if (v < -1.0f)
        {
            return 1.0f + v % 1.0f;
        }
        else
        {
            return v;
        }
    }

    private Vector2 Loop(Vector2 vector2)
    {
        return new Vector2(Loop(vector2.x), Loop(vector2.y));
    }

    #region Input

    private bool GetCurrentWorldPoint(out Vector2 point)
    {
        return GetCurrentTouchWorldPoint(out point);
    }

    private bool GetCurrentMouseWorlPoint(out Vector2 point)
    {
        if (Input.GetMouseButton(0))
        {
            point = ScreenPointToWorldPoint(Input.mousePosition);
            return true;
        }
        else
        {
            point = Vector2.zero;
            return false;
        }
    }

    private bool GetCurrentTouchWorldPoint(out Vector2 point)
    {
        bool getTouch = false;
        Touch touch = new Touch();

        if (Input.touchCount > 0)
        {
            touch = Input.touches[0];

            // A touch in its Ended or Canceled phase counts as released, so the swipe ends in the
            // frame the finger lifts.
            getTouch = touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended;
        }

        if (getTouch)
        {
            point = ScreenPointToWorldPoint(touch.position);
            return true;
        }
        else
        {
            point = Vector2.zero;
            return false;
        }
    }

    private Vector2 ScreenPointToWorldPoint(Vector3 screenPoint)
    {
        var world = this.camera.ScreenToWorldPoint(screenPoint);
        world.z = 0;

        return world;
    }

    #endregion

    #region Debug

    private void UpdateDebugInfo()
    {
        test_currentVelText.text = currentVelocity.ToString();
        test_CurrentPointText.text = currentPoint.ToString();
        test_LastPointText.text = lastPoint.ToString();
        test_InertialVelStartText.text = inertialStartVelocity.ToString();
    }

    #endregion
    #endregion

    #region Events Handler Declaration

    public delegate void TestPointTranslatedHandler(Vector2 delta);

    #endregion
}
