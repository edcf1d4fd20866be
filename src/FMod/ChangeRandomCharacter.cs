/*
 * Each time the object is enabled, deactivates every listed character and then activates one
 * picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FMod
{
    public class ChangeRandomCharacter : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> characters = new List<GameObject>();

        public void OnEnable()
        {
            SetRandomCharacter();
        }

        public void SetRandomCharacter()
        {
            HideAllCharacters();
            ShowRandomCharacter();
        }

        private void HideAllCharacters()
        {
            foreach (var character in characters)
                character.SetActive(false);
        }

        private void ShowRandomCharacter()
        {
            // The integer overload of Random.Range excludes its maximum, so with 3 characters the
            // id is 0, 1 or 2.
            var characterId = Random.Range(0, characters.Count);
            characters[characterId].SetActive(true);
        }
    }
}
