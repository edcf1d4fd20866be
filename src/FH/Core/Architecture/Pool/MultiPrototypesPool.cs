using System.Collections.Generic;
using UnityEngine;

namespace FH.Core.Architecture.Pool
{
    /// <summary>
    /// Keeps copies of several prototypes, each by its PrototypeId. A member taken is an active copy;
    /// a member given back is hidden until it is taken again.
    /// </summary>
    public class MultiPrototypesPool<T> where T : GeneralPoolMember
    {
        private Dictionary<int, T> prototypes = new Dictionary<int, T>();

        private Dictionary<int, Stack<T>> freeMembers = new Dictionary<int, Stack<T>>();

        public void PushPrototype(T prototype)
        {
            prototypes.Add(prototype.PrototypeId, prototype);
            freeMembers.Add(prototype.PrototypeId, new Stack<T>());
        }

        public bool ContainsPrototype(int id)
        {
            return prototypes.ContainsKey(id);
        }

        public T Take(int prototypeId)
        {
            Stack<T> free = freeMembers[prototypeId];
            T member = free.Count > 0 ? free.Pop() : Object.Instantiate(prototypes[prototypeId]);
            member.returnToPool = () => GiveBack(member);
            member.gameObject.SetActive(true);
            return member;
        }

        /// <summary>
        /// False when the member is already back.
        /// </summary>
        public bool GiveBack(T member)
        {
            Stack<T> free = freeMembers[member.PrototypeId];
            if (free.Contains(member))
                return false;

            member.gameObject.SetActive(false);
            free.Push(member);
            return true;
        }
    }
}
