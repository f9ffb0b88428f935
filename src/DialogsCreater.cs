/*
 * Rebuilds the dialog pages of a DialogsController from a text asset each time the component is
 * enabled, including in the editor. OnEnable splits the text into entries and starts a new page at
 * each entry containing "World". It reads every other entry as a character name and turns it into
 * show, hide and text steps. Names become identifications through two parallel lists, and
 * identifications become animations. At the end the pages are numbered, and each step gets the
 * shared color and its page's background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
    [ExecuteInEditMode]
    public class DialogsCreater : MonoBehaviour
    {
        [Space]
        [SerializeField] private DialogsController dialogsController;
        [Space]
        [SerializeField] private Object dialogsObject;
        [Space]
        [SerializeField] private List<string> charactersNames;
        [Space]
        [SerializeField] private List<string> charactersIdentifications;
        [Space]
        [SerializeField] private List<Sprite> backgrounds;
        [Space]
        [SerializeField] private Color backgroundColor;

        public DialogsController DialogsController { get => dialogsController; set => dialogsController = value; }
        public Object DialogsObject { get => dialogsObject; set => dialogsObject = value; }
        public List<string> CharactersNames { get => charactersNames; set => charactersNames = value; }
        public List<string> CharactersIdentifications { get => charactersIdentifications; set => charactersIdentifications = value; }
        public List<Sprite> Backgrounds { get => backgrounds; set => backgrounds = value; }
        public Color BackgroundColor { get => backgroundColor; set => backgroundColor = value; }

        private void OnEnable()
        {
            // Hyphens split entries as well as line breaks, and blank entries are dropped. Each
            // remaining entry is treated as either a page header or a character name.
            string[] lines = ((TextAsset)DialogsObject).text.Split(new string[] { "-", "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            DialogPage currentPage = null;
            // Name of the character currently shown on the page; empty means no one is shown yet.
            string lastCharacter = string.Empty;

            int world = -1;
            int hiddenObjectNumeration = -1;
            int stepCounter = 1;

            // Clearing first makes repeated enabling rebuild the pages instead of appending
            // duplicates.
            DialogsController.DialogPages.Clear();


            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("World"))
                {
                    // Closes the previous page by hiding the character still shown, with no text
                    // and both times set to 1.
                    if (lastCharacter != string.Empty)
                    {
                        currentPage.AddDialogStep(new DialogStep(GetDialogAnimation(GetCharacterIdentifications(lastCharacter), false), string.Empty, 1, 1, true));
                    }

                    if (currentPage != null)
                    {
                        DialogsController.DialogPages.Add(currentPage);
                    }

                    currentPage = new DialogPage();
                    currentPage.Key = lines[i];

                    lastCharacter = string.Empty;

                    // Only one character is read at each position, so the world and hidden-object
                    // numbers are single digits. ToInt32 throws if either character is not a
                    // digit.
                    world = System.Convert.ToInt32(lines[i][6].ToString());
                    hiddenObjectNumeration = System.Convert.ToInt32(lines[i][23].ToString());

                    stepCounter = 1;

                    continue;
                }
                else if (lines[i] == lastCharacter)
                {
                    // When the same speaker continues, no animation is played; only the next text
                    // key is added. For world 1, hidden objects 2 and step 3, the key is
                    // world_1_hiddenobjects_2_step_3_txt.
                    currentPage.AddDialogStep(new DialogStep(DialogAnimations.Blank, $"world_{world}_hiddenobjects_{hiddenObjectNumeration}_step_{stepCounter}_txt", 1, 15, true));
                    stepCounter++;

                    continue;
                }
                else if (lastCharacter != string.Empty)
                {
                    // A new speaker first hides the previous one, then shows itself with the text.
                    // Tracing the names A, A, B gives: show A (step 1), blank (step 2), hide A,
                    // show B (step 3), and hide B when the page closes.
                    currentPage.AddDialogStep(new DialogStep(GetDialogAnimation(GetCharacterIdentifications(lastCharacter), false), string.Empty, 1, 1, true));
                    currentPage.AddDialogStep(new DialogStep(GetDialogAnimation(GetCharacterIdentifications(lines[i]), true), $"world_{world}_hiddenobjects_{hiddenObjectNumeration}_step_{stepCounter}_txt", 1, 15, true));
                    lastCharacter = lines[i];
                    stepCounter++;
                }
                else
                {
                    // First speaker of a page. A name line that comes before any header leaves
                    // currentPage null, so the text must start with a header.
                    currentPage.AddDialogStep(new DialogStep(GetDialogAnimation(GetCharacterIdentifications(lines[i]), true), $"world_{world}_hiddenobjects_{hiddenObjectNumeration}_step_{stepCounter}_txt", 1, 15, true));
                    lastCharacter = lines[i];
                    stepCounter++;
                }
            }

            // Hides the last speaker of the final page, as the header branch does for earlier
            // pages.
            if (lastCharacter != string.Empty)
            {
                currentPage.AddDialogStep(new DialogStep(GetDialogAnimation(GetCharacterIdentifications(lastCharacter), false), string.Empty, 1, 1, true));
            }

            if (currentPage != null)
            {
                DialogsController.DialogPages.Add(currentPage);
            }

            for (int i = 0; i < DialogsController.DialogPages.Count; i++)
            {
                DialogsController.DialogPages[i].Id = i + 1;
                for (int a = 0; a < DialogsController.DialogPages[i].DialogSteps.Count; a++)
                {
                    DialogsController.DialogPages[i].DialogSteps[a].StepColor = BackgroundColor;
                    // Page i uses Backgrounds[i] for all of its steps, and page ids start at 1 in
                    // file order.
                    DialogsController.DialogPages[i].DialogSteps[a].StepBackgroundSprite = Backgrounds[i];
                }
            }
        }

        /// <summary>
        /// Returns the show animation when enable is true and the hide animation otherwise. An
        /// empty or unknown identification gives Blank in both cases.
        /// </summary>
        private DialogAnimations GetDialogAnimation(string name, bool enable)
        {
            switch (name)
            {
                case "Character1":
                    if (!enable) return DialogAnimations.Character1Hide;
                    return DialogAnimations.Character1Show;

                case "Character2":
                    if (!enable) return DialogAnimations.Character2Hide;
                    return DialogAnimations.Character2Show;

                case "Character3":
                    if (!enable) return DialogAnimations.Character3Hide;
                    return DialogAnimations.Character3Show;

                case "Character4":
                    if (!enable) return DialogAnimations.Character4Hide;
                    return DialogAnimations.Character4Show;

                case "Character5":
                    if (!enable) return DialogAnimations.Character5Hide;
                    return DialogAnimations.Character5Show;

                case "Character6":
                    if (!enable) return DialogAnimations.Character6Hide;
                    return DialogAnimations.Character6Show;

                case "Character7":
                    if (!enable) return DialogAnimations.Character7Hide;
                    return DialogAnimations.Character7Show;

                case "MainCharacter":
                    if (!enable) return DialogAnimations.MainCharacterHide;
                    return DialogAnimations.MainCharacterShow;

                case "NPC":
                    if (!enable) return DialogAnimations.NPCHide;
                    return DialogAnimations.NPCShow;

                default:
                    return DialogAnimations.Blank;
            }
        }

        /// <summary>
        /// Linear search that returns the identification paired with the first exactly matching
        /// name, or an empty string if no name matches.
        /// </summary>
        private string GetCharacterIdentifications(string name)
        {
            for (int i = 0; i < CharactersNames.Count; i++)
            {
                if (CharactersNames[i] == name)
                {
                    return CharactersIdentifications[i];
                }
            }

            return string.Empty;
        }
    }
}
