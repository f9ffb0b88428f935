// The Hidden Objects scene: the round's controller with its list of labels, the hint and its
// pointer, the pause window, the dialogs built from Dialogs.txt, and one area prefab per round
// (Prefabs/Hidden Objects/World W Hidden Objects Area H) that the controller instantiates.
using System.Collections.Generic;
using Solitaire;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityHost;
using static Example.Build;

namespace Example
{
    public static class HiddenObjectsScene
    {
        /// <summary>Labels on the list at once; the controller shows up to six.</summary>
        public const int LabelCount = 6;

        public static void Create()
        {
            for (int w = 1; w <= LoaderScene.WorldCount; w++)
            {
                for (int h = 1; h <= 2; h++)
                {
                    string path = "Prefabs/Hidden Objects/World " + w + " Hidden Objects Area " + h;
                    if (Resources.Load<GameObject>(path) == null) Host.RegisterResource(path, AreaPrefab(w, h));
                }
            }

            HiddenObjectsController controller = Add<HiddenObjectsController>("Hidden Objects");
            Transform root = controller.transform;
            controller.DefaultCursor = Resources.Load<Texture2D>("Textures/Cursor");
            controller.ExtraCursor = Resources.Load<Texture2D>("Textures/Cursor Magnifier");
            controller.HiddenObjectsParentObject = Obj("Area", root);
            controller.NormalAnimationTextColor = Color.white;
            controller.ExtraAnimationTextColor = Color.gray;

            // The pointer moves among the area's objects, so it shares their parent.
            MovingObject pointer = Add<MovingObject>("Hint Pointer", controller.HiddenObjectsParentObject.transform, false);
            pointer.IsDisabledAfterMove = true;
            pointer.DefaultDelayDesableTime = 1f;
            controller.HintMovingObject = pointer;

            // Each label's "Hide" clip ends by going back to the pool and showing the next object.
            Transform list = Obj("Objects List", root).transform;
            for (int i = 1; i <= LabelCount; i++)
            {
                AnimationText label = Add<AnimationText>("Label " + i, list);
                label.Text = label.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
                label.Animator = label.gameObject.AddComponent<Animator>();
                AnimationEvents events = label.gameObject.AddComponent<AnimationEvents>();
                CustomEvent hidden = new CustomEvent { Name = "Hidden", MainEvent = new UnityEvent() };
                hidden.MainEvent.AddListener(() => controller.ReturnAnimationTextToBuffer(label));
                hidden.MainEvent.AddListener(controller.InitializeNextHiddenObject);
                events.Events.Add(hidden);
                label.Animator.AddClipEvent("Hide", 0.5f, "EnableEvent", 0);
                controller.BufferAnimationTexts.Add(label);
            }

            // The hint button: its "Using" clip calls Using, which raises the event that points.
            Button hintButton = Button("Hint", root);
            HiddenObjectsHint hint = hintButton.gameObject.AddComponent<HiddenObjectsHint>();
            hint.BaseCooldownTime = 30f;
            hint.Animator = hintButton.gameObject.AddComponent<Animator>();
            hint.Animator.AddClipEvent("Using", 0.5f, "Using");
            hint.CooldownTimeScaleImage = Add<Image>("Cooldown", hintButton.transform);
            hint.CooldownTimeFillerMove = Add<FillerMove>("Filler", hintButton.transform);
            hint.UsingEvent.MainEvent.AddListener(controller.Hint);
            hintButton.onClick.AddListener(hint.RequestUsing);
            Label("Text", hintButton.transform, "hidden_objects_hint_txt");
            controller.HiddenObjectsHint = hint;

            Button("Menu", root, () => controller.EnablePauseWindow(true));
            Button("Skip", root, controller.Skip);

            PauseWindow(controller);
            Dialogs();
        }

