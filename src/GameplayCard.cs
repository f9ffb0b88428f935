using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Solitaire
{
    /// <summary>
    /// One card of a level: in the deck, on the playing field, in the collection or in the wild
    /// deck. It keeps its data and look, turns its face (MainElementsObject's rotation), moves over
    /// time, learns from the overlap of the cards' 2D colliders which cards lie on it, and hands a
    /// click to the controller.
    /// </summary>
    public class GameplayCard : MonoBehaviour
    {
        [SerializeField] private CardSuits suit;
        [SerializeField] private CardValues value;
        [Space]
        [SerializeField] private bool isStatic;
        [SerializeField] private bool isWildCard;
        /// <summary>
        /// Active means nothing lies on the card, so it can be taken.
        /// </summary>
        [SerializeField] private bool isActive;
        [SerializeField] private bool isPlayable;
        [SerializeField] private bool isInDeck;
        [SerializeField] private bool isForceClick;
        /// <summary>
        /// A card of a higher layer lies on the overlapping cards of a lower one.
        /// </summary>
        [SerializeField] private int layer;
        [Space]
        [SerializeField] private CardEffects extraEffect;
        [SerializeField] private int extraEffectParameter;
        [Space]
        [Header("Effects")]
        [SerializeField] private GameplayCardEffect cardEffect;
        [SerializeField] private GameplayCardTempEffect cardTempEffect;
        [HideInInspector] private GameplayCardEffect effect;
        [HideInInspector] private GameplayCardTempEffect tempEffect;
        [Space]
        [SerializeField] private CurrencyMovingObject currencyMovingObject;
        [Space]
        [Header("Objects")]
        [SerializeField] private GameObject mainElementsObject;
        [SerializeField] private SpriteRenderer shirtSpriteRenderer;
        [SerializeField] private SpriteRenderer faceSpriteRenderer;
        [Space]
        [SerializeField] private GameObject cardSelectionBorderObject;
        [SerializeField] private GameObject cardExtraSelectionBorderObject;
        [SerializeField] private GameObject arrowObject;
        [Space]
        [SerializeField] private Animator animator;
        [SerializeField] private Rigidbody2D rigibody;
        [Space]
        [Header("Lying Cards")]
        [SerializeField] private List<GameplayCard> topLyingCards = new List<GameplayCard>();
        [SerializeField] private List<GameplayCard> bottomLyingCards = new List<GameplayCard>();
        [Space]
        [Header("Buffer")]
        [SerializeField] private bool isMove;
        [SerializeField] private Vector3 finishPosition;
        [HideInInspector] private Quaternion mainElementsFinishRotation;
        [HideInInspector] private Coroutine moveCoroutine;
        [HideInInspector] private Coroutine rotateCoroutine;

        //Геттеры и Сеттеры
        /// <summary>
        /// The deal and the shuffle set suit and value without LoadAppearance, so the setters
        /// refresh the look.
        /// </summary>
        public CardSuits Suit { get { return suit; } set { suit = value; LoadAppearance(); } }
        public CardValues Value { get { return value; } set { this.value = value; LoadAppearance(); } }

        public bool IsStatic { get { return isStatic; } set { isStatic = value; } }
        public bool IsWildCard { get { return isWildCard; } set { isWildCard = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public bool IsPlayable { get { return isPlayable; } set { isPlayable = value; } }
        public bool IsInDeck { get { return isInDeck; } set { isInDeck = value; } }
        public bool IsForceClick { get { return isForceClick; } set { isForceClick = value; } }
        public int Layer { get { return layer; } set { layer = value; } }

        public CardEffects ExtraEffect { get { return extraEffect; } set { extraEffect = value; } }
        public int ExtraEffectParameter { get { return extraEffectParameter; } set { extraEffectParameter = value; } }

        public GameplayCardEffect CardEffect { get { return cardEffect; } set { cardEffect = value; } }
        public GameplayCardTempEffect CardTempEffect { get { return cardTempEffect; } set { cardTempEffect = value; } }
        /// <summary>
        /// Null while the card carries no effect.
        /// </summary>
        public GameplayCardEffect Effect { get { return effect; } set { effect = value; } }
        public GameplayCardTempEffect TempEffect { get { return tempEffect; } set { tempEffect = value; } }

        public CurrencyMovingObject CurrencyMovingObject { get { return currencyMovingObject; } set { currencyMovingObject = value; } }

        public GameObject MainElementsObject { get { return mainElementsObject; } set { mainElementsObject = value; } }
        public SpriteRenderer ShirtSpriteRenderer { get { return shirtSpriteRenderer; } set { shirtSpriteRenderer = value; } }
        public SpriteRenderer FaceSpriteRenderer { get { return faceSpriteRenderer; } set { faceSpriteRenderer = value; } }

        public GameObject CardSelectionBorderObject { get { return cardSelectionBorderObject; } set { cardSelectionBorderObject = value; } }
        public GameObject CardExtraSelectionBorderObject { get { return cardExtraSelectionBorderObject; } set { cardExtraSelectionBorderObject = value; } }
        public GameObject ArrowObject { get { return arrowObject; } set { arrowObject = value; } }

        public Animator Animator { get { return animator; } set { animator = value; } }
        public Rigidbody2D Rigibody { get { return rigibody; } set { rigibody = value; } }

        public List<GameplayCard> TopLyingCards { get { return topLyingCards; } set { topLyingCards = value; } }
        public List<GameplayCard> BottomLyingCards { get { return bottomLyingCards; } set { bottomLyingCards = value; } }

        public bool IsMove { get { return isMove; } set { isMove = value; } }
        public Vector3 FinishPosition { get { return finishPosition; } set { finishPosition = value; } }

        //Методы
        public void Initialize(CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, CardEffects effect, int effectParameter, CardEffects extraEffect, int extraEffectParameter)
        {
            Initialize(suit, value, isStatic, isWildCard, isActive, layer, IsPlayable, IsInDeck, effect, effectParameter, extraEffect, extraEffectParameter, effectParameter, CardTempEffects.Blank);
        }
        public void Initialize(CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, bool isPlayable, bool isInDeck, CardEffects effect, int effectParameter, CardEffects extraEffect, int extraEffectParameter, int currentEffectParameter, CardTempEffects tempEffect)
        {
            this.suit = suit;
            this.value = value;
            IsStatic = isStatic;
            IsWildCard = isWildCard;
            IsActive = isActive;
            Layer = layer;
            IsPlayable = isPlayable;
            IsInDeck = isInDeck;
            ExtraEffect = extraEffect;
            ExtraEffectParameter = extraEffectParameter;

            if (effect != CardEffects.Blank)
            {
                Effect = CardEffect;
                Effect.Initialize(this, effect, effectParameter, currentEffectParameter);
            }
            if (tempEffect != CardTempEffects.Blank)
            {
                CreateTempEffect(tempEffect);
            }
            LoadAppearance();
        }
        /// <summary>
        /// The shirt and the suit set chosen in the profile; a Joker has one face for every suit.
        /// </summary>
        public void LoadAppearance()
        {
            ShirtSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Cards/Shirts/Shirt " + ProfilesController.Instance.CurrentProfile.SelectedShirtIndex);
            FaceSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Cards/Suits " + ProfilesController.Instance.CurrentProfile.SelectedSuitIndex + "/" + (Value == CardValues.Joker ? "Joker" : Suit.ToString() + " " + Value.ToString()));
        }
        public void CreateTempEffect(CardTempEffects effect)
        {
            TempEffect = CardTempEffect;
            TempEffect.Initialize(this, effect);
        }
        /// <summary>
        /// Takes the effect off the card and out of the controller's Effects list (the controller
        /// drops an empty key itself); an effect that falls in play (isEffective) sounds as it
        /// goes. The callback runs after, with or without an effect.
        /// </summary>
        public void RemoveEffect(UnityAction callback, bool isEffective)
        {
            if (Effect != null)
            {
                GameplayController.Instance.Effects[Effect.Effect].Remove(Effect);
                if (isEffective)
                {
                    AudioController.Instance.PlaySound((AudioKeys)((int)AudioKeys.CardEffect1 + (int)Effect.Effect - 1));
                }
                Effect.gameObject.SetActive(false);
                Effect = null;
            }
            callback?.Invoke();
        }

        /// <summary>
        /// Face up: MainElementsObject turns to 0° about y over Constants.CardRotationTime.
        /// </summary>
        public void Enable()
        {
            Rotate(Quaternion.Euler(Vector3.zero));
        }
        /// <summary>
        /// Face down: MainElementsObject turns to 180° about y.
        /// </summary>
        public void Disable()
        {
            Rotate(Quaternion.Euler(Vector3.up * 180f));
        }
        /// <summary>
        /// While the face is turning, the rotation it turns to, so a snapshot never keeps a card
        /// half turned.
        /// </summary>
        public Quaternion GetMainElementsRotation()
        {
            return rotateCoroutine != null ? mainElementsFinishRotation : MainElementsObject.transform.localRotation;
        }
        private void Rotate(Quaternion rotation)
        {
            mainElementsFinishRotation = rotation;
            if (rotateCoroutine != null)
            {
                StopCoroutine(rotateCoroutine);
            }
            rotateCoroutine = StartCoroutine(Rotating(rotation));
        }
        private IEnumerator Rotating(Quaternion rotation)
        {
            Vector3 tempBaseAngles = MainElementsObject.transform.localEulerAngles;
            Vector3 tempFinishAngles = rotation.eulerAngles;
            float currentRotationTime = 0f;

            while (currentRotationTime < Constants.CardRotationTime)
            {
                MainElementsObject.transform.localEulerAngles = Vector3.Lerp(tempBaseAngles, tempFinishAngles, currentRotationTime / Constants.CardRotationTime);
                currentRotationTime += Time.deltaTime;
                yield return null;
            }
            MainElementsObject.transform.localRotation = rotation;
            rotateCoroutine = null;
        }

        /// <summary>
        /// Moves the card to a local position in the given time, then runs the callback. A card
        /// leaving the field (isLeavingField) stops taking part in overlaps at once and the cards
        /// it lay on are checked without it.
        /// </summary>
        public void MoveForTime(Vector3 position, float time, bool isLeavingField, UnityAction callback)
        {
            MoveForTimeWithDelay(position, time, 0f, isLeavingField, callback);
        }
        public void MoveForTimeWithDelay(Vector3 position, float time, float delay, bool isLeavingField, UnityAction callback)
        {
            if (isLeavingField)
            {
                LeaveField();
            }
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
            }
            IsMove = true;
            FinishPosition = position;
            moveCoroutine = StartCoroutine(Moving(position, time, delay, callback));
        }
        private IEnumerator Moving(Vector3 position, float time, float delay, UnityAction callback)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            Vector3 tempBasePosition = transform.localPosition;
            float currentMoveTime = 0f;

            while (currentMoveTime < time)
            {
                transform.localPosition = Vector3.Lerp(tempBasePosition, position, currentMoveTime / time);
                currentMoveTime += Time.deltaTime;
                yield return null;
            }
            transform.localPosition = position;
            IsMove = false;
            // Cleared before the callback, which may start the next move.
            moveCoroutine = null;
            callback?.Invoke();
        }
        /// <summary>
        /// Unlinks the card from the cards above and below it, as the controller's RemoveRandomCards
        /// does, and each card below re-checks its state with the card gone. A tutorial's arrow on
        /// it goes too: the controller's deselecting reaches only the cards left on the field.
        /// </summary>
        private void LeaveField()
        {
            Rigibody.simulated = false;
            EnableArrow(false);
            for (int i = 0; i < TopLyingCards.Count; i++)
            {
                TopLyingCards[i].BottomLyingCards.Remove(this);
            }
            for (int i = 0; i < BottomLyingCards.Count; i++)
            {
                BottomLyingCards[i].TopLyingCards.Remove(this);
                BottomLyingCards[i].Check(true);
            }
            TopLyingCards.Clear();
            BottomLyingCards.Clear();
        }
        /// <summary>
        /// A card with nothing lying on it becomes active and, with isEnable, turns face up; a
        /// covered card is not active.
        /// </summary>
        public void Check(bool isEnable)
        {
            if (TopLyingCards.Count == 0)
            {
                if (!IsActive)
                {
                    IsActive = true;
                    if (isEnable)
                    {
                        Enable();
                    }
                }
            }
            else
            {
                IsActive = false;
            }
        }

        public void PlayAnimation(string name)
        {
            Animator.enabled = true;
            Animator.Play(name);
        }
        /// <summary>
        /// Shows a field card that could have been taken before the deck was drawn.
        /// </summary>
        public void Drag()
        {
            PlayAnimation("Drag");
        }
        public void EnableArrow(bool value)
        {
            ArrowObject.SetActive(value);
        }

        /// <summary>
        /// Overlap is taken only between field cards lying still after the deal (playable), so
        /// the random start places and the flights are never counted.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collision)
        {
            GameplayCard tempCard = collision.GetComponent<GameplayCard>();
            if (tempCard != null && tempCard.Layer > Layer && !TopLyingCards.Contains(tempCard))
            {
                if (IsPlayable && tempCard.IsPlayable && !IsMove && !tempCard.IsMove && GameplayController.Instance.CardsOnThePlayingField.Contains(this) && GameplayController.Instance.CardsOnThePlayingField.Contains(tempCard))
                {
                    TopLyingCards.Add(tempCard);
                    tempCard.BottomLyingCards.Add(this);
                    Check(false);
                }
            }
        }

        /// <summary>
        /// Gated as the skills are: no window open, or a forced click. With the destroy skill armed
        /// a field card is destroyed (wild cards are spared, as RemoveRandomCards spares them); a
        /// deck card draws the deck's top card; an active field or wild-deck card that fits and no
        /// effect holds is collected. The undo state is kept before each move.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                if (GameplayController.Instance.DestroyEffectAvailable)
                {
                    if (GameplayController.Instance.CardsOnThePlayingField.Contains(this) && !IsWildCard)
                    {
                        KeepCardsState();
                        RemoveEffect(() =>
                        {
                            GameplayController.Instance.DestroyCard(this);
                        }, false);
                    }
                }
                else if (IsInDeck)
                {
                    KeepCardsState();
                    AudioController.Instance.PlaySound(AudioKeys.CardWithdrawalFromDeck);
                    GameplayController.Instance.AddLastCardInDeckToCollection();
                }
                else if (IsPlayable)
                {
                    if (IsActive && !IsHeldByEffect() && GameplayController.Instance.CanBeCollected(this))
                    {
                        KeepCardsState();
                        AudioController.Instance.PlaySound(AudioKeys.CardWithdrawal);
                        if (TempEffect != null)
                        {
                            TempEffect.Activate();
                        }
                        // A card leaves the field without its effect, as the destroy paths take it off.
                        RemoveEffect(() => GameplayController.Instance.AddCardToCollection(this), false);
                    }
                    else
                    {
                        AudioController.Instance.PlaySound(AudioKeys.Mistake);
                    }
                }
            }
        }
        /// <summary>
        /// The effects the controller makes fall (and leaves alone when the deck is drawn) hold
        /// their card until then.
        /// </summary>
        public bool IsHeldByEffect()
        {
            if (Effect == null)
            {
                return false;
            }
            return Effect.Effect == CardEffects.Block || Effect.Effect == CardEffects.KingStamp || Effect.Effect == CardEffects.RedStamp || Effect.Effect == CardEffects.BlackStamp || Effect.Effect == CardEffects.KingChain;
        }
        private void KeepCardsState()
        {
            GameplayController.Instance.AddCardsStateToBuffer();
            GameplayController.Instance.RemoveLastActionButtonState.Enabled();
        }
    }
}
