/*
 * UI element for one skill that keeps its lock, charge count and cooldown in step with the current
 * profile. Awake and Initialize unlock the skill once its emergence level is open and the profile
 * marks it as achieved; on that very level, Initialize also grants it. RequestUsing plays a Using
 * animation, and Using fires UsingEvent and spends a charge; when charges reach 0, the cooldown
 * starts at BaseCooldownTime. DecreaseCooldownTime counts the cooldown down one step per call, and
 * ResetState refills the charges to 1, or to 2 with the matching item, when it reaches 0. Hovering
 * shows a description window after a delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Solitaire
{
    public class GameplaySkill : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Keys every profile lookup for this skill: emergence state, cooldown, charge count, and
        /// the item whose ownership lets the charges refill to 2.
        /// </summary>
        [SerializeField] private int id;

        /// <summary>
        /// Together with levelForEmerged, names the level whose open state decides whether the
        /// skill can be unlocked.
        /// </summary>
        [Space, SerializeField] private int worldForEmerged;
        [Space, SerializeField] private int levelForEmerged;

        [Space, SerializeField] private int baseCooldownTime;
        /// <summary>
        /// Remaining cooldown, where 0 means ready. Assign it through CurrentCooldownTime so that
        /// both fill displays stay in sync.
        /// </summary>
        [SerializeField] private int currentCooldownTime; 

        [Space, SerializeField] private bool isLock;
        /// <summary>
        /// When true, RequestUsing and Using skip the window, lock, cooldown and charge checks, and
        /// Using does not spend a charge.
        /// </summary>
        [Space, SerializeField] private bool isForceClick;
        //Оюъекты
        [Space, SerializeField] private Animator animator;
        [Space, SerializeField] private GameObject lockObject;
        [Space, SerializeField] private GameObject descriptionWindowObject;
        [Space, SerializeField] private GameObject cooldownTimeObject;
        [Space, SerializeField] private Image cooldownTimeScaleImage;
        [Space, SerializeField] private FillerMove cooldownTimeFillerMove;

        [Space, SerializeField] private CustomEvent usingEvent;

        /// <summary>
        /// Holds the pending hover coroutine. A non-null value blocks starting another one, and
        /// only the exit handlers clear it.
        /// </summary>
        [Space, HideInInspector] private Coroutine displayDescriptionWindowCoroutine;

        //Геттеры и сеттеры
        public int Id { get { return id; } set { id = value; } }
        public int WorldForEmerged { get { return worldForEmerged; } set { worldForEmerged = value; } }
        public int LevelForEmerged { get { return levelForEmerged; } set { levelForEmerged = value; } }

        public int BaseCooldownTime { get { return baseCooldownTime; } set { baseCooldownTime = value; } }
        public int CurrentCooldownTime
        {
            get { return currentCooldownTime; }
            set
            {
                currentCooldownTime = value;

                // Fill shows the fraction of cooldown elapsed: with BaseCooldownTime 4 and 1 left,
                // 1 - 1/4 gives 0.75, and at 0 the fill is full. The float cast keeps the division
                // from truncating.
                CooldownTimeScaleImage.fillAmount = 1f -  (float)CurrentCooldownTime / BaseCooldownTime;

                CooldownTimeFillerMove.SetFillAmount(1f - (float)CurrentCooldownTime / BaseCooldownTime);
            }
        }

        public bool IsLock { get { return isLock; } set { isLock = value; } }
        public bool IsForceClick { get { return isForceClick; } set { isForceClick = value; } }
        

        public Animator Animator { get { return animator; } set { animator = value; } }
        public GameObject LockObject { get { return lockObject; } set { lockObject = value; } }
        public GameObject DescriptionWindowObject { get { return descriptionWindowObject; } set { descriptionWindowObject = value; } }
        public GameObject CooldownTimeObject { get { return cooldownTimeObject; } set { cooldownTimeObject = value; } }
        public Image CooldownTimeScaleImage { get { return cooldownTimeScaleImage; } set { cooldownTimeScaleImage = value; } }
        public FillerMove CooldownTimeFillerMove { get { return cooldownTimeFillerMove; } set { cooldownTimeFillerMove = value; } }

        public CustomEvent UsingEvent { get { return usingEvent; } set { usingEvent = value; } }

        public Coroutine DisplayDescriptionWindowCoroutine { get { return displayDescriptionWindowCoroutine; } set { displayDescriptionWindowCoroutine = value; } }

        //Методы 

        private void Awake()
        {
            //Если уровень на котором появляется скилл уже пройден
            if (ProfilesController.Instance.CurrentProfile.GetLevelData(WorldForEmerged, LevelForEmerged).IsOpen)
            {
                // If the emergence level is open, the lock follows the profile's achieved flag. An
                // achieved skill with a stored cooldown above 0 takes that cooldown and the
                // cooldown rotation.
                AchievedObject skillData = ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(Id);

                IsLock = !skillData.Achieved;
                if (!skillData.Achieved)
                {
                    LockObject.SetActive(true);
                }
                else
                {
                    if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(Id) > 0)
                    {
                        CurrentCooldownTime = ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(Id);
                        // A rotation of (90, 180, 0) marks a skill on cooldown and (90, 0, 0) a
                        // ready one; the other methods use the same two rotations.
                        CooldownTimeObject.transform.localEulerAngles = CurrentCooldownTime > 0 ? (Vector3.right * 90f + Vector3.up * 180f) : Vector3.right * 90f;
                    }
                }
            }
            else
            {
                IsLock = true;
                LockObject.SetActive(true);
            }
        }

        /// <summary>
        /// Unlike Awake, this reloads the cooldown even when it is 0, and on an achieved skill it
        /// fires the event named for its Id, e.g. "Skill 3 Achieved" for Id 3. A skill whose level
        /// is open but that is neither achieved nor current keeps the state it already had.
        /// </summary>
        public void Initialize()
        {
            //Если уровень на котором появляется скилл уже пройден
            if (ProfilesController.Instance.CurrentProfile.GetLevelData(WorldForEmerged, LevelForEmerged).IsOpen)
            {
                //Если скилл уже открыт
                if (ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(Id).Achieved)
                {
                    IsLock = false;
                    LockObject.SetActive(false);
                    CurrentCooldownTime = ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(Id);
                    CooldownTimeObject.transform.localEulerAngles = CurrentCooldownTime > 0 ? (Vector3.right * 90f + Vector3.up * 180f): Vector3.right * 90f;
                    //Событие, при восстановлении использования скилла
                    GameplayController.Instance.InvokeGameplayEvent("Skill " + Id + " Achieved");
                }
                //Если уровень на котором появляется скилл
                else if ((ProfilesController.Instance.CurrentProfile.CurrentWorld == WorldForEmerged) && (ProfilesController.Instance.CurrentProfile.CurrentLevel == LevelForEmerged))
                {
                    IsLock = false;
                    LockObject.SetActive(false);
                    // On first unlock at the emergence level, the cooldown is 0 and the profile
                    // records the skill as achieved, so later calls take the branch above.
                    CurrentCooldownTime = 0;
                    ProfilesController.Instance.CurrentProfile.SetSkillEmergedStateWitId(Id, true);
                    //Звук про получении скилла
                    AudioController.Instance.PlaySound(AudioKeys.SkillReset);
                    //Анимация появления скилла
                    PlayAnimation("Emerging");
                }
            }
            else
            {
                IsLock = true;
                LockObject.SetActive(true);
            }
        }

        /// <summary>
        /// The cooldown goes to 0 and the charge count is set outright, not incremented. It becomes
        /// 2 if the item with this Id is owned and at least 1 charge remains; otherwise it becomes
        /// 1 and the recovery sound and animation play. Example: with the item owned and 1 charge,
        /// the count becomes 2 silently; with no item and 0 charges, it becomes 1 with Recovery.
        /// </summary>
        public void ResetCooldownTime()
        {
            CurrentCooldownTime = 0;
            CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f;
            //Если на активен соответствующий ему предмет и количество доступных использований скила >=1
            if ((ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id).Achieved) && (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) >= 1))
            {
                ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 2);
            }
            //Если не активен предмет или количество доступных использований скила <1
            else
            {
                ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 1);
                //Звук про перезагрузке скилла
                AudioController.Instance.PlaySound(AudioKeys.SkillReset);
                //Анимация восстановления скилла
                PlayAnimation("Recovery");
            }
            //Сохранение данных о состоянии Cooldown
            ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(Id, CurrentCooldownTime);
            // Writes the cleared cooldown and the new count to storage; DecreaseCooldownTime
            // updates the profile without saving.
            ProfilesController.Instance.SaveProfilesData();
        }
        /// <summary>
        /// Restores the ready rotation and plays the recovery effects only when a cooldown is
        /// pending; it changes neither the cooldown nor the charges.
        /// </summary>
        public void ResetUsage()
        {
                CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f;

                if(CurrentCooldownTime != 0)
                {   
                    //Звук про перезагрузке скилла 
                    AudioController.Instance.PlaySound(AudioKeys.SkillReset);
                    //Анимация восстановления скилла
                    PlayAnimation("Recovery");
                }
        }

        /// <summary>
        /// While cooldown remains, only the rotation is refreshed. Once the cooldown is 0 and no
        /// charges are left, charges refill to 2 with the item or 1 without, with sound and
        /// animation. If charges are left at 0 cooldown, nothing happens.
        /// </summary>
        public void ResetState()
        {
            if (CurrentCooldownTime > 0)
            {
                CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f + Vector3.up * 180f;
            }
            else
            {
                if(ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) == 0)
                {
                    CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f;
                    //Если на активен соответствующий ему предмет
                    if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id).Achieved)
                    {
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 2);
                    }
                    //Если не активен предмет
                    else
                    {
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 1);
                    }
                    //Звук про перезагрузке скилла 
                    AudioController.Instance.PlaySound(AudioKeys.SkillReset);
                    //Анимация восстановления скилла
                    PlayAnimation("Recovery");
                }
            }
        }

        public void ResetStateAfterTutorial()
        {
            if (CurrentCooldownTime > 0)
            {
                // Reassigning the same value reruns the property setter, which redraws both fill
                // displays.
                CurrentCooldownTime = CurrentCooldownTime;
                CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f + Vector3.up * 180f;
            }
            else
            {
                // Follows the same refill rule as ResetCooldownTime, but saves nothing.
                CooldownTimeObject.transform.localEulerAngles = Vector3.right * 90f;
                //Если на активен соответствующий ему предмет  и количество доступных использований скила >=1
                if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id).Achieved && (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) >= 1))
                {
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 2);
                }
                //Если не активен предмет
                else
                {
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, 1);
                    //Звук про перезагрузке скилла 
                    AudioController.Instance.PlaySound(AudioKeys.SkillReset);
                    //Анимация восстановления скилла
                    PlayAnimation("Recovery");
                }
            }
        }
        /// <summary>
        /// Ticks only while a cooldown is pending and every charge is spent, and returns whether it
        /// ticked. Example: cooldown 1 with 0 charges drops to 0, and ResetState then refills the
        /// charges. Only the in-memory profile is updated.
        /// </summary>
        public bool DecreaseCooldownTime()
        {
            if ((CurrentCooldownTime != 0)&& (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) == 0))
            {
                CurrentCooldownTime -= 1;

                ResetState();

                ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(Id, CurrentCooldownTime);

                return true;
            }
            else
            {
                return false;
            }
        }

        public void PlayAnimation(string name)
        {
            // Enabling the Animator first lets Play run even if the component had been switched
            // off.
            Animator.enabled = true;
            Animator.Play(name);
        }
        /// <summary>
        /// Does nothing unless started with StartCoroutine; WaitForSeconds makes the delay follow
        /// scaled game time.
        /// </summary>
        public IEnumerator PlaAnimationWithDelay(string name, float delay)
        {
            yield return new WaitForSeconds(delay);

            PlayAnimation(name);

            
        }

        /// <summary>
        /// Only checks and starts an animation; it spends nothing. Both fills are zeroed at once.
        /// More than 1 charge plays "Using With Extra", otherwise "Using".
        /// </summary>
        public void RequestUsing() // срабатывает только по анимации
        {
            if ((!Game.Instance.AnyWindowActive && !IsLock) || (IsForceClick))
            {
                if ((CurrentCooldownTime == 0 && (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) > 0)) || (IsForceClick))
                {
                    CooldownTimeScaleImage.fillAmount = 0f;

                    CooldownTimeFillerMove.SetFillAmount(0f);

                    if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) > 1)
                    {
                        PlayAnimation("Using With Extra");
                    }
                    else
                    {
                        PlayAnimation("Using");
                    }
                }
            }
        }
        /// <summary>
        /// Charges are re-read after the decrement. Example: 2 charges go to 1 with no cooldown; 1
        /// goes to 0, which sets the cooldown to BaseCooldownTime and saves the profile.
        /// </summary>
        public void Using() // срабатывает только по анимации
        {
            if ((ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) > 0) || (IsForceClick))
            {
                AudioController.Instance.PlaySound(AudioKeys.SkillUsed);

                //если мы запускаем принудительное срабатывание скила 
                if (IsForceClick)
                {
                    //Проигрывание скила
                    UsingEvent.MainEvent.Invoke();
                }
                //если надо обычная логическая цепоочка выполнения
                else
                {
                    UsingEvent.MainEvent.Invoke();

                    //Уменьшение количества userCount на один
                    ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(Id, ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) - 1);
                    //Если количество userCount == 0
                    if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(id) == 0)
                    {
                        //Cooldown time устанавливается на bseCooldownTime 
                        CurrentCooldownTime = BaseCooldownTime;
                        //Сохранение данных о cooldownTime в после выполнения одного хода!
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(Id, CurrentCooldownTime);
                        ProfilesController.Instance.SaveProfilesData();
                    }
                }
            }
        }

        /// <summary>
        /// Waits 0.75 seconds of scaled time before showing the window; the exit handlers stop it
        /// if the pointer leaves first.
        /// </summary>
        private IEnumerator DisplayDiscriptionWindow()
        {
            yield return new WaitForSeconds(0.75f);
            DescriptionWindowObject?.SetActive(true);
        }

        private void OnMouseEnter()
        {
            // The handle check prevents stacked delayed shows. The handle is not cleared when the
            // coroutine finishes, so another show needs an exit first.
            if (!Game.Instance.AnyWindowActive && !IsLock && DisplayDescriptionWindowCoroutine == null)
            {
                DisplayDescriptionWindowCoroutine = StartCoroutine(DisplayDiscriptionWindow());
            }
        }

        private void OnMouseExit()
        {
            if (!IsLock)
            {
                if (DisplayDescriptionWindowCoroutine != null)
                {
                    StopCoroutine(DisplayDescriptionWindowCoroutine);
                }
                // Clearing the handle here is what lets the next enter start a new delayed show.
                DisplayDescriptionWindowCoroutine = null;
                DescriptionWindowObject?.SetActive(false);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Same rule as OnMouseEnter, for event-system pointer events; the shared handle keeps
            // a second caller from starting another coroutine.
            if (!Game.Instance.AnyWindowActive && !IsLock && DisplayDescriptionWindowCoroutine == null)
            {
                DisplayDescriptionWindowCoroutine = StartCoroutine(DisplayDiscriptionWindow());
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!IsLock)
            {
                if (DisplayDescriptionWindowCoroutine != null)
                {
                    StopCoroutine(DisplayDescriptionWindowCoroutine);
                }
                DisplayDescriptionWindowCoroutine = null;
                DescriptionWindowObject?.SetActive(false);
            }
        }
    }
}
