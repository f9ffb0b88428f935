// The Gameplay scene's four skills (GameplaySkill): each with its emerge level, cooldown (counted in
// cards collected), lock, cooldown face, description window from the strings, its click
// (RequestUsing), the "Using" clip event of its use animations, and its using event wired to the
// controller's skill effect.
using System.Collections.Generic;
using Solitaire;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static class GameplaySkills
    {
        /// <summary>How many cards the remove-random-cards skill (Id 3) takes off the field.</summary>
        public const int RemovedCardsCount = 3;

        /// <summary>The four skills of the Gameplay scene, their using events wired to the controller's skill effects.</summary>
        public static void Create(GameplayController controller, Transform parent)
        {
            // Skill K emerges on world 1 level K, where the store shows its item.
            Skill(controller, parent, 1, 1, 1, 5, controller.ShuffleAllCards);
            Skill(controller, parent, 2, 1, 2, 6, controller.EnableDestroyEffect);
            Skill(controller, parent, 3, 1, 3, 8, () => controller.RemoveRandomCards(RemovedCardsCount));
            Skill(controller, parent, 4, 1, 4, 4, controller.UnlockAllBlockedCards);
        }

        private static void Skill(GameplayController controller, Transform parent, int id, int world, int level, int cooldown, UnityAction effect)
        {
            GameObject root = Obj("Skill " + id, parent);
            root.transform.localPosition = new Vector3(420 + 120 * (id - 1), -430, 0);
            GameplaySkill skill = root.AddComponent<GameplaySkill>();
            skill.Id = id;
            skill.WorldForEmerged = world;
            skill.LevelForEmerged = level;
            skill.BaseCooldownTime = cooldown;

            // The click asks for the use; the use animations call Using from their clip.
            root.AddComponent<Image>();
            // The description shows while the pointer is over the skill's collider.
            root.AddComponent<BoxCollider2D>();
            root.AddComponent<Button>().onClick.AddListener(skill.RequestUsing);
            skill.Animator = root.AddComponent<Animator>();
            skill.Animator.AddClipEvent("Using", 0.3f, "Using");
            skill.Animator.AddClipEvent("Using With Extra", 0.3f, "Using");

            skill.LockObject = Obj("Lock", root.transform, false);

            skill.CooldownTimeObject = Obj("Cooldown", root.transform);
            skill.CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f;
            skill.CooldownTimeScaleImage = Add<Image>("Scale", skill.CooldownTimeObject.transform);
            skill.CooldownTimeScaleImage.type = Image.Type.Filled;
            skill.CooldownTimeFillerMove = Add<FillerMove>("Filler", skill.CooldownTimeObject.transform);
            FillMoveObject hand = new FillMoveObject();
            hand.MainObject = Obj("Hand", skill.CooldownTimeFillerMove.transform);
            hand.FinishRotation = Vector3.forward * -360f;
            skill.CooldownTimeFillerMove.FillmoveObjects = new List<FillMoveObject> { hand };

            skill.DescriptionWindowObject = Window("Description", root.transform);
            Label("Name", skill.DescriptionWindowObject.transform, "skill_" + id + "_name");
            Label("Text", skill.DescriptionWindowObject.transform, "skill_" + id + "_description");

            skill.UsingEvent = new CustomEvent();
            skill.UsingEvent.Name = "Skill " + id + " Using";
            skill.UsingEvent.MainEvent = new UnityEvent();
            skill.UsingEvent.MainEvent.AddListener(effect);

            controller.Skills.Add(skill);
        }
    }
}
