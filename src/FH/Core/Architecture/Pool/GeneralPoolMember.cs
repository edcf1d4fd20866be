using System;
using UnityEngine;

namespace FH.Core.Architecture.Pool
{
    /// <summary>
    /// An object that a MultiPrototypesPool hands out; copies keep the id of their prototype.
    /// </summary>
    public class GeneralPoolMember : MonoBehaviour
    {
        [SerializeField]
        private int prototypeId;

        internal Func<bool> returnToPool;

        public int PrototypeId => prototypeId;

        /// <summary>
        /// False for an object that no pool handed out, or one already back.
        /// </summary>
        public bool TryReturnToPool()
        {
            return returnToPool != null && returnToPool();
        }
    }
}
