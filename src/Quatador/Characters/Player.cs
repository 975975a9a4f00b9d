/*
 * Holds the player's stats and exposes the first Player to awake as a static instance. Any later
 * copy destroys its whole GameObject.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Quatador.Characters
{
    public class Player : MonoBehaviour
    {
        private static Player instance;
        public static Player Instance => instance;

        [Header("Player Stats")]
        [SerializeField] private PlayerStats _stats;

        private void Awake()
        {
            if (Instance == null)
            {
                instance = this;
                return;
            }

            Destroy(gameObject);
        }

        public PlayerStats Stats => _stats;
    }
}