        /// <summary>The dialogs: DialogsCreater builds the rounds' start and end pages from Dialogs.txt.</summary>
        private static void Dialogs()
        {
            DialogsController dialogs = Add<DialogsController>("Dialogs");
            dialogs.Animator = dialogs.gameObject.AddComponent<Animator>();
            dialogs.BackgroundImage = Add<Image>("Background", dialogs.transform, false);
            dialogs.BackgroundImage.gameObject.AddComponent<Window>();
            dialogs.DialogText = Text("Text", dialogs.BackgroundImage.transform);
            Button skip = Button("Skip", dialogs.BackgroundImage.transform, dialogs.SkipDialog);
            Label("Text", skip.transform, "dialog_skip_txt");
            dialogs.SkipButtonObject = skip.gameObject;

            DialogsCreater creater = dialogs.gameObject.AddComponent<DialogsCreater>();
            creater.DialogsController = dialogs;
            creater.DialogsObject = Resources.Load("Dialogs/Dialogs");
            creater.CharactersNames = new List<string> { "MainCharacter", "NPC" };
            creater.CharactersIdentifications = new List<string> { "MainCharacter", "NPC" };
            for (int i = 1; i <= 4 * LoaderScene.WorldCount; i++) creater.Backgrounds.Add(Resources.Load<Sprite>("Textures/Dialog Background " + i));
            creater.BackgroundColor = Color.white;
        }

        /// <summary>
        /// A round's area: eight objects with the round's ids (W1H1 1-8, W1H2 9-16, …). The 4th and
        /// 7th lie in the close-up; the 8th is not searched for.
        /// </summary>
        public static GameObject AreaPrefab(int world, int round)
        {
            int first = ((world - 1) * 2 + round - 1) * 8;
            return Host.Prefab("World " + world + " Hidden Objects Area " + round, root =>
            {
                HiddenObjectsArea area = root.AddComponent<HiddenObjectsArea>();
                CustomButton trigger = Add<CustomButton>("Close-Up Trigger", root.transform);
                trigger.transform.localPosition = new Vector3(400, -200, 0);
                HiddenObjectsCloseUpSpace closeUp = Add<HiddenObjectsCloseUpSpace>("Close-Up", root.transform, false);
                closeUp.HiddenObjectsCloseUpSpaceTriggerObject = trigger.gameObject;
                closeUp.HiddenObjectsCloseUpSpaceHintEffectObject = Obj("Hint Effect", trigger.transform, false);
                trigger.OnClickEvent.AddListener(() => closeUp.SetActive(true));
                trigger.gameObject.AddComponent<BoxCollider2D>();
                // Hovering the trigger shows the magnifier while something in the close-up is left to find.
                ColliderEvenets hover = trigger.gameObject.AddComponent<ColliderEvenets>();
                hover.OnMouseEnterEvent.AddListener(_ => closeUp.EnableExtraCursor(true));
                hover.OnMouseExitEvent.AddListener(_ => closeUp.EnableExtraCursor(false));
                CustomButton close = Add<CustomButton>("Close", closeUp.transform);
                close.gameObject.AddComponent<BoxCollider2D>();
                close.OnClickEvent.AddListener(() => closeUp.SetActive(false));
                area.HiddenObjectsCloseUpSpace = closeUp;

                for (int i = 1; i <= 8; i++)
                {
                    bool inCloseUp = i == 4 || i == 7;
                    HiddenObject hiddenObject = Add<HiddenObject>("Object " + (first + i), inCloseUp ? closeUp.transform : root.transform);
                    hiddenObject.transform.localPosition = new Vector3(100 * i - 450, 60 * (i % 3) - 60, 0);
                    hiddenObject.gameObject.AddComponent<BoxCollider2D>();
                    hiddenObject.Id = first + i;
                    hiddenObject.IsSearched = i != 8;
                    GameObject found = hiddenObject.gameObject;
                    hiddenObject.OnMouseUpAsButtonEvent.AddListener(() => found.SetActive(false));
                    if (inCloseUp)
                    {
                        hiddenObject.HiddenObjectsCloseUpSpace = closeUp;
                        closeUp.HiddenObjects.Add(hiddenObject);
                    }
                    area.HiddenObjects.Add(hiddenObject);
                }
            });
        }
    }
}
