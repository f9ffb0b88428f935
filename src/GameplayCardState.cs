/*
 * Holds the saved values of one card and fills them in five ways: from explicit values, from a
 * live GameplayCard, from a live card put at a chosen place, by copying another state, or empty
 * for the serializers. Each constructor with arguments ends in the fifteen-argument one, which
 * sets every value except IsPlayable and IsInDeck through the properties. The seventeen-argument
 * form adds those two flags, and the card and copy constructors go through it. A card with no
 * Effect is saved as Blank with parameters 0, and one with no TempEffect as Blank.
 */
using System;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// Saved state of one card: a level file's layout entry (XmlSerializer, public properties), a
    /// collected wild card in the profile (DataContractJsonSerializer, fields) and an undo
    /// snapshot.
    /// </summary>
    [Serializable]
    public class GameplayCardState
    {
        [SerializeField] private Vector3 position;
        [SerializeField] private Quaternion rotation;
        [SerializeField] private Quaternion mainElementsRotation;
        [Space]
        [SerializeField] private CardSuits suit;
        [SerializeField] private CardValues value;
        [Space]
        [SerializeField] private bool isStatic;
        [SerializeField] private bool isWildCard;
        [SerializeField] private bool isActive;
        [SerializeField] private int layer;
        [SerializeField] private bool isPlayable;
        [SerializeField] private bool isInDeck;
        [Space]
        [SerializeField] private CardEffects effect;
        [SerializeField] private int effectParameter;
        /// <summary>
        /// Read straight from the card's own ExtraEffect and ExtraEffectParameter, not from
        /// card.Effect, so it is kept even for a card that has no Effect object.
        /// </summary>
        [SerializeField] private CardEffects extraEffect;
        [SerializeField] private int extraEffectParameter;
        /// <summary>
        /// Stored apart from effectParameter; the card constructor reads both from card.Effect, so
        /// both of its values survive a save and a restore.
        /// </summary>
        [SerializeField] private int currentEffectParameter;
        [SerializeField] private CardTempEffects tempEffect;

        //Геттеры и Сеттеры
        public Vector3 Position { get { return position; } set { position = value; } }
        public Quaternion Rotation { get { return rotation; } set { rotation = value; } }
        public Quaternion MainElementsRotation { get { return mainElementsRotation; } set { mainElementsRotation = value; } }
        public CardSuits Suit { get { return suit; } set { suit = value; } }
        /// <summary>
        /// The setter's implicit value shadows the field of the same name, so this. is needed here;
        /// without it the field would never be assigned.
        /// </summary>
        public CardValues Value { get { return value; } set { this.value = value; } }
        public bool IsStatic { get { return isStatic; } set { isStatic = value; } }
        public bool IsWildCard { get { return isWildCard; } set { isWildCard = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public int Layer { get { return layer; } set { layer = value; } }
        public bool IsPlayable { get { return isPlayable; } set { isPlayable = value; } }
        public bool IsInDeck { get { return isInDeck; } set { isInDeck = value; } }
        public CardEffects Effect { get { return effect; } set { effect = value; } }
        public int EffectParameter { get { return effectParameter; } set { effectParameter = value; } }
        public CardEffects ExtraEffect { get { return extraEffect; } set { extraEffect = value; } }
        public int ExtraEffectParameter { get { return extraEffectParameter; } set { extraEffectParameter = value; } }
        public int CurrentEffectParameter { get { return currentEffectParameter; } set { currentEffectParameter = value; } }
        public CardTempEffects TempEffect { get { return tempEffect; } set { tempEffect = value; } }

        /// <summary>
        /// Both serializers need it.
        /// </summary>
        public GameplayCardState() { }
        /// <summary>
        /// IsPlayable and IsInDeck are not parameters here and stay false. Omitted trailing
        /// arguments give Blank and 0, so a call with only the eleven required values has no extra
        /// or temporary effect and CurrentEffectParameter 0.
        /// </summary>
        public GameplayCardState(Vector3 position, Quaternion rotation, Quaternion mainElementsRotation, CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, CardEffects effect, int effectParameter, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0, int currentEffectParameter = 0, CardTempEffects tempEffect = CardTempEffects.Blank)
        {
            Position = position;
            Rotation = rotation;
            MainElementsRotation = mainElementsRotation;
            Suit = suit;
            Value = value;
            IsStatic = isStatic;
            IsWildCard = isWildCard;
            IsActive = isActive;
            Layer = layer;
            Effect = effect;
            EffectParameter = effectParameter;
            ExtraEffect = extraEffect;
            ExtraEffectParameter = extraEffectParameter;
            CurrentEffectParameter = currentEffectParameter;
            TempEffect = tempEffect;
        }
        /// <summary>
        /// Runs the fifteen shared assignments first, then the two flags the shorter form lacks; a
        /// value added later must be passed through both constructors, or states built here
        /// silently lose it.
        /// </summary>
        public GameplayCardState(Vector3 position, Quaternion rotation, Quaternion mainElementsRotation, CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, bool isPlayable, bool isInDeck, CardEffects effect, int effectParameter, CardEffects extraEffect, int extraEffectParameter, int currentEffectParameter, CardTempEffects tempEffect)
            : this(position, rotation, mainElementsRotation, suit, value, isStatic, isWildCard, isActive, layer, effect, effectParameter, extraEffect, extraEffectParameter, currentEffectParameter, tempEffect)
        {
            IsPlayable = isPlayable;
            IsInDeck = isInDeck;
        }
        /// <summary>
        /// A card still moving is taken at its destination, as the controller does for field cards.
        /// </summary>
        public GameplayCardState(GameplayCard card)
            : this(card.IsMove ? card.FinishPosition : card.transform.localPosition, card.transform.localRotation, card.GetMainElementsRotation(), card.Suit, card.Value, card.IsStatic, card.IsWildCard, card.IsActive, card.Layer, card.IsPlayable, card.IsInDeck, card.Effect != null ? card.Effect.Effect : CardEffects.Blank, card.Effect != null ? card.Effect.EffectParameter : 0, card.ExtraEffect, card.ExtraEffectParameter, card.Effect != null ? card.Effect.CurrentEffectParameter : 0, card.TempEffect != null ? card.TempEffect.Effect : CardTempEffects.Blank)
        {
        }
        /// <summary>
        /// The card at the given place; rotation is used for the card and its face alike, so
        /// Quaternion.identity gives a card lying straight and face up.
        /// </summary>
        public GameplayCardState(GameplayCard card, Vector3 position, Quaternion rotation)
            : this(card)
        {
            // The card constructor has already stored the card's own position (or its destination
            // while it moves) and both rotations. These lines overwrite them, so the face rotation
            // read from GetMainElementsRotation is discarded and replaced by the card's rotation.
            Position = position;
            Rotation = rotation;
            MainElementsRotation = rotation;
        }
        /// <summary>
        /// Copies property by property through the seventeen-argument constructor, so a new field
        /// must be added to this list as well, or copies such as undo snapshots get its default.
        /// Position and the rotations are Unity structs, so the copy does not follow later changes
        /// to the source.
        /// </summary>
        public GameplayCardState(GameplayCardState cardState)
            : this(cardState.Position, cardState.Rotation, cardState.MainElementsRotation, cardState.Suit, cardState.Value, cardState.IsStatic, cardState.IsWildCard, cardState.IsActive, cardState.Layer, cardState.IsPlayable, cardState.IsInDeck, cardState.Effect, cardState.EffectParameter, cardState.ExtraEffect, cardState.ExtraEffectParameter, cardState.CurrentEffectParameter, cardState.TempEffect)
        {
        }
    }
}
