/*
 * Starts an asynchronous load of the named scene, for UI events.
 */
using UnityEngine;

namespace Solitaire
{
    public class LoaderController : MonoBehaviour
    {
        public void LoadScene(string name)
        {
            ScenesController.LoadSceneAsync(name);
        }
    }
}
