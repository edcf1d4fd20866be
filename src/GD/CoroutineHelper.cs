using System;
using System.Collections;
using UnityEngine;

namespace GD
{
    public static class CoroutineHelper
    {
        /// <summary>
        /// Reports progress from 0 to 1 once a frame over duration seconds, always ending with 1.
        /// </summary>
        public static IEnumerator DoFor(Action<float> onProgress, float duration)
        {
            float time = 0;
            while (time < duration)
            {
                onProgress(time / duration);
                yield return null;
                time += Time.deltaTime;
            }

            onProgress(1);
        }
    }
}
