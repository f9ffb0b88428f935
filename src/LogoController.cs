/*
 * Sets a logo Image for the current language. Start first applies the Inspector logo whose Key
 * equals Game.Instance.Language. LoadLogo may then replace it with a gameLogo.png read through WWW
 * from that language's folder under Application.dataPath/Resources/Localization. A loaded sprite
 * is kept in CurrentLogo, and when CurrentLogo is already set the coroutine only reapplies it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Solitaire
{
    public class LogoController : MonoBehaviour
    {

        [HideInInspector]
        private Sprite currentLogo;

        [SerializeField]
        private List<LogoObject> logos;

        [Space]
        [SerializeField]
        private Image currentImage;
        public Sprite CurrentLogo
        {
            get
            {
                return currentLogo;
            }

            set
            {
                currentLogo = value;
            }
        }

        public List<LogoObject> Logos
        {
            get
            {
                return logos;
            }

            set
            {
                logos = value;
            }
        }

        public Image CurrentImage
        {
            get
            {
                return currentImage;
            }

            set
            {
                currentImage = value;
            }
        }

        private void Start()
        {
            // The loop has no break, so if several entries match, the last one wins; with no match
            // the Image keeps its current sprite.
            for (int i = 0; i < Logos.Count; i++)
            {
                if (Logos[i].Key == Game.Instance.Language)
                {
                    CurrentImage.sprite = Logos[i].Image;
                }
            }

            StartCoroutine(LoadLogo());
        }

        private IEnumerator LoadLogo()
        {
            if (CurrentLogo != null)
            {
                CurrentImage.sprite = CurrentLogo;
            }
            else
            {
                // If the folder or the file is missing, the sprite from the Inspector list stays
                // in place.
                if (System.IO.Directory.Exists(Application.dataPath + "/Resources/Localization/" + Game.Instance.Language + "/"))
                {
                    string urlPath = Application.dataPath + "/Resources/Localization/" + Game.Instance.Language + "/gameLogo.png";
                    if (System.IO.File.Exists(urlPath))
                    {
                        // Even a file URL loads asynchronously, so the request is waited for.
                        WWW image = new WWW("file:///" + urlPath);
                        yield return image;
                        // The sprite covers the whole texture, with its pivot at the bottom-left
                        // corner and 10 pixels per unit.
                        CurrentLogo = Sprite.Create(image.texture, new Rect(0, 0, image.texture.width, image.texture.height), new Vector2(0, 0), 10);
                        CurrentImage.sprite = CurrentLogo;
                        // The request is disposed only after the sprite has been made from its
                        // texture.
                        image.Dispose();
                    }

                }
            }
        }

    }
}
