/*
 * Holds a static switch, disableNativeRequest, which RequestReview checks first, returning false
 * at once when it is set.
 */
using UnityEngine;

#region NativeReviewRequest

/// <summary>
/// Native review request.
/// </summary>
public class NativeReviewRequest
{
    #region Variables

    public static bool disableNativeRequest = false;

    #endregion Variables

    #region Methods

    public static bool RequestReview()
    {
        if (disableNativeRequest) {
            return false;
        }

        return false;
    }

    #endregion Methods
}

#endregion NativeReviewRequest
