using Solitaire;
using UnityEngine;

namespace Example
{
    public static class GameplaySkills
    {
        /// <summary>The four skills of the Gameplay scene, their using events wired to the controller's skill effects.</summary>
        public static void Create(GameplayController controller, Transform parent)
        {
        }
    }
}
