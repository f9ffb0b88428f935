/*
 * Pairs a language key with a logo sprite. Key has only a getter, so it is set in the Inspector,
 * and LogoController compares it with Game.Instance.Language.
 */
using UnityEngine;
namespace Solitaire
{
    [System.Serializable]
    public class LogoObject
    {

        [SerializeField]
        private string key;

        [SerializeField]
        private Sprite image;

        public string Key
        {
            get
            {
                return key;
            }
        }
        public Sprite Image
        {
            get
            {
                return image;
            }

            set
            {
                image = value;
            }
        }
    }
}
