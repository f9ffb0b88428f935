/*
 * Disables the attached Camera while the application lacks focus and re-enables it when focus
 * returns. Awake replaces the serialized camera with the Camera component on this object, so the
 * object must have one.
 */
using UnityEngine;
namespace Solitaire
{
    public class MainCameraController : MonoBehaviour
    {

        [SerializeField]
        private Camera currentCamera;

        public Camera CurrentCamera
        {
            get
            {
                return currentCamera;
            }
            private set
            {
                currentCamera = value;
            }
        }

        private void Awake()
        {
            CurrentCamera = gameObject.GetComponent<Camera>();
        }

        private void OnApplicationFocus(bool focus)
        {
            CurrentCamera.enabled = focus;
        }
    }
}
