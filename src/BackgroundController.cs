/*
 * Picks the background sprite for the current profile level when the object starts and each time
 * it is enabled. In glossary mode it finds the area glossary whose Id matches the current world,
 * looks up the level number there, passes the result through the backgrounds glossary and converts
 * it to a list index. Otherwise the index comes straight from the level number, with one
 * background for each half world of levels.
 */
namespace Solitaire
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    public class BackgroundController : MonoBehaviour
    {
        #region Fields
        [Space]
        [SerializeField] private Image bakcgroundImage;
        [Space]
        [SerializeField] private List<Sprite> backgrounds;
        [Space]
        [SerializeField] private Glossary backgroundsGlossary;
        [Space]
        [SerializeField] private List<Glossary> areasGlossary;
        [Space]
        [SerializeField] private bool useGlossary;
        #endregion

        #region Properties
        public Image BackgroundImage
        {
            get
            {
                return bakcgroundImage;
            }

            set
            {
                bakcgroundImage = value;
            }
        }
        public List<Sprite> Backgrounds
        {
            get
            {
                return backgrounds;
            }

            set
            {
                backgrounds = value;
            }
        }
        public Glossary BackgroundsGlossary
        {
            get
            {
                return backgroundsGlossary;
            }

            set
            {
                backgroundsGlossary = value;
            }
        }
        public List<Glossary> AreasGlossary
        {
            get
            {
                return areasGlossary;
            }

            set
            {
                areasGlossary = value;
            }
        }
        public bool UseGlossary
        {
            get
            {
                return useGlossary;
            }

            set
            {
                useGlossary = value;
            }
        }
        #endregion

        #region Methods
        private void Start()
        {
            if (UseGlossary)
            {
                for (int i = 0; i < AreasGlossary.Count; i++)
                {
                    // Only the first area with a matching Id is used; if none matches, the sprite
                    // is left unchanged.
                    if (AreasGlossary[i].Id == ProfilesController.Instance.CurrentProfile.CurrentWorld)
                    {
                        BackgroundImage.sprite = Backgrounds[(System.Convert.ToInt32(BackgroundsGlossary.GetValue(AreasGlossary[i].GetValue(ProfilesController.Instance.CurrentProfile.CurrentLevel.ToString()))))];
                        break;
                    }
                }
            }
            else
            {
                // Integer division: with LevelInWorldCount 20 the divisor is 10, so levels 1 to 10
                // use Backgrounds[0], 11 to 20 use [1] and 21 uses [2]; LevelInWorldCount must be
                // at least 2, or the divisor is 0 and this throws.
                BackgroundImage.sprite = Backgrounds[(ProfilesController.Instance.CurrentProfile.CurrentLevel-1) / (Game.Instance.LevelInWorldCount/2)];
            }
        }

        /// <summary>
        /// OnEnable runs before Start on first activation, so both set the same sprite then; later
        /// re-enables refresh it after the level has changed.
        /// </summary>
        private void OnEnable()
        {
            if (UseGlossary)
            {
                for (int i = 0; i < AreasGlossary.Count; i++)
                {
                    if (AreasGlossary[i].Id == ProfilesController.Instance.CurrentProfile.CurrentWorld)
                    {
                        BackgroundImage.sprite = Backgrounds[(System.Convert.ToInt32(BackgroundsGlossary.GetValue(AreasGlossary[i].GetValue(ProfilesController.Instance.CurrentProfile.CurrentLevel.ToString()))))];
                        break;
                    }
                }
            }
            else
            {
                BackgroundImage.sprite = Backgrounds[(ProfilesController.Instance.CurrentProfile.CurrentLevel - 1) / (Game.Instance.LevelInWorldCount / 2)];
            }
        }
        #endregion
    }
}
