using System.Collections;
using UnityEngine;

namespace Solitaire
{
    /// <summary>
    /// A temporary effect put on a card during a level (GameplayController.CreatingTempEffect). It
    /// shows on the card and ends by itself after LifeTime seconds.
    /// </summary>
    public class GameplayCardTempEffect : MonoBehaviour
    {
        [SerializeField] private CardTempEffects effect;
        [Space]
        [SerializeField] private GameplayCard cardOwner;
        [Space]
        [SerializeField] private SpriteRenderer cardTempEffectSpriteRenderer;
        /// <summary>
        /// Kept below the controller's shortest spawn pause (15 s), so one temp effect ends before
        /// the next is placed.
        /// </summary>
        [Space]
        [SerializeField] private float lifeTime = 10f;

        //Геттеры и Сеттеры
        public CardTempEffects Effect { get { return effect; } set { effect = value; } }
        public GameplayCard CardOwner { get { return cardOwner; } set { cardOwner = value; } }
        public SpriteRenderer CardTempEffectSpriteRenderer { get { return cardTempEffectSpriteRenderer; } set { cardTempEffectSpriteRenderer = value; } }
        public float LifeTime { get { return lifeTime; } set { lifeTime = value; } }

        //Методы
        public void Initialize(GameplayCard cardOwner, CardTempEffects effect)
        {
            CardOwner = cardOwner;
            Effect = effect;
            CardTempEffectSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Temp Effects/" + Effect.ToString());

            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Living());
        }
        /// <summary>
        /// The card carrying the effect is collected while it lasts: Coins gives a collected card's
        /// coins once more, AddingCard puts a card on the deck as the Adding counter does, Disclose
        /// turns the covered cards face up (they stay covered), Enigma is one of the three at
        /// random. Then the effect leaves the card.
        /// </summary>
        public void Activate()
        {
            switch (Effect == CardTempEffects.Enigma ? (CardTempEffects)Random.Range((int)CardTempEffects.Disclose, (int)CardTempEffects.Enigma) : Effect)
            {
                case CardTempEffects.Coins:
                    GameplayController.Instance.AddCurrency(CurrencyTypes.Coins, 5);
                    break;
                case CardTempEffects.AddingCard:
                    CardOwner.CardEffect.AddCardToDeck();
                    break;
                case CardTempEffects.Disclose:
                    for (int i = 0; i < GameplayController.Instance.CardsOnThePlayingField.Count; i++)
                    {
                        if (!GameplayController.Instance.CardsOnThePlayingField[i].IsActive)
                        {
                            GameplayController.Instance.CardsOnThePlayingField[i].Enable();
                        }
                    }
                    break;
            }
            CardOwner.TempEffect = null;
            gameObject.SetActive(false);
        }
        private IEnumerator Living()
        {
            yield return new WaitForSeconds(LifeTime);

            CardOwner.TempEffect = null;
            gameObject.SetActive(false);
        }
    }
}
