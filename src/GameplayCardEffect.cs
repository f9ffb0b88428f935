using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// The effect a card carries: its image, its parameter shown on the front and the back of the
    /// card, and the marks of a King stamp. The controller decides when an effect falls; the
    /// effect counts its parameter down and, for the Adding and Removing counters, does what the
    /// name says when the count reaches zero.
    /// </summary>
    public class GameplayCardEffect : MonoBehaviour
    {
        [SerializeField] private CardEffects effect;
        [SerializeField] private int effectParameter;
        [SerializeField] private int currentEffectParameter;
        [Space]
        [SerializeField] private GameplayCard cardOwner;
        [Space]
        [SerializeField] private SpriteRenderer cardEffectFrontSpriteRenderer;
        [SerializeField] private SpriteRenderer cardEffectBackSpriteRenderer;
        [Space]
        [SerializeField] private TMP_Text cardEffectParameterFrontText;
        [SerializeField] private TMP_Text cardEffectParameterBackText;
        [Space]
        [SerializeField] private List<GameObject> extraImagesObjects;

        //Геттеры и Сеттеры
        public CardEffects Effect { get { return effect; } set { effect = value; } }
        public int EffectParameter { get { return effectParameter; } set { effectParameter = value; } }
        public int CurrentEffectParameter { get { return currentEffectParameter; } set { currentEffectParameter = value; } }

        public GameplayCard CardOwner { get { return cardOwner; } set { cardOwner = value; } }

        public SpriteRenderer CardEffectFrontSpriteRenderer { get { return cardEffectFrontSpriteRenderer; } set { cardEffectFrontSpriteRenderer = value; } }
        public SpriteRenderer CardEffectBackSpriteRenderer { get { return cardEffectBackSpriteRenderer; } set { cardEffectBackSpriteRenderer = value; } }

        public TMP_Text CardEffectParameterFrontText { get { return cardEffectParameterFrontText; } set { cardEffectParameterFrontText = value; } }
        public TMP_Text CardEffectParameterBackText { get { return cardEffectParameterBackText; } set { cardEffectParameterBackText = value; } }

        public List<GameObject> ExtraImagesObjects { get { return extraImagesObjects; } set { extraImagesObjects = value; } }

        //Методы
        /// <summary>
        /// The six extra images are the King stamp's marks, a pair each for the Jack, the Queen and
        /// the King; they show only on a King stamp.
        /// </summary>
        public void Initialize(GameplayCard cardOwner, CardEffects effect, int effectParameter, int currentEffectParameter)
        {
            CardOwner = cardOwner;
            Effect = effect;
            EffectParameter = effectParameter;
            CurrentEffectParameter = currentEffectParameter;

            CardEffectFrontSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Effects/" + Effect.ToString());
            CardEffectBackSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Effects/" + Effect.ToString());
            for (int i = 0; i < ExtraImagesObjects.Count; i++)
            {
                ExtraImagesObjects[i].SetActive(Effect == CardEffects.KingStamp);
            }
            // An effect without a parameter shows no number.
            CardEffectParameterFrontText.gameObject.SetActive(EffectParameter != 0);
            CardEffectParameterBackText.gameObject.SetActive(EffectParameter != 0);
            ResetParameterText();

            gameObject.SetActive(true);
        }
        /// <summary>
        /// A King chain shows how many more combo cards it needs, as the controller's combo setter
        /// does; every other effect shows its current parameter.
        /// </summary>
        public void ResetParameterText()
        {
            if (Effect == CardEffects.KingChain)
            {
                CardEffectParameterFrontText.text = (EffectParameter - GameplayController.Instance.ComboCollected).ToString();
                CardEffectParameterBackText.text = (EffectParameter - GameplayController.Instance.ComboCollected).ToString();
            }
            else
            {
                CardEffectParameterFrontText.text = CurrentEffectParameter.ToString();
                CardEffectParameterBackText.text = CurrentEffectParameter.ToString();
            }
        }
        public void EnableExtraImage(int index, bool value)
        {
            ExtraImagesObjects[index].SetActive(value);
        }
        /// <summary>
        /// Counts one card taken. At zero an Adding counter puts a card on top of the deck and a
        /// Removing counter takes the top card off the deck, and then the counter falls; the Red and
        /// Black stamps reaching zero are removed by the controller itself.
        /// </summary>
        public void DecreaseParameter()
        {
            CurrentEffectParameter--;
            ResetParameterText();
            if (CurrentEffectParameter == 0)
            {
                if (Effect == CardEffects.AddingCard)
                {
                    AddCardToDeck();
                    CardOwner.RemoveEffect(null, true);
                }
                else if (Effect == CardEffects.RemovingCard)
                {
                    RemoveCardFromDeck();
                    CardOwner.RemoveEffect(null, true);
                }
            }
        }
        /// <summary>
        /// The new card is made the way the controller deals its deck: face down, not playable, a
        /// random suit and value, laid on the deck's top card.
        /// </summary>
        public void AddCardToDeck()
        {
            List<GameplayCard> tempCardsInDeck = GameplayController.Instance.CardsInDeck;
            Vector3 tempPosition = tempCardsInDeck.Count > 0 ? tempCardsInDeck[tempCardsInDeck.Count - 1].transform.localPosition : GameplayController.Instance.DeckCardPosition;
            tempCardsInDeck.Add(GameplayController.Instance.CreateCard(tempPosition, Quaternion.Euler(Vector3.up * 180f), (CardSuits)Random.Range(0, (int)CardSuits.EnumCount), (CardValues)Random.Range((int)CardValues.Ace, (int)CardValues.King + 1), false, false, false, tempCardsInDeck.Count, false, true, true, CardEffects.Blank, 0));
        }
        private void RemoveCardFromDeck()
        {
            List<GameplayCard> tempCardsInDeck = GameplayController.Instance.CardsInDeck;
            if (tempCardsInDeck.Count > 0)
            {
                GameplayCard tempCard = tempCardsInDeck[tempCardsInDeck.Count - 1];
                tempCardsInDeck.Remove(tempCard);
                GameplayController.Instance.Cards.Remove(tempCard);
                Destroy(tempCard.gameObject);
            }
        }
    }
}
