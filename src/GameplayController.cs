/*
 * Runs one solitaire level: reads the level description, creates card objects in four groups
 * (deck, playing field, collected pile and wild-card slot), deals them out in a coroutine, then
 * applies every collect, destroy, shuffle or undo to those groups. A card can be collected when
 * its value is next to that of the last collected card, and each collection from the field raises
 * a combo and a coin tally and updates card effects held in one map keyed by effect type.
 * AddCardsStateToBuffer and RemoveCardsStateFromBuffer form a one-step undo. An empty field leads
 * through CheckLevelToComplete and ConvertCardsInDeckToCurrency to CompleteLevel, which scores
 * stars and writes to the profile.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Solitaire
{
	public class GameplayController : MonoBehaviour
	{
		/// <summary>
		/// Backing field of Instance, assigned in Awake; other scripts reach this controller only
		/// through that static, so the most recently awakened controller is the one they see.
		/// </summary>
		private static GameplayController instance;
		[Space]
		[Header("Buffer Values")]
		[SerializeField] private int currentWorld;
		[Space]
		[SerializeField] private int currentLevel;
		[Space]
		[SerializeField] private GameplayLevel level;
		/// <summary>
		/// Every card created by this controller, in creation order: deck cards, then field cards,
		/// then wild-deck cards. LoadLevel hands out generated suits and values by walking this
		/// order, and undo destroys and rebuilds the whole list.
		/// </summary>
		[SerializeField] private List<GameplayCard> cards;
		/// <summary>
		/// The draw pile; the last element is the card AddLastCardInDeckToCollection draws next.
		/// </summary>
		[SerializeField] private List<GameplayCard> cardsInDeck;
		/// <summary>
		/// Cards still lying on the table. LoadLevel fills it in the same order as
		/// Level.CardsStates, and later code pairs the two lists by index.
		/// </summary>
		[SerializeField] private List<GameplayCard> cardsOnThePlayingField;
		/// <summary>
		/// The collected pile; its last element supplies CurrentCardSuit and CurrentCardValue after
		/// an undo or a removal.
		/// </summary>
		[SerializeField] private List<GameplayCard> cardsInCollection;
		/// <summary>
		/// Wild cards held aside for later play. A wild card is put here only while it holds fewer
		/// than four; after that it goes to the collection like any other card.
		/// </summary>
		[SerializeField] private List<GameplayCard> cardsInWildDeck;
		[Space]
		[SerializeField] private Dictionary<CardEffects, List<GameplayCardEffect>> effects = new Dictionary<CardEffects, List<GameplayCardEffect>>();
		[Space]
		[SerializeField] private CardSuits currentCardSuit;
		[SerializeField] private CardValues currentCardValue;
		[Space]
		[SerializeField] private List<CardValues> cardValuesCollected = new List<CardValues>();
		/// <summary>
		/// Everything from here to bufferCollectedWildCards is the one-step undo snapshot written
		/// by AddCardsStateToBuffer and read back by RemoveCardsStateFromBuffer.
		/// </summary>
		[HideInInspector] private int bufferCollectedWildCardsInLevelsCount;
		[HideInInspector] private List<CardValues> bufferCardValuesCollected = new List<CardValues>();
		[Space]
		[SerializeField] private List<Currency> bufferCurrencies;
		/// <summary>
		/// Combo value from just before the last collection or draw changed it.
		/// </summary>
		[SerializeField] private int bufferComboCollected;
		[HideInInspector] private List<GameplayCardState> bufferCardsInDeck = new List<GameplayCardState>();
		[HideInInspector] private List<GameplayCardState> bufferCardsOnThePlayingField = new List<GameplayCardState>();
		[HideInInspector] private List<GameplayCardState> bufferCardsInCollection = new List<GameplayCardState>();
		[HideInInspector] private List<GameplayCardState> bufferCardsInWildDeck = new List<GameplayCardState>();
		[HideInInspector] private List<GameplayCardState> bufferCollectedWildCards = new List<GameplayCardState>();
		[Space]
		[Header("Dynamic Values")]
		[SerializeField] private DateTime startTime;
		[SerializeField] private DateTime endTime;
		[Space]
		[SerializeField] private List<Currency> currencies;
		[Space]
		[SerializeField] private int comboCollected;
		[SerializeField] private int maxComboCollected;
		[SerializeField] private GameObject comboObject;
		[Space]
		[SerializeField] private bool isLevelComplete;
		[Space]
		[Header("Static Values")]
		[SerializeField] private GameObject cardsParentObject;
		[SerializeField] private GameObject cardPrefab;
		[Space]
		[SerializeField] private TMP_Text levelText;
		[Space]
		[SerializeField] private TMP_Text cardsCounterText;
		[Space]
		[SerializeField] private ButtonState removeLastActionButtonState;
		[Space]
		[SerializeField] private Vector3 deckSize;
		[SerializeField] private Vector3 deckCardPosition;
		[SerializeField] private Vector3 collectedCardPosition;
		/// <summary>
		/// Only x is used: each wild card sits one third of this width to the right of the one
		/// before it.
		/// </summary>
		[SerializeField] private Vector3 wildDeckSize;
		[SerializeField] private Vector3 collectedWildCardPosition;
		[Space]
		[SerializeField] private int minimalComboSize;
		[SerializeField] private Image comboFilledImage;
		[Space]
		[SerializeField] private TMP_Text comboMultiplierText;
		[Space]
		[SerializeField] private GameObject finishComboButtonObject;
		[SerializeField] private GameObject completeLevelButtonObject;
		[Space]
		[SerializeField] private GameObject cardsCountBlockerObject;
		[Space]
		[SerializeField] private GameObject uiBlockerObject;
		[SerializeField] private GameObject uiEffectsBlockerObject;
		[SerializeField] private GameObject uiEffectsExtraBlockerObject;
		[Space]
		[Header("Skills")]
		[SerializeField] private List<GameplaySkill> skills;
		[Space]
		[SerializeField] private bool destroyEffectAvailable;
		[SerializeField] private Texture2D destroyEffectCursorSprite;
		[Space]
		[Header("Gameplay Events")]
		[SerializeField] private List<GameplayEvent> gameplayEvents;
		[Space]
		[Header("Curencies")]
		[SerializeField] private List<CurrencyPanel> currencyPanels;
		[Space]
		[SerializeField] private List<CurrencyMovingObject> currencyMovingObjects;
		[Space]
		[SerializeField] private MovingObject endComboMovingObject;
		[Space]
		[Header("Other")]
		[SerializeField] private List<int> levelsRedirectToMap;
		[Space]
		[Header("Resources Panels")]
		[SerializeField] private List<GameObject> resourcesPanelsObjects;
		[Space]
		[SerializeField] private Vector3 resourcesPanelSize;
		[Space]
		[Header("Windows")]
		[SerializeField] private GameObject pauseWindowObject;
		[SerializeField] private GameObject finishWindowObject;
		[Space]
		[Header("Pause Window")]
		[SerializeField] private List<GameObject> shirtsBorderObjects;
		[SerializeField] private List<GameObject> suitsBorderObjects;
		[Space]
		[SerializeField] private Slider musicSlider;
		[SerializeField] private Slider soundSlider;
		[SerializeField] private Toggle fullscreenToggle;
		[SerializeField] private Toggle cursorToggle;
		[Space]
		[SerializeField] private List<MultipleButtonState> difficultyMultipleButtonsStates;
		[Space]
		[Header("Finish Window")]
		[SerializeField] private List<GameObject> starsObjects;
		[Space]
		[SerializeField] private TMP_Text headWindowText;
		[SerializeField] private TMP_Text timeText;
		[SerializeField] private TMP_Text earnedCurrencyText;
		[SerializeField] private TMP_Text allAmountCurrencyText;
		[SerializeField] private TMP_Text maximumComboText;
		[Space]
		[SerializeField] private List<GameObject> resourcesPanelsObjectsFinishWindow;
		#region Getters / Setters
		public static GameplayController Instance { get { return instance; } set { instance = value; } }

		public int CurrentWorld { get { return currentWorld; } private set { currentWorld = value; } }
		public int CurrentLevel { get { return currentLevel; } private set { currentLevel = value; } }

		public GameplayLevel Level { get { return level; } set { level = value; } }
		public List<GameplayCard> Cards { get { return cards; } set { cards = value; } }
		public List<GameplayCard> CardsInDeck { get { return cardsInDeck; } set { cardsInDeck = value; } }
		public List<GameplayCard> CardsOnThePlayingField { get { return cardsOnThePlayingField; } set { cardsOnThePlayingField = value; } }
		public List<GameplayCard> CardsInCollection { get { return cardsInCollection; } set { cardsInCollection = value; } }
		public List<GameplayCard> CardsInWildDeck { get { return cardsInWildDeck; } set { cardsInWildDeck = value; } }

		public Dictionary<CardEffects, List<GameplayCardEffect>> Effects { get { return effects; } set { effects = value; } }

		public CardSuits CurrentCardSuit { get { return currentCardSuit; } set { currentCardSuit = value; } }
		public CardValues CurrentCardValue { get { return currentCardValue; } set { currentCardValue = value; } }

		public List<CardValues> CardValuesCollected { get { return cardValuesCollected; } set { cardValuesCollected = value; } }
		public List<CardValues> BufferCardValuesCollected { get { return bufferCardValuesCollected; } set { bufferCardValuesCollected = value; } }

		public List<GameplayCardState> BufferCardsInDeck { get { return bufferCardsInDeck; } set { bufferCardsInDeck = value; } }
		public List<GameplayCardState> BufferCardsOnThePlayingField { get { return bufferCardsOnThePlayingField; } set { bufferCardsOnThePlayingField = value; } }
		public List<GameplayCardState> BufferCardsInCollection { get { return bufferCardsInCollection; } set { bufferCardsInCollection = value; } }
		public List<GameplayCardState> BufferCardsInWildDeck { get { return bufferCardsInWildDeck; } set { bufferCardsInWildDeck = value; } }
		public List<GameplayCardState> BufferCollectedWildCards { get { return bufferCollectedWildCards; } set { bufferCollectedWildCards = value; } }

		public int BufferCollectedWildCardsInLevelsCount { get { return bufferCollectedWildCardsInLevelsCount; } set { bufferCollectedWildCardsInLevelsCount = value; } }
		public List<Currency> BufferCurrencies { get { return bufferCurrencies; } set { bufferCurrencies = value; } }
		public int BufferComboCollected { get { return bufferComboCollected; } set { bufferComboCollected = value; } }

		public DateTime StartTime { get { return startTime; } set { startTime = value; } }
		public DateTime EndTime { get { return endTime; } set { endTime = value; } }

		public List<Currency> Currencies { get { return currencies; } set { currencies = value; } }

		public int ComboCollected
		{
			get { return comboCollected; }
			set
			{
				comboCollected = value;
				// The combo UI is on while the count is at or above minimalComboSize. The
				// finish-combo button's active state marks an open combo, so the start actions,
				// trophies and event run once per combo rather than on every increment.
				if (comboCollected >= minimalComboSize)
				{
					if (!FinishComboButtonObject.activeInHierarchy)
					{
						ComboObject.SetActive(true);
						FinishComboButtonObject.SetActive(true);
						ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType6, 1);
						ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType8, 1);
						InvokeGameplayEvent("Start Combo");
					}
				}
				else
				{
					// Dropping below the minimum closes an open combo exactly once: the button
					// hides, the end-combo marker animates to its default finish position and "End
					// Combo" is raised.
					if (FinishComboButtonObject.activeInHierarchy)
					{
						FinishComboButtonObject.SetActive(false);
						AudioController.Instance.PlaySound(AudioKeys.EndCombo);
						EndComboMovingObject.gameObject.SetActive(true);
						EndComboMovingObject.MoveTo(EndComboMovingObject.DefaultFinishPosition, true);
						InvokeGameplayEvent("End Combo");
					}
				}
				// Fires on every assignment that lands exactly on 15, so going past 15, back and
				// up again counts again.
				if (ComboCollected == 15)
				{
					ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType3, 1);
				}
				if (ComboCollected > MaxComboCollected)
				{
					MaxComboCollected = ComboCollected;
				}
				// Each combo step above the minimum fills a twentieth of the bar: minimum 3 and
				// combo 7 give 0.05 * 4 = 0.2, and 20 steps above the minimum fill it.
				ComboFilledImage.fillAmount = 0.05f * (comboCollected - MiniMalComboSize);
				// Each KingChain card shows how much more combo it needs: parameter 10 with combo
				// 4 shows "6". AddCardToCollection removes the effect once the combo reaches the
				// parameter.
				if (Effects.ContainsKey(CardEffects.KingChain) && Effects[CardEffects.KingChain].Count > 0)
				{
					for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
					{
						Effects[CardEffects.KingChain][i].CardEffectParameterBackText.text = (Effects[CardEffects.KingChain][i].EffectParameter - comboCollected).ToString();
						Effects[CardEffects.KingChain][i].CardEffectParameterFrontText.text = (Effects[CardEffects.KingChain][i].EffectParameter - comboCollected).ToString();
					}
				}
			}
		}
		public int MaxComboCollected { get { return maxComboCollected; } set { maxComboCollected = value; } }
		public GameObject ComboObject { get { return comboObject; } set { comboObject = value; } }

		public bool IsLevelComplete { get { return isLevelComplete; } set { isLevelComplete = value; } }

		public GameObject CardsParentObject { get { return cardsParentObject; } set { cardsParentObject = value; } }
		public GameObject CardPrefab { get { return cardPrefab; } set { cardPrefab = value; } }

		public TMP_Text LevelText { get { return levelText; } set { levelText = value; } }
		public TMP_Text CardsCounterText { get { return cardsCounterText; } set { cardsCounterText = value; } }

		public ButtonState RemoveLastActionButtonState { get { return removeLastActionButtonState; } set { removeLastActionButtonState = value; } }

		public Vector3 DeckSize { get { return deckSize; } set { deckSize = value; } }
		public Vector3 DeckCardPosition { get { return deckCardPosition; } set { deckCardPosition = value; } }
		public Vector3 CollectedCardPosition { get { return collectedCardPosition; } set { collectedCardPosition = value; } }
		public Vector3 WildDeckSize { get { return wildDeckSize; } set { wildDeckSize = value; } }
		public Vector3 CollectedWildCardPosition { get { return collectedWildCardPosition; } set { collectedWildCardPosition = value; } }

		public int MiniMalComboSize { get { return minimalComboSize; } set { minimalComboSize = value; } }
		public Image ComboFilledImage { get { return comboFilledImage; } set { comboFilledImage = value; } }

		public TMP_Text ComboMultiplierText { get { return comboMultiplierText; } set { comboMultiplierText = value; } }

		public GameObject FinishComboButtonObject { get { return finishComboButtonObject; } set { finishComboButtonObject = value; } }
		public GameObject CompleteLevelButtonObject { get { return completeLevelButtonObject; } set { completeLevelButtonObject = value; } }

		public GameObject CardsCountBlockerObject { get { return cardsCountBlockerObject; } set { cardsCountBlockerObject = value; } }
		public GameObject UIBlockerObject { get { return uiBlockerObject; } set { uiBlockerObject = value; } }
		public GameObject UIEffectsBlockerObject { get { return uiEffectsBlockerObject; } set { uiEffectsBlockerObject = value; } }
		public GameObject UIEffectsExtraBlockerObject { get { return uiEffectsExtraBlockerObject; } set { uiEffectsExtraBlockerObject = value; } }

		public List<GameplaySkill> Skills { get { return skills; } set { skills = value; } }
		public bool DestroyEffectAvailable
		{
			get { return destroyEffectAvailable; }
			set
			{
				destroyEffectAvailable = value;
				// Turning the mode off restores the profile's choice: the software default cursor
				// when the custom cursor is enabled, otherwise the system cursor.
				if (!value)
				{
					if (ProfilesController.Instance.CurrentProfile.IsCursorEnable)
					{
						Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
					}
					else
					{
						Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
					}
				}
				else
				{
					// While destroy mode is on the cursor becomes the destroy texture, with (39,
					// 39) as its hotspot.
					Cursor.SetCursor(DestroyEffectCursorSprite, new Vector2(39, 39), CursorMode.ForceSoftware);
				}
			}
		}
		public Texture2D DestroyEffectCursorSprite { get { return destroyEffectCursorSprite; } set { destroyEffectCursorSprite = value; } }

		public List<GameplayEvent> GameplayEvents { get { return gameplayEvents; } set { gameplayEvents = value; } }

		public List<CurrencyPanel> CurrencyPanels { get { return currencyPanels; } set { currencyPanels = value; } }

		public List<CurrencyMovingObject> CurrencyMovingObjects { get { return currencyMovingObjects; } set { currencyMovingObjects = value; } }

		public MovingObject EndComboMovingObject { get { return endComboMovingObject; } set { endComboMovingObject = value; } }

		public List<int> LevelsRedirectToMap { get { return levelsRedirectToMap; } set { levelsRedirectToMap = value; } }

		public List<GameObject> ResourcesPanelsObjects { get { return resourcesPanelsObjects; } set { resourcesPanelsObjects = value; } }

		public Vector3 ResourcesPanelSize { get { return resourcesPanelSize; } set { resourcesPanelSize = value; } }

		public GameObject PauseWindowObject { get { return pauseWindowObject; } set { pauseWindowObject = value; } }
		public GameObject FinishWindowObject { get { return finishWindowObject; } set { finishWindowObject = value; } }

		public List<GameObject> ShirtsBorderObjects { get { return shirtsBorderObjects; } set { shirtsBorderObjects = value; } }
		public List<GameObject> SuitsBorderObjects { get { return suitsBorderObjects; } set { suitsBorderObjects = value; } }

		public Slider MusicSlider { get { return musicSlider; } set { musicSlider = value; } }
		public Slider SoundSlider { get { return soundSlider; } set { soundSlider = value; } }

		public Toggle FullscreenToggle { get { return fullscreenToggle; } set { fullscreenToggle = value; } }
		public Toggle CursorToggle { get { return cursorToggle; } set { cursorToggle = value; } }

		public List<MultipleButtonState> DifficultyMultipleButtonsStates { get { return difficultyMultipleButtonsStates; } set { difficultyMultipleButtonsStates = value; } }

		public List<GameObject> StarsObjects { get { return starsObjects; } set { starsObjects = value; } }

		public TMP_Text HeadWindowText { get { return headWindowText; } set { headWindowText = value; } }
		public TMP_Text TimeText { get { return timeText; } set { timeText = value; } }
		public TMP_Text EarnedCurrencyText { get { return earnedCurrencyText; } set { earnedCurrencyText = value; } }
		public TMP_Text AllAmountCurrencyText { get { return allAmountCurrencyText; } set { allAmountCurrencyText = value; } }
		public TMP_Text MaximumComboText { get { return maximumComboText; } set { maximumComboText = value; } }

		public List<GameObject> ResourcesPanelsObjectsFinishWindow { get { return resourcesPanelsObjectsFinishWindow; } set { resourcesPanelsObjectsFinishWindow = value; } }
		#endregion
		#region Main methods
		void Awake()
		{
			// Assigned before Initialize so any code it reaches through Instance already sees this
			// controller.
			Instance = this;
			Initialize();
		}
		void Update()
		{
			// Refreshed every frame, so the counter and the fullscreen toggle follow the deck and
			// the window mode without explicit updates.
			CardsCounterText.text = CardsInDeck.Count.ToString();
			FullscreenToggle.isOn = Screen.fullScreen;
			// Right-click cancels destroy mode and resets that skill's cooldown, except while a
			// tutorial page is showing.
			if (DestroyEffectAvailable && Input.GetMouseButtonDown(1))
			{
				if (!TutorialController.Instance.TutorialIsActive())
				{
					DisableDestroyEffect(true);
				}
			}
			// Escape only acts when no other window is open; it cancels destroy mode first, so the
			// cursor is restored before the pause window opens.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (!Game.Instance.AnyWindowActive)
				{
					if (DestroyEffectAvailable)
					{
						DisableDestroyEffect(true);
					}
					if (!PauseWindowObject.activeInHierarchy)
					{
						EnablePauseWindow(true);
					}
				}
			}
		}
		#endregion
		#region Custom methods
		public void Initialize()
		{
			// The deck counter stays covered until the profile's item 0 is achieved.
			CardsCountBlockerObject.SetActive(!ProfilesController.Instance.CurrentProfile.GetItemStateWithId(0).Achieved);
			for (int i = 0; i < GameplayEvents.Count; i++)
			{
				GameplayEvents[i].Initialize();
			}
			// Shows the level's number counted across all worlds: with 20 levels per world, world
			// 3 level 4 gives (3 - 1) * 20 + 4 = 44.
			LevelText.text = Localizator.GetRegexText("level_window_name", " %s", " " + ((ProfilesController.Instance.CurrentProfile.CurrentWorld - 1) * Game.Instance.LevelInWorldCount + ProfilesController.Instance.CurrentProfile.CurrentLevel));
		}

		public Vector3 GetRandomCardPosition()
		{
			// Range with ints excludes its upper bound, so x is 750 to 999 to the left or right of
			// the centre and y is -100 to 149, off to either side, from where
			// MoveCardsToStartPosition deals the cards in.
			int x = UnityEngine.Random.Range(750, 1000) * (UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1);
			int y = UnityEngine.Random.Range(-100, 150);
			return new Vector3(x, y, 0f);
		}
		public void LoadLevel()
		{
			CurrentWorld = ProfilesController.Instance.CurrentProfile.CurrentWorld;
			CurrentLevel = ProfilesController.Instance.CurrentProfile.CurrentLevel;
			// A level file under the data path is read if present; otherwise the copy compiled
			// into Resources is used. The file reader ignores DTDs and has no resolver, so no
			// external entities are fetched.
			if (File.Exists(Application.dataPath + "/Resources/Levels/World " + CurrentWorld + "/Level " + CurrentLevel + ".xml"))
			{
				using (XmlReader reader = XmlReader.Create(new FileStream(Application.dataPath + "/Resources/Levels/World " + CurrentWorld + "/Level " + CurrentLevel + ".xml", FileMode.Open, FileAccess.Read), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, CloseInput = true }))
				{
					Level = (GameplayLevel)new XmlSerializer(typeof(GameplayLevel)).Deserialize(reader);
				}
			}
			else
			{
				Level = (GameplayLevel)new XmlSerializer(typeof(GameplayLevel)).Deserialize(new StringReader(Resources.Load<TextAsset>("Levels/World " + CurrentWorld + "/Level " + CurrentLevel).ToString()));
			}

			// Casual mode adds five cards to the deck; the deck width is shared over all of them,
			// e.g. 25 cards over a width of 50 gives 2 units per card.
			Vector3 deckCardOffset = DeckSize / (Level.CardsInDeckCount + (ProfilesController.Instance.CurrentProfile.DifficultyMode == DifficultyModeTypes.Casual ? 5 : 0));

			int levelCardsCount = Level.CardsInDeckCount + (ProfilesController.Instance.CurrentProfile.DifficultyMode == DifficultyModeTypes.Casual ? 5 : 0) + Level.CardsStates.Count;
			// Number of 52-card sets needed to give every card a value, rounded up: 60 cards need
			// 2 sets, exactly 52 need 1.
			int decksCount = levelCardsCount % 52 == 0 ? levelCardsCount / 52 : levelCardsCount / 52 + 1;

			System.Random tempRandom = new System.Random();

			Dictionary<CardSuits, List<CardValues>> tempStaticCardValues = new Dictionary<CardSuits, List<CardValues>>();

			int tempWildCardsInLevelCount = 0;
			int tempWildCardsInLevelCountToCollection = 0;
			int tempMinimalLayer = 0;

			List<GameplayCardState> tempTopCardsStatesList = new List<GameplayCardState>();
			List<GameplayCard> tempTopCardsList = new List<GameplayCard>();

			double tempWidthOfOneResourcesPanel = 0;
			double tempMostLeftResourcesPanelPosX = 0;

			List<int> allResourcesID = new List<int>();

			for (int i = 0; i < Level.CardsStates.Count; i++)
			{
				if (Level.CardsStates[i].IsWildCard)
				{
					tempWildCardsInLevelCount++;
				}
			}
			// Wild cards already collected from this level in earlier plays are subtracted, so
			// only the remaining ones appear as wild again.
			tempWildCardsInLevelCountToCollection = tempWildCardsInLevelCount - ProfilesController.Instance.CurrentProfile.GetCollectedWildCardsInLevelsCount(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentLevel);

			// Deck cards are created face down (turned 180 degrees about y) with placeholder
			// values; their real values come from the generated sets below.
			for (int i = 0; i < Level.CardsInDeckCount + (ProfilesController.Instance.CurrentProfile.DifficultyMode == DifficultyModeTypes.Casual ? 5 : 0); i++)
			{
				CardsInDeck.Add(CreateCard(DeckCardPosition + deckCardOffset * i, Quaternion.Euler(Vector3.up * 180f), CardSuits.Clubs, CardValues.Ace, false, false, false, i, false, true, true, CardEffects.Blank, 0));
			}

			for (int i = 0; i < Level.CardsStates.Count; i++)
			{
				// Wild cards on the field keep their wild flag only while the remaining count is
				// positive, so they lose it in level order: with 3 wild states and 2 collected
				// before, only the first stays wild and the other two become ordinary cards.
				CardsOnThePlayingField.Add(CreateCard(Level.CardsStates[i], false, false, true, GetRandomCardPosition(), Level.CardsStates[i].IsWildCard ? Quaternion.Euler(new Vector3(0, 0, 0)) : Quaternion.Euler(Vector3.up * 180f), tempWildCardsInLevelCountToCollection > 0 ? Level.CardsStates[i].IsWildCard : false));
				if (Level.CardsStates[i].IsWildCard)
				{
					tempWildCardsInLevelCountToCollection--;
				}
				// Static cards keep the values set in the level; their values are recorded per
				// suit so the generated sets leave them out.
				if (CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].IsStatic)
				{
					if (tempStaticCardValues.ContainsKey(CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Suit))
					{
						tempStaticCardValues[CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Suit].Add(CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Value);
					}
					else
					{
						tempStaticCardValues.Add(CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Suit, new List<CardValues> { CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Value });
					}
				}
			}

			// Rebuilds the wild-card slot from the profile, spreading cards a third of
			// WildDeckSize.x apart and 0.2 closer to the camera each, with the slot index as
			// layer.
			for (int i = 0; i < ProfilesController.Instance.CurrentProfile.CollectedWildCards.Count; i++)
			{
				GameplayCard tempCard = CreateCard(ProfilesController.Instance.CurrentProfile.CollectedWildCards[i], true, false, true, CollectedWildCardPosition + new Vector3(WildDeckSize.x / 3f * CardsInWildDeck.Count, 0, -0.2f * CardsInWildDeck.Count), Quaternion.Euler(new Vector3(0, 0, 0)), true);
				tempCard.Layer = CardsInWildDeck.Count;
				CardsInWildDeck.Add(tempCard);
			}

			// Cards on the lowest layer are the ones resources can sit on. Field cards and level
			// states are paired by index, which holds because the field list was filled above in
			// CardsStates order.
			tempMinimalLayer = GetMinimalCardsLayer();
			for (int i = 0; i < Level.CardsStates.Count; i++)
			{
				if (Level.CardsStates[i].Layer == tempMinimalLayer)
				{
					tempTopCardsStatesList.Add(Level.CardsStates[i]);
					tempTopCardsList.Add(CardsOnThePlayingField[i]);
				}
			}

			int tempCurrentGeneratedCardIndex = 0;
			int tempCurrentCardIndex = 0;
			// Each pass builds one set of every suit and value from Ace to King, less the static
			// cards' values, shuffles it and hands values out. The card index carries over between
			// passes while the set index restarts, so a later set continues where the previous one
			// ran out.
			for (int j = 0; j < decksCount; j++)
			{
				List<GameplayCardState> tempGeneratedCards = new List<GameplayCardState>();
				for (int i = 0; i < (int)CardSuits.EnumCount; i++)
				{
					for (int k = (int)CardValues.Ace; k <= (int)CardValues.King; k++)
					{
						if (tempStaticCardValues.ContainsKey((CardSuits)i))
						{
							if (!tempStaticCardValues[(CardSuits)i].Contains((CardValues)k))
							{
								tempGeneratedCards.Add(new GameplayCardState(Vector3.zero, Quaternion.Euler(Vector3.zero), Quaternion.Euler(Vector3.zero), (CardSuits)i, (CardValues)k, false, false, false, 0, CardEffects.Blank, 0));
							}
						}
						else
						{
							tempGeneratedCards.Add(new GameplayCardState(Vector3.zero, Quaternion.Euler(Vector3.zero), Quaternion.Euler(Vector3.zero), (CardSuits)i, (CardValues)k, false, false, false, 0, CardEffects.Blank, 0));
						}
					}
				}
				// Moves the front entry to a random position of the shortened list once per entry,
				// which mixes the set in place with the same System.Random.
				for (int k = 0; k < tempGeneratedCards.Count; k++)
				{
					GameplayCardState tempCard = tempGeneratedCards[0];
					tempGeneratedCards.RemoveAt(0);
					tempGeneratedCards.Insert(tempRandom.Next(tempGeneratedCards.Count), tempCard);
				}

				tempCurrentGeneratedCardIndex = 0;
				while (tempCurrentGeneratedCardIndex < tempGeneratedCards.Count && tempCurrentCardIndex < Cards.Count)
				{
					// Static cards, Jokers and cards already in the wild-card slot keep their
					// values; they are only redrawn with LoadAppearance and do not use up a
					// generated entry.
					if (!Cards[tempCurrentCardIndex].IsStatic)
					{
						if (!Cards[tempCurrentCardIndex].IsWildCard || (Cards[tempCurrentCardIndex].IsWildCard && Cards[tempCurrentCardIndex].Value != CardValues.Joker && !CardsInWildDeck.Contains(Cards[tempCurrentCardIndex])))
						{
							Cards[tempCurrentCardIndex].Suit = tempGeneratedCards[tempCurrentGeneratedCardIndex].Suit;
							Cards[tempCurrentCardIndex].Value = tempGeneratedCards[tempCurrentGeneratedCardIndex].Value;
							tempCurrentGeneratedCardIndex++;
							tempCurrentCardIndex++;
							continue;
						}
					}
					Cards[tempCurrentCardIndex].LoadAppearance();
					tempCurrentCardIndex++;
				}
			}

			// Coins are always entry 0, which CompleteLevel's earned text and
			// ConvertCardsInDeckToCurrency rely on.
			Currencies.Add(new Currency(CurrencyTypes.Coins, 0));
			for (int i = 0; i < Level.ResourcesIDInLevel.Count; i++)
			{
				if (!allResourcesID.Contains(Level.ResourcesIDInLevel[i]))
				{
					allResourcesID.Add(Level.ResourcesIDInLevel[i]);
				}
			}

			// Resource panels are centred in ResourcesPanelSize.x: width 600 with 4 panel objects
			// gives 200 per panel; 2 resources start at -300 + 200 * 2 / 2 = -100 and sit at -100
			// and 100, while 3 sit at -200, 0 and 200.
			tempWidthOfOneResourcesPanel = ResourcesPanelSize.x / (ResourcesPanelsObjects.Count - 1);
			tempMostLeftResourcesPanelPosX = -1 * (ResourcesPanelSize.x / 2f) + tempWidthOfOneResourcesPanel * (ResourcesPanelsObjects.Count - allResourcesID.Count) / 2;
			// j starts at 1 because CurrencyPanels[0] belongs to coins, which keeps panel indexes
			// equal to Currencies indexes.
			for (int i = 0, j = 1; i < allResourcesID.Count; i++, j++)
			{
				Currencies.Add(new Currency((CurrencyTypes)allResourcesID[i], 0));
				CurrencyPanels[j].Type = (CurrencyTypes)allResourcesID[i];
				ResourcesPanelsObjects[i].transform.localPosition = new Vector3((float)(tempMostLeftResourcesPanelPosX + i * tempWidthOfOneResourcesPanel), 0, 0);
				ResourcesPanelsObjects[i].SetActive(true);
				ResourcesPanelsObjectsFinishWindow[i].GetComponent<CurrencyPanel>().Type = (CurrencyTypes)allResourcesID[i];
				ResourcesPanelsObjectsFinishWindow[i].transform.localPosition = new Vector3((float)(tempMostLeftResourcesPanelPosX + i * tempWidthOfOneResourcesPanel), 0, 0);
				ResourcesPanelsObjectsFinishWindow[i].gameObject.SetActive(true);
			}

			// Every resource entry of the level is put on a different random top-layer card;
			// chosen cards leave the candidate lists. Each needs a free pooled moving object.
			for (int i = 0; i < Level.ResourcesIDInLevel.Count; i++)
			{
				int tempRandomIndex = UnityEngine.Random.RandomRange(0, tempTopCardsStatesList.Count);
				CurrencyMovingObject tempAvailableMovingObject = GetAvailableMovingObject();

				GameplayCardState tempCardState = tempTopCardsStatesList[tempRandomIndex];
				GameplayCard tempCard = tempTopCardsList[tempRandomIndex];
				CurrencyPanel tempCurrencyPanel = GetCurrencyPanelWithType((CurrencyTypes)Level.ResourcesIDInLevel[i]);

				tempTopCardsStatesList.Remove(tempCardState);
				tempTopCardsList.Remove(tempCard);

				tempAvailableMovingObject.CurrentCurrency.Type = tempCurrencyPanel.Type;
				tempAvailableMovingObject.CurrentCurrency.Quantity = Level.ResourcesQuantityInLevel[i];
				tempAvailableMovingObject.transform.localPosition = tempCardState.Position;
				// The target is the panel icon's world position converted into the card parent's
				// local space, the space the moving object travels in.
				tempAvailableMovingObject.BufferFinishPosition = CardsParentObject.transform.InverseTransformPoint(tempCurrencyPanel.CurrencyIconImage.transform.position);

				tempAvailableMovingObject.Initialize(Resources.Load<Sprite>("Textures/Resources/" + tempAvailableMovingObject.CurrentCurrency.Type.ToString() + " Icon"), "Gameplay", 2, Vector3.one, Vector2.one * 70);
				tempCard.CurrencyMovingObject = tempAvailableMovingObject;
			}

			// Mixes the KingStamp list the same way as the generated sets, which decides which
			// stamp is cleared first, since the collection code always clears index 0.
			if (Effects.ContainsKey(CardEffects.KingStamp))
			{
				for (int i = 0; i < Effects[CardEffects.KingStamp].Count; i++)
				{
					GameplayCardEffect tempEffect = Effects[CardEffects.KingStamp][0];
					Effects[CardEffects.KingStamp].RemoveAt(0);
					Effects[CardEffects.KingStamp].Insert(tempRandom.Next(Effects[CardEffects.KingStamp].Count), tempEffect);
				}
			}

			StartTime = DateTime.Now;
			// Emptying these four lists disables undo until the next snapshot, because
			// RemoveCardsStateFromBuffer acts only when one of them has entries.
			BufferCardsInDeck.Clear();
			BufferCardsOnThePlayingField.Clear();
			BufferCardsInCollection.Clear();
			BufferCardsInWildDeck.Clear();
			EnableTutorial();

			InvokeGameplayEvent("Level Loaded");

			// Dealing runs as a coroutine; the temporary-effect loop starts only when the level
			// lists temporary effects.
			StartCoroutine(MoveCardsToStartPosition());
			if (Level.TempEffectsIDInLevel.Count > 0)
			{
				StartCoroutine(CreatingTempEffect());
			}
		}
		public void CompleteLevel()
		{
			// Stops every coroutine on this component, including the temporary-effect loop, so
			// nothing changes the field while results are shown.
			StopAllCoroutines();
			IsLevelComplete = true;
			InvokeGameplayEvent("Level Complete");
			EndTime = DateTime.Now;
			int starsCount = 0;
			int tempCardsOnThePlayingFieldCount = 0;
			LevelData tempLevelData = ProfilesController.Instance.CurrentProfile.GetLevelData(CurrentWorld, CurrentLevel);
			if (!tempLevelData.IsPassed)
			{
				EventAlertSystemController.Instance.ShowAlert("World " + CurrentWorld + " Level " + CurrentLevel + " Passed");
			}
			// Counts cards left behind: every non-wild card still on the field plus every wild
			// card there that is not active.
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].IsWildCard)
				{
					if (!CardsOnThePlayingField[i].IsActive)
					{
						tempCardsOnThePlayingFieldCount++;
					}
				}
				else
				{
					tempCardsOnThePlayingFieldCount++;
				}
			}
			// Stars by leftovers: none gives 3, one gives 2, two give 1, three or more give 0.
			if (tempCardsOnThePlayingFieldCount > 0)
			{
				if (tempCardsOnThePlayingFieldCount > 1)
				{
					if (tempCardsOnThePlayingFieldCount > 2)
					{
						starsCount = 0;
					}
					else
					{
						starsCount = 1;
					}
				}
				else
				{
					starsCount = 2;
				}
			}
			else
			{
				starsCount = 3;
			}
			if (starsCount > 0)
			{
				AudioController.Instance.PlaySound(AudioKeys.LevelComplete);
			}
			else
			{
				AudioController.Instance.PlaySound(AudioKeys.Gameover);
			}
			// The saved star count never goes down; replaying with a worse result keeps the
			// earlier best.
			if (tempLevelData.StarsCount < starsCount)
			{
				ProfilesController.Instance.CurrentProfile.SetLevelData(CurrentWorld, CurrentLevel, true, starsCount, true);
			}
			else
			{
				ProfilesController.Instance.CurrentProfile.SetLevelData(CurrentWorld, CurrentLevel, true, tempLevelData.StarsCount, true);
			}
			for (int i = 0; i < Currencies.Count; i++)
			{
				if (Currencies[i].Type == CurrencyTypes.Coins)
				{
					// Coins are scaled by the best combo: 120 coins, best combo 8 and minimum 3
					// give 120 * 1.5 = 180. A best combo below the minimum gives a multiplier
					// under 1, e.g. 0.8 for 1 against 3. Convert.ToInt32 rounds half values to the
					// nearest even number.
					Currencies[i].Quantity = Convert.ToInt32(Currencies[i].Quantity * (1 + (MaxComboCollected - MiniMalComboSize) / 10f));
				}
				ProfilesController.Instance.CurrentProfile.AddCurrency(Currencies[i]);
			}
			ProfilesController.Instance.CurrentProfile.IncreaseLevelProgress();
			StartCoroutine(ShowStars(starsCount));

			HeadWindowText.text = Localizator.GetRegexText("level_window_name", " %s", " " + ((CurrentWorld - 1) * Game.Instance.LevelInWorldCount + CurrentLevel));
			// Builds a zero-padded HH:MM:SS text, e.g. 5 minutes 7 seconds gives "00:05:07"; whole
			// days are not included in Hours.
			TimeText.text = (EndTime - StartTime).Hours > 9 ? (EndTime - StartTime).Hours.ToString() + ":" : "0" + (EndTime - StartTime).Hours.ToString() + ":";
			TimeText.text += (EndTime - StartTime).Minutes > 9 ? (EndTime - StartTime).Minutes.ToString() + ":" : "0" + (EndTime - StartTime).Minutes.ToString() + ":";
			TimeText.text += (EndTime - StartTime).Seconds > 9 ? (EndTime - StartTime).Seconds.ToString() : "0" + (EndTime - StartTime).Seconds.ToString();

			// Entry 0 is coins, already scaled by the combo multiplier above.
			EarnedCurrencyText.text = Currencies[0].Quantity.ToString();
			AllAmountCurrencyText.text = ProfilesController.Instance.CurrentProfile.GetCurrency(CurrencyTypes.Coins).Quantity.ToString();
			MaximumComboText.text = MaxComboCollected.ToString();

			FinishWindowObject.SetActive(true);
		}
		public void EnableTutorial()
		{
			TutorialController.Instance.EnablePage(Level.TutorialPageInLevel);
		}

		/// <summary>
		/// Creates a card from explicit values under the card parent, with z forced to 0. The
		/// rotation goes either on the inner MainElementsObject or on the card's own transform.
		/// Every card is added to Cards and its effect, if any, to Effects under its type.
		/// </summary>
		public GameplayCard CreateCard(Vector3 position, Quaternion rotation, CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, bool isPlayable, bool isInDeck, bool applyForMainElementsObject, CardEffects effect, int effectParameter, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0)
		{
			GameObject tempObject = Instantiate(CardPrefab);
			GameplayCard tempComponent = tempObject.GetComponent<GameplayCard>();

			tempObject.transform.SetParent(CardsParentObject.transform);
			tempObject.transform.localScale = Vector3.one;
			tempObject.transform.localPosition = new Vector3(position.x, position.y, 0f);
			if (applyForMainElementsObject)
			{
				tempComponent.MainElementsObject.transform.localRotation = rotation;
			}
			else
			{
				tempObject.transform.localRotation = rotation;
			}

			tempComponent.Initialize(suit, value, isStatic, isWildCard, isActive, layer, effect, effectParameter, extraEffect, extraEffectParameter);
			tempComponent.IsPlayable = isPlayable;
			tempComponent.IsInDeck = isInDeck;

			Cards.Add(tempComponent);
			if (tempComponent.Effect != null)
			{
				if (Effects.ContainsKey(tempComponent.Effect.Effect))
				{
					Effects[tempComponent.Effect.Effect].Add(tempComponent.Effect);
				}
				else
				{
					Effects.Add(tempComponent.Effect.Effect, new List<GameplayCardEffect> { tempComponent.Effect });
				}
			}

			return tempComponent;
		}
		/// <summary>
		/// Creates a card from a saved state, with the caller's wild flag, position and rotation
		/// used in place of the state's; the card is registered in Cards and Effects before it is
		/// placed.
		/// </summary>
		public GameplayCard CreateCard(GameplayCardState cardState, bool isPlayable, bool isInDeck, bool applyForMainElementsObject, Vector3 overridePosion, Quaternion overrideRotation, bool overrideWildCardState)
		{
			GameObject tempObject = Instantiate(CardPrefab);
			tempObject.transform.SetParent(CardsParentObject.transform);
			tempObject.transform.localScale = Vector3.one;
			GameplayCard tempComponent = tempObject.GetComponent<GameplayCard>();

			tempComponent.Initialize(cardState.Suit, cardState.Value, cardState.IsStatic, overrideWildCardState, cardState.IsActive, cardState.Layer, cardState.Effect, cardState.EffectParameter, cardState.ExtraEffect, cardState.ExtraEffectParameter);
			tempComponent.IsPlayable = isPlayable;
			tempComponent.IsInDeck = isInDeck;

			Cards.Add(tempComponent);
			if (tempComponent.Effect != null)
			{
				if (Effects.ContainsKey(tempComponent.Effect.Effect))
				{
					Effects[tempComponent.Effect.Effect].Add(tempComponent.Effect);
				}
				else
				{
					Effects.Add(tempComponent.Effect.Effect, new List<GameplayCardEffect> { tempComponent.Effect });
				}
			}
			tempObject.transform.localPosition = overridePosion;
			if (applyForMainElementsObject)
			{
				tempComponent.MainElementsObject.transform.localRotation = overrideRotation;
			}
			else
			{
				tempObject.transform.localRotation = overrideRotation;
			}
			return tempComponent;
		}
		/// <summary>
		/// Destroys the wild-card slot's objects and rebuilds it from the profile, with the same
		/// spacing and layers as LoadLevel.
		/// </summary>
		public void ReloadWildCard()
		{
			for (int i = 0; i < CardsInWildDeck.Count; i++)
			{
				Destroy(CardsInWildDeck[i].gameObject);
			}
			CardsInWildDeck.Clear();
			for (int i = 0; i < ProfilesController.Instance.CurrentProfile.CollectedWildCards.Count; i++)
			{
				GameplayCard tempCard = CreateCard(ProfilesController.Instance.CurrentProfile.CollectedWildCards[i], true, false, true, CollectedWildCardPosition + new Vector3(WildDeckSize.x / 3f * CardsInWildDeck.Count, 0, -0.2f * CardsInWildDeck.Count), Quaternion.Euler(new Vector3(0, 0, 0)), true);
				tempCard.Layer = CardsInWildDeck.Count;
				CardsInWildDeck.Add(tempCard);
			}
		}
		/// <summary>
		/// The first branch sends the card to the collected pile: any non-wild card, any wild card
		/// once the slot holds four or more, and a wild card played from the slot. Every other wild
		/// card goes to the slot in the else branch.
		/// </summary>
		public void AddCardToCollection(GameplayCard card)
		{
			if (!card.IsWildCard || (card.IsWildCard && CardsInWildDeck.Count >= 4 || card.IsWildCard && CardsInWildDeck.Contains(card)))
			{
				CardsInCollection.Add(card);

				// Each collected card sits 0.2 closer to the camera than the one below, so the
				// newest is drawn on top.
				Vector3 tempFinishCardPosition = CollectedCardPosition + new Vector3(0, 0, -0.2f * CardsInCollection.Count);
				if (CardsInDeck.Contains(card))
				{
					CardsInDeck.Remove(card);
				}
				else if (CardsOnThePlayingField.Contains(card))
				{
					CardsOnThePlayingField.Remove(card);
				}
				// Only cards from the field raise the combo, earn 5 coins and advance the effects;
				// a drawn deck card resets the combo to 0.
				if (!card.IsInDeck)
				{
					BufferComboCollected = ComboCollected;
					ComboCollected++;
					AddCurrency(CurrencyTypes.Coins, 5);
					if (card.Value == CardValues.Jack || card.Value == CardValues.Queen || card.Value == CardValues.King)
					{
						// Each KingStamp effect hides two extra images per collected face: images
						// 0 and 1 for Jacks, 2 and 3 for Queens, 4 and 5 for Kings. Two Jacks
						// collected hide images 0 and 1 on the first two stamps.
						CardValuesCollected.Add(card.Value);
						List<CardValues> tempCardValuesJack = new List<CardValues>();
						List<CardValues> tempCardValuesQueen = new List<CardValues>();
						List<CardValues> tempCardValuesKing = new List<CardValues>();
						for (int i = 0; i < CardValuesCollected.Count; i++)
						{
							switch (CardValuesCollected[i])
							{
								case CardValues.Jack:
									tempCardValuesJack.Add(CardValuesCollected[i]);
									break;
								case CardValues.Queen:
									tempCardValuesQueen.Add(CardValuesCollected[i]);
									break;
								case CardValues.King:
									tempCardValuesKing.Add(CardValuesCollected[i]);
									break;
							}
						}
						if (Effects.ContainsKey(CardEffects.KingStamp))
						{
							for (int i = 0; i < tempCardValuesJack.Count; i++)
							{
								if (i <= Effects[CardEffects.KingStamp].Count - 1)
								{
									Effects[CardEffects.KingStamp][i].EnableExtraImage(0, false);
									Effects[CardEffects.KingStamp][i].EnableExtraImage(1, false);
								}
							}
							for (int i = 0; i < tempCardValuesQueen.Count; i++)
							{
								if (i <= Effects[CardEffects.KingStamp].Count - 1)
								{
									Effects[CardEffects.KingStamp][i].EnableExtraImage(2, false);
									Effects[CardEffects.KingStamp][i].EnableExtraImage(3, false);
								}
							}
							for (int i = 0; i < tempCardValuesKing.Count; i++)
							{
								if (i <= Effects[CardEffects.KingStamp].Count - 1)
								{
									Effects[CardEffects.KingStamp][i].EnableExtraImage(4, false);
									Effects[CardEffects.KingStamp][i].EnableExtraImage(5, false);
								}
							}
						}
					}
					// One of each face clears the first KingStamp card's effect and takes one
					// Jack, one Queen and one King off the tally; extra faces stay counted for the
					// next stamp.
					if (CardValuesCollected.Contains(CardValues.Jack) && CardValuesCollected.Contains(CardValues.Queen) && CardValuesCollected.Contains(CardValues.King))
					{
						if (Effects.ContainsKey(CardEffects.KingStamp) && Effects[CardEffects.KingStamp].Count > 0)
						{
							Effects[CardEffects.KingStamp][0].CardOwner.RemoveEffect(null, true);
							// The count is checked after RemoveEffect, and the key is dropped once
							// no KingStamp effect is left.
							if (Effects[CardEffects.KingStamp].Count == 0)
							{
								Effects.Remove(CardEffects.KingStamp);
							}
							CardValuesCollected.Remove(CardValues.Jack);
							CardValuesCollected.Remove(CardValues.Queen);
							CardValuesCollected.Remove(CardValues.King);
						}
					}
					// Red suits count down RedStamp effects and black suits BlackStamp effects.
					// Finished effects are gathered first and removed afterwards, so the list is
					// not changed while it is being walked.
					if (card.Suit == CardSuits.Hearts || card.Suit == CardSuits.Diamonds)
					{
						if (Effects.ContainsKey(CardEffects.RedStamp))
						{
							List<GameplayCardEffect> tempEffectsToRemove = new List<GameplayCardEffect>();
							for (int i = 0; i < Effects[CardEffects.RedStamp].Count; i++)
							{
								Effects[CardEffects.RedStamp][i].DecreaseParameter();
								if (Effects[CardEffects.RedStamp][i].CurrentEffectParameter == 0)
								{
									tempEffectsToRemove.Add(Effects[CardEffects.RedStamp][i]);
								}
							}
							for (int i = 0; i < tempEffectsToRemove.Count; i++)
							{
								tempEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
							}
							if (Effects[CardEffects.RedStamp].Count == 0)
							{
								Effects.Remove(CardEffects.RedStamp);
							}
						}
					}
					if (card.Suit == CardSuits.Clubs || card.Suit == CardSuits.Spades)
					{
						if (Effects.ContainsKey(CardEffects.BlackStamp))
						{
							List<GameplayCardEffect> tempEffectsToRemove = new List<GameplayCardEffect>();
							for (int i = 0; i < Effects[CardEffects.BlackStamp].Count; i++)
							{
								Effects[CardEffects.BlackStamp][i].DecreaseParameter();
								if (Effects[CardEffects.BlackStamp][i].CurrentEffectParameter == 0)
								{
									tempEffectsToRemove.Add(Effects[CardEffects.BlackStamp][i]);
								}
							}
							for (int i = 0; i < tempEffectsToRemove.Count; i++)
							{
								tempEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
							}
							if (Effects[CardEffects.BlackStamp].Count == 0)
							{
								Effects.Remove(CardEffects.BlackStamp);
							}
						}
					}
					// KingChain effects end once the current combo reaches their parameter.
					if (Effects.ContainsKey(CardEffects.KingChain))
					{
						List<GameplayCardEffect> tempEffectsToRemove = new List<GameplayCardEffect>();
						for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
						{
							if (ComboCollected >= Effects[CardEffects.KingChain][i].EffectParameter)
							{
								tempEffectsToRemove.Add(Effects[CardEffects.KingChain][i]);
							}
						}
						for (int i = 0; i < tempEffectsToRemove.Count; i++)
						{
							tempEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
						}
						if (Effects[CardEffects.KingChain].Count == 0)
						{
							Effects.Remove(CardEffects.KingChain);
						}
					}
					if (Effects.ContainsKey(CardEffects.AddingCard))
					{
						// Walking from the end keeps the loop valid if DecreaseParameter takes an
						// effect out of its list.
						for (int i = Effects[CardEffects.AddingCard].Count - 1; i >= 0; i--)
						{
							Effects[CardEffects.AddingCard][i].DecreaseParameter();
						}
						if (Effects[CardEffects.AddingCard].Count == 0)
						{
							Effects.Remove(CardEffects.AddingCard);
						}
					}
					if (Effects.ContainsKey(CardEffects.RemovingCard))
					{
						for (int i = Effects[CardEffects.RemovingCard].Count - 1; i >= 0; i--)
						{
							Effects[CardEffects.RemovingCard][i].DecreaseParameter();
						}
						if (Effects[CardEffects.RemovingCard].Count == 0)
						{
							Effects.Remove(CardEffects.RemovingCard);
						}
					}
					// Skill cooldowns drop once per card collected from the field.
					DecreaseSkillsCooldownTimes();
				}
				else
				{
					BufferComboCollected = ComboCollected;
					ComboCollected = 0;
				}
				// The collected card becomes the reference for the next CanBeCollected checks.
				CurrentCardSuit = card.Suit;
				CurrentCardValue = card.Value;
				card.IsPlayable = false;
				card.transform.localEulerAngles = Vector3.zero;
				// Playing a wild card from the slot also removes it from the profile, earns a
				// trophy and closes the gap in the slot.
				if (card.IsWildCard && CardsInWildDeck.Contains(card))
				{
					CardsInWildDeck.Remove(card);
					ProfilesController.Instance.CurrentProfile.RemoveWildCardFromCollectedWildCards(new GameplayCardState(card));
					ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType7, 1);
					RecalculateWildCardsPositions();
				}
				// When this was the last field card, CheckLevelToComplete is called only from the
				// end of the card's move or the resource pickup, so the finish sequence waits for
				// the animation.
				if (CardsOnThePlayingField.Count <= 0)
				{
					if (card.CurrencyMovingObject != null)
					{
						if (card.IsInDeck)
						{
							card.MoveForTime(tempFinishCardPosition, Constants.CardMoveTime, true, null);
							card.Enable();
							card.IsInDeck = false;
						}
						else
						{
							// A field card first hops up and left, one unit toward the camera, for
							// half the move time, plays its rotate animation and then slides onto
							// the pile.
							card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () =>
							{
								card.MoveForTime(tempFinishCardPosition, Constants.CardMoveTime, true, null);
							});
							card.PlayAnimation("Rotate");
						}
						card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
						card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40, () =>
						{
							AddCurrency(card.CurrencyMovingObject.CurrentCurrency);
							InvokeGameplayEvent("Resource Collected");
							CheckLevelToComplete();
						});
					}
					else
					{
						if (card.IsInDeck)
						{
							card.MoveForTime(tempFinishCardPosition, Constants.CardMoveTime, true, () => { CheckLevelToComplete(); });
							card.Enable();
							card.IsInDeck = false;
						}
						else
						{
							card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () =>
							{
								card.MoveForTime(tempFinishCardPosition, Constants.CardMoveTime, true, () => { CheckLevelToComplete(); });
							});
							card.PlayAnimation("Rotate");
						}
					}
				}
				else
				{
					if (card.IsInDeck)
					{
						card.MoveForTime(tempFinishCardPosition, Constants.CardMoveTime, true, null);
						card.Enable();
						card.IsInDeck = false;
					}
					else
					{
						card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () =>
						{
							card.MoveForTime(tempFinishCardPosition, Constants.CardMoveTime, true, null);
						});
						card.PlayAnimation("Rotate");
					}

					// With field cards left, the check runs at once and again when a carried
					// resource arrives, which keeps the complete-level button current.
					if (card.CurrencyMovingObject != null)
					{
						card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
						card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40, () =>
						{
							AddCurrency(card.CurrencyMovingObject.CurrentCurrency);
							InvokeGameplayEvent("Resource Collected");
							CheckLevelToComplete();
						});
					}
					CheckLevelToComplete();
					InvokeGameplayEvent("Card Collected");
				}
			}
			else
			{
				// A snapshot is taken before a wild card is moved into the slot, so this step can
				// be undone.
				AddCardsStateToBuffer();
				CardsInWildDeck.Add(card);
				if (CardsInDeck.Contains(card))
				{
					CardsInDeck.Remove(card);
				}
				else if (CardsOnThePlayingField.Contains(card))
				{
					CardsOnThePlayingField.Remove(card);
				}
				// Layer equals the slot index, the same numbering RecalculateWildCardsPositions
				// gives.
				card.Layer = CardsInWildDeck.Count - 1;
				card.IsPlayable = true;
				card.IsActive = true;
				card.IsInDeck = false;
				card.transform.localEulerAngles = Vector3.zero;
				card.MoveForTime(CollectedWildCardPosition + new Vector3(WildDeckSize.x / 3f * (CardsInWildDeck.Count - 1), 0, -0.2f * CardsInWildDeck.Count), Constants.CardMoveTime, true, null);
				card.Enable();
				if (card.CurrencyMovingObject != null)
				{
					card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
					card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40, () =>
					{
						AddCurrency(card.CurrencyMovingObject.CurrentCurrency);
						InvokeGameplayEvent("Resource Collected");
						CheckLevelToComplete();
					});
				}
				// The per-level count raised here is what LoadLevel subtracts on the next play, so
				// the card does not appear as wild again.
				ProfilesController.Instance.CurrentProfile.AddWildCardToCollectedWildCards(new GameplayCardState(card));
				ProfilesController.Instance.CurrentProfile.IncreaseColledctedWildCardsInLevelsCount(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentLevel);
				CheckLevelToComplete();
				InvokeGameplayEvent("Wild Card Collected");
			}
		}
		public void AddLastCardInDeckToCollection()
		{
			// An empty deck makes this do nothing.
			if (CardsInDeck.Count > 0)
			{
				// Before the draw, every active non-wild field card that could be collected now
				// and has none of the five listed effects gets Drag called. With a Joker as
				// current card this step is skipped.
				if (CurrentCardValue != CardValues.Joker)
				{
					List<GameplayCard> tempAvailableToCollectCards = new List<GameplayCard>();
					for (int i = 0; i < CardsOnThePlayingField.Count; i++)
					{
						if (CanBeCollected(CardsOnThePlayingField[i]) && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard)
						{
							if (CardsOnThePlayingField[i].Effect != null)
							{
								if (CardsOnThePlayingField[i].Effect.Effect != CardEffects.Block && CardsOnThePlayingField[i].Effect.Effect != CardEffects.KingStamp && CardsOnThePlayingField[i].Effect.Effect != CardEffects.RedStamp && CardsOnThePlayingField[i].Effect.Effect != CardEffects.BlackStamp && CardsOnThePlayingField[i].Effect.Effect != CardEffects.KingChain)
								{
									tempAvailableToCollectCards.Add(CardsOnThePlayingField[i]);
								}
							}
							else
							{
								tempAvailableToCollectCards.Add(CardsOnThePlayingField[i]);
							}
						}
					}
					for (int i = 0; i < tempAvailableToCollectCards.Count; i++)
					{
						tempAvailableToCollectCards[i].Drag();
					}
				}
				AddCardToCollection(CardsInDeck[CardsInDeck.Count - 1]);
			}
		}
		public void CheckLevelToComplete()
		{
			// An empty field starts the finish sequence. Otherwise the complete-level button is
			// hidden while the deck has cards and shown once the deck is empty and no move is
			// left; with an empty deck and a move left it keeps its state.
			if (CardsOnThePlayingField.Count <= 0)
			{
				StartCoroutine(ConvertCardsInDeckToCurrency());
			}
			else
			{
				if (CardsInDeck.Count > 0)
				{
					CompleteLevelButtonObject.SetActive(false);
				}
				else if (!HasStep())
				{
					CompleteLevelButtonObject.SetActive(true);
				}
			}
		}
		public bool HasStep()
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				// A move exists when a field card is collectible, active and not held by an
				// effect.
				if (CanBeCollected(CardsOnThePlayingField[i]) && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsHeldByEffect())
				{
					return true;
				}
			}
			return false;
		}

		public bool CanBeCollected(GameplayCard card)
		{
			// Collectible when one value step away from the current card, e.g. 6 or 8 on a 7, with
			// Ace and King next to each other both ways. Wild cards always qualify, and a Joker as
			// current card accepts any card.
			if (CurrentCardValue + 1 == card.Value || CurrentCardValue - 1 == card.Value)
			{
				return true;
			}
			if ((CurrentCardValue == CardValues.Ace && card.Value == CardValues.King) || (CurrentCardValue == CardValues.King && card.Value == CardValues.Ace))
			{
				return true;
			}
			if (card.IsWildCard)
			{
				return true;
			}
			if (CurrentCardValue == CardValues.Joker)
			{
				return true;
			}
			return false;
		}
		public void UnlockAllBlockedCards()
		{
			// Each pass removes the first Block effect; the loop ends only once RemoveEffect has
			// taken each entry out of the list, and then the key is dropped.
			if (Effects.ContainsKey(CardEffects.Block))
			{
				while (Effects[CardEffects.Block].Count > 0)
				{
					Effects[CardEffects.Block][0].CardOwner.RemoveEffect(null, true);
				}
				Effects.Remove(CardEffects.Block);
			}
		}
		/// <summary>
		/// The top card leaves the collected list at once, while its disappearance plays for 1.5
		/// seconds before the new top becomes the current card.
		/// </summary>
		public IEnumerator RemoveLastCardInCollection()
		{
			CardsInCollection[CardsInCollection.Count - 1].PlayAnimation("Effective Disappearance Active");
			CardsInCollection.RemoveAt(CardsInCollection.Count - 1);
			yield return new WaitForSeconds(1.5f);
			if (CardsInCollection.Count > 0)
			{
				CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
				CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
			}
			else
			{
				// With the pile empty the current card becomes a Joker, so the drawn card and any
				// later one can be collected.
				CurrentCardSuit = CardSuits.Diamonds;
				CurrentCardValue = CardValues.Joker;
				AddLastCardInDeckToCollection();
			}
		}
		/// <summary>
		/// Lays the slot out again from index 0 after a card left it, giving each card its index as
		/// layer.
		/// </summary>
		public void RecalculateWildCardsPositions()
		{
			for (int i = 0; i < CardsInWildDeck.Count; i++)
			{
				CardsInWildDeck[i].transform.localPosition = CollectedWildCardPosition + new Vector3(WildDeckSize.x / 3f * i, 0, -0.2f * i);
				CardsInWildDeck[i].Layer = i;
			}
		}
		public void InitializeSkills()
		{
			for (int i = 0; i < Skills.Count; i++)
			{
				Skills[i].Initialize();
			}
		}
		public void DecreaseSkillsCooldownTimes()
		{
			// Profiles are saved once, only if at least one skill reported a change.
			bool tempNeedSave = false;
			for (int i = 0; i < Skills.Count; i++)
			{
				if (Skills[i].DecreaseCooldownTime())
				{
					tempNeedSave = true;
				}
			}
			if (tempNeedSave)
			{
				ProfilesController.Instance.SaveProfilesData();
			}
		}
		public void SetLastCardInDeckToAvailableCard()
		{
			// Plays the blink on the top card of the collected pile.
			CardsInCollection[CardsInCollection.Count - 1].PlayAnimation("Effective Blink");
		}
		public void SetCardValueForLastCardInDeck(int value)
		{
			// The value is cast from an int and set on the top deck card; the current card is then
			// read again from the top of the collected pile, which this does not change.
			CardsInDeck[CardsInDeck.Count - 1].Value = (CardValues)value;
			CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
			CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
		}

		public void EnableDestroyEffect()
		{
			DestroyEffectAvailable = true;
		}
		public void DisableDestroyEffect()
		{
			// Cancels destroy mode and resets the cooldown of the skill with Id 2; when the mode
			// is already off nothing happens.
			if (DestroyEffectAvailable)
			{
				DestroyEffectAvailable = false;
				for (int i = 0; i < Skills.Count; i++)
				{
					if (Skills[i].Id == 2)
					{
						Skills[i].ResetCooldownTime();
						break;
					}
				}
			}
		}
		/// <summary>
		/// Always turns destroy mode off; the skill cooldown is reset only when asked, which the
		/// card destroy path does not do.
		/// </summary>
		public void DisableDestroyEffect(bool resetSkill)
		{
			DestroyEffectAvailable = false;
			if (resetSkill)
			{
				for (int i = 0; i < Skills.Count; i++)
				{
					if (Skills[i].Id == 2)
					{
						Skills[i].ResetCooldownTime();
						break;
					}
				}
			}
		}
		/// <summary>
		/// Removes a field card outright: it earns 5 coins and advances the same effects as a
		/// collection, but leaves the combo and current card alone and never adds to the collected
		/// pile.
		/// </summary>
		public void DestroyCard(GameplayCard card)
		{
			Cards.Remove(card);
			CardsOnThePlayingField.Remove(card);
			AddCurrency(CurrencyTypes.Coins, 5);
			if (card.Value == CardValues.Jack || card.Value == CardValues.Queen || card.Value == CardValues.King)
			{
				CardValuesCollected.Add(card.Value);
				List<CardValues> tempCardValuesJack = new List<CardValues>();
				List<CardValues> tempCardValuesQueen = new List<CardValues>();
				List<CardValues> tempCardValuesKing = new List<CardValues>();
				for (int i = 0; i < CardValuesCollected.Count; i++)
				{
					switch (CardValuesCollected[i])
					{
						case CardValues.Jack:
							tempCardValuesJack.Add(CardValuesCollected[i]);
							break;
						case CardValues.Queen:
							tempCardValuesQueen.Add(CardValuesCollected[i]);
							break;
						case CardValues.King:
							tempCardValuesKing.Add(CardValuesCollected[i]);
							break;
					}
				}
				if (Effects.ContainsKey(CardEffects.KingStamp))
				{
					for (int i = 0; i < tempCardValuesJack.Count; i++)
					{
						if (i <= Effects[CardEffects.KingStamp].Count - 1)
						{
							Effects[CardEffects.KingStamp][i].EnableExtraImage(0, false);
							Effects[CardEffects.KingStamp][i].EnableExtraImage(1, false);
						}
					}
					for (int i = 0; i < tempCardValuesQueen.Count; i++)
					{
						if (i <= Effects[CardEffects.KingStamp].Count - 1)
						{
							Effects[CardEffects.KingStamp][i].EnableExtraImage(2, false);
							Effects[CardEffects.KingStamp][i].EnableExtraImage(3, false);
						}
					}
					for (int i = 0; i < tempCardValuesKing.Count; i++)
					{
						if (i <= Effects[CardEffects.KingStamp].Count - 1)
						{
							Effects[CardEffects.KingStamp][i].EnableExtraImage(4, false);
							Effects[CardEffects.KingStamp][i].EnableExtraImage(5, false);
						}
					}
				}
			}
			// Unlike collection, a completed triple here empties the whole face tally.
			if (CardValuesCollected.Contains(CardValues.Jack) && CardValuesCollected.Contains(CardValues.Queen) && CardValuesCollected.Contains(CardValues.King))
			{
				if (Effects.ContainsKey(CardEffects.KingStamp) && Effects[CardEffects.KingStamp].Count > 0)
				{
					Effects[CardEffects.KingStamp][0].CardOwner.RemoveEffect(null, true);
					if (Effects[CardEffects.KingStamp].Count == 0)
					{
						Effects.Remove(CardEffects.KingStamp);
					}
					CardValuesCollected.Clear();
				}
			}
			if (card.Suit == CardSuits.Hearts || card.Suit == CardSuits.Diamonds)
			{
				if (Effects.ContainsKey(CardEffects.RedStamp))
				{
					List<GameplayCardEffect> tempEffectsToRemove = new List<GameplayCardEffect>();
					for (int i = 0; i < Effects[CardEffects.RedStamp].Count; i++)
					{
						Effects[CardEffects.RedStamp][i].DecreaseParameter();
						if (Effects[CardEffects.RedStamp][i].CurrentEffectParameter == 0)
						{
							tempEffectsToRemove.Add(Effects[CardEffects.RedStamp][i]);
						}
					}
					for (int i = 0; i < tempEffectsToRemove.Count; i++)
					{
						tempEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
					}
					if (Effects[CardEffects.RedStamp].Count == 0)
					{
						Effects.Remove(CardEffects.RedStamp);
					}
				}
			}
			if (card.Suit == CardSuits.Clubs || card.Suit == CardSuits.Spades)
			{
				if (Effects.ContainsKey(CardEffects.BlackStamp))
				{
					List<GameplayCardEffect> tempEffectsToRemove = new List<GameplayCardEffect>();
					for (int i = 0; i < Effects[CardEffects.BlackStamp].Count; i++)
					{
						Effects[CardEffects.BlackStamp][i].DecreaseParameter();
						if (Effects[CardEffects.BlackStamp][i].CurrentEffectParameter == 0)
						{
							tempEffectsToRemove.Add(Effects[CardEffects.BlackStamp][i]);
						}
					}
					for (int i = 0; i < tempEffectsToRemove.Count; i++)
					{
						tempEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
					}
					if (Effects[CardEffects.BlackStamp].Count == 0)
					{
						Effects.Remove(CardEffects.BlackStamp);
					}
				}
			}
			if (Effects.ContainsKey(CardEffects.KingChain))
			{
				List<GameplayCardEffect> tempEffectsToRemove = new List<GameplayCardEffect>();
				for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
				{
					if (ComboCollected >= Effects[CardEffects.KingChain][i].EffectParameter)
					{
						tempEffectsToRemove.Add(Effects[CardEffects.KingChain][i]);
					}
				}
				for (int i = 0; i < tempEffectsToRemove.Count; i++)
				{
					tempEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
				}
				if (Effects[CardEffects.KingChain].Count == 0)
				{
					Effects.Remove(CardEffects.KingChain);
				}
			}
			if (Effects.ContainsKey(CardEffects.AddingCard))
			{
				for (int i = Effects[CardEffects.AddingCard].Count - 1; i >= 0; i--)
				{
					Effects[CardEffects.AddingCard][i].DecreaseParameter();
				}
				if (Effects[CardEffects.AddingCard].Count == 0)
				{
					Effects.Remove(CardEffects.AddingCard);
				}
			}
			if (Effects.ContainsKey(CardEffects.RemovingCard))
			{
				for (int i = Effects[CardEffects.RemovingCard].Count - 1; i >= 0; i--)
				{
					Effects[CardEffects.RemovingCard][i].DecreaseParameter();
				}
				if (Effects[CardEffects.RemovingCard].Count == 0)
				{
					Effects.Remove(CardEffects.RemovingCard);
				}
			}
			card.IsPlayable = false;

			AudioController.Instance.PlaySound(AudioKeys.Shooting);
			// The card waits 0.5 seconds, then falls 700 units over 1 second; its object is
			// destroyed only then, followed by a completion check.
			card.MoveForTimeWithDelay(card.transform.localPosition + Vector3.down * 700f, 1f, 0.5f, true, () =>
			{
				Destroy(card.gameObject);
				CheckLevelToComplete();
			});
			card.PlayAnimation("Destroy");
			if (card.CurrencyMovingObject != null)
			{
				card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
				card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40, () =>
				{
					AddCurrency(card.CurrencyMovingObject.CurrentCurrency);
					InvokeGameplayEvent("Resource Collected");
					CheckLevelToComplete();
				});
			}
			// Ends destroy mode without resetting the skill cooldown, since the skill was used.
			DisableDestroyEffect(false);
			InvokeGameplayEvent("Destroy Card");
			if (UIEffectsBlockerObject.activeInHierarchy)
			{
				UIEffectsBlockerObject.SetActive(false);
			}
		}
		public void ShuffleAllCards()
		{
			// Ends a shuffle already running under that name before starting a new one.
			StopCoroutine("ShuffleCards");
			StartCoroutine(ShuffleCards());
		}
		public IEnumerator ShuffleCards()
		{
			// Collects the cards to hide: active playable non-wild cards plus any non-wild field
			// card whose face is turned toward the camera.
			List<GameplayCard> tempActiveCards = GetAllActiveCardsOnThePlayingField();
			List<CardSuits> tempAllCardSuits = new List<CardSuits>();
			List<CardValues> tempAllCardValues = new List<CardValues>();
			System.Random tempRandom = new System.Random();
			int tempRandomCardIndex = 0;

			// A snapshot first, so the shuffle can be undone; the UI stays blocked until the end.
			AddCardsStateToBuffer();
			UIBlockerObject.SetActive(true);
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].MainElementsObject.transform.localEulerAngles.y == 0 && !CardsOnThePlayingField[i].IsWildCard)
				{
					tempActiveCards.Add(CardsOnThePlayingField[i]);
				}
			}
			for (int i = 0; i < tempActiveCards.Count; i++)
			{
				tempActiveCards[i].Disable();
				yield return null;
			}

			// Pools suits and values from non-wild field cards and then deck cards; they are dealt
			// back in the same order below, so each card gets exactly one pooled entry.
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (!CardsOnThePlayingField[i].IsWildCard)
				{
					tempAllCardSuits.Add(CardsOnThePlayingField[i].Suit);
					tempAllCardValues.Add(CardsOnThePlayingField[i].Value);
				}
			}
			for (int i = 0; i < CardsInDeck.Count; i++)
			{
				tempAllCardSuits.Add(CardsInDeck[i].Suit);
				tempAllCardValues.Add(CardsInDeck[i].Value);
			}

			// With two or fewer entries, the first entry is moved to the end, so two cards swap;
			// with none (only wild cards left) there is nothing to mix.
			if (tempAllCardSuits.Count > 2)
			{
				// Same front-to-random-position mix as in LoadLevel, applied to both lists with
				// one index so suit and value stay paired.
				for (int i = 0; i < tempAllCardSuits.Count; i++)
				{
					CardSuits tempSuit = tempAllCardSuits[0];
					CardValues tempValue = tempAllCardValues[0];
					tempAllCardSuits.RemoveAt(0);
					tempAllCardValues.RemoveAt(0);
					tempRandomCardIndex = tempRandom.Next(tempAllCardSuits.Count);
					tempAllCardSuits.Insert(tempRandomCardIndex, tempSuit);
					tempAllCardValues.Insert(tempRandomCardIndex, tempValue);
				}
			}
			else if (tempAllCardSuits.Count > 0)
			{
				CardSuits tempSuit = tempAllCardSuits[0];
				CardValues tempValue = tempAllCardValues[0];
				tempAllCardSuits.RemoveAt(0);
				tempAllCardValues.RemoveAt(0);
				tempAllCardSuits.Add(tempSuit);
				tempAllCardValues.Add(tempValue);
			}

			yield return new WaitForSeconds(0.5f);
			// Wild cards are skipped both when pooling and when dealing, so they keep their
			// values.
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (!CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].Suit = tempAllCardSuits[0];
					CardsOnThePlayingField[i].Value = tempAllCardValues[0];
					tempAllCardSuits.RemoveAt(0);
					tempAllCardValues.RemoveAt(0);
				}
				yield return null;
			}
			for (int i = 0; i < CardsInDeck.Count; i++)
			{
				CardsInDeck[i].Suit = tempAllCardSuits[0];
				CardsInDeck[i].Value = tempAllCardValues[0];
				tempAllCardSuits.RemoveAt(0);
				tempAllCardValues.RemoveAt(0);
				yield return null;
			}
			yield return new WaitForSeconds(0.15f);
			for (int i = 0; i < tempActiveCards.Count; i++)
			{
				tempActiveCards[i].Enable();
				yield return null;
			}
			ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType5, 1);
			UIBlockerObject.SetActive(false);
			yield return null;
		}
		public void RemoveRandomCards(int count)
		{
			List<GameplayCard> tempCardsList = new List<GameplayCard>();
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (!CardsOnThePlayingField[i].IsWildCard)
				{
					tempCardsList.Add(CardsOnThePlayingField[i]);
				}
			}
			// With enough non-wild cards, count distinct random ones are removed after a snapshot;
			// otherwise every non-wild card is removed and no snapshot is taken.
			if (count <= tempCardsList.Count)
			{
				Instance.AddCardsStateToBuffer();
				for (int i = 0; i < count; i++)
				{
					GameplayCard tempCard = tempCardsList[UnityEngine.Random.Range(0, tempCardsList.Count)];
					tempCardsList.Remove(tempCard);
					tempCard.CardSelectionBorderObject.SetActive(false);
					tempCard.CardExtraSelectionBorderObject.SetActive(false);
					// The callback runs after the card's effect is removed: physics is turned off,
					// the card is unlinked from cards above and below, the cards below re-check
					// their state, and DestroyCard finishes it.
					tempCard.RemoveEffect(() =>
					{
						tempCard.Rigibody.simulated = false;
						for (int k = 0; k < tempCard.TopLyingCards.Count; k++)
						{
							tempCard.TopLyingCards[k].BottomLyingCards.Remove(tempCard);
						}
						for (int j = 0; j < tempCard.BottomLyingCards.Count; j++)
						{
							tempCard.BottomLyingCards[j].TopLyingCards.Remove(tempCard);
							tempCard.BottomLyingCards[j].Check(true);
						}
						DestroyCard(tempCard);
					}, false);
				}
			}
			else
			{
				List<GameplayCard> tempCardsList1 = new List<GameplayCard>();
				for (int i = 0; i < CardsOnThePlayingField.Count; i++)
				{
					if (!CardsOnThePlayingField[i].IsWildCard)
					{
						tempCardsList1.Add(CardsOnThePlayingField[i]);
					}
				}
				for (int i = 0; i < tempCardsList1.Count; i++)
				{
					GameplayCard tempCard = tempCardsList1[i];
					tempCard.CardSelectionBorderObject.SetActive(false);
					tempCard.CardExtraSelectionBorderObject.SetActive(false);
					tempCard.RemoveEffect(()=> 
					{
						tempCard.Rigibody.simulated = false;
						for (int k = 0; k < tempCard.TopLyingCards.Count; k++)
						{
							tempCard.TopLyingCards[k].BottomLyingCards.Remove(tempCard);
						}
						for (int j = 0; j < tempCard.BottomLyingCards.Count; j++)
						{
							tempCard.BottomLyingCards[j].TopLyingCards.Remove(tempCard);
							tempCard.BottomLyingCards[j].Check(true);
						}
						DestroyCard(tempCard);
					}, false);
				}
			}
		}

		/// <summary>
		/// Cards that are active, playable and not wild, used as targets for temporary effects and
		/// random values.
		/// </summary>
		public List<GameplayCard> GetAllActiveCardsOnThePlayingField()
		{
			List<GameplayCard> tempList = new List<GameplayCard>();
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].IsActive && CardsOnThePlayingField[i].IsPlayable && !CardsOnThePlayingField[i].IsWildCard)
				{
					tempList.Add(CardsOnThePlayingField[i]);
				}
			}
			return tempList;
		}
		public List<GameplayCard> GetAllInactiveCardsOnThePlayingField()
		{
			List<GameplayCard> tempList = new List<GameplayCard>();
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (!CardsOnThePlayingField[i].IsActive)
				{
					tempList.Add(CardsOnThePlayingField[i]);
				}
			}
			return tempList;
		}
		public List<GameplayCard> GetAllCardsOnThePlayingFieldWithLayer(int layer)
		{
			List<GameplayCard> tempList = new List<GameplayCard>();
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Layer == layer)
				{
					tempList.Add(CardsOnThePlayingField[i]);
				}
			}
			return tempList;
		}
		public CardValues GetAvailableCardValue(CardValues value)
		{
			// Picks the value one step above or below at random, mapping 0 or less to 2 and 14 or
			// more to 1, so 1 minus one gives 2 and 13 plus one gives 1.
			int tempValue = (int)value + ((UnityEngine.Random.Range(0, 2) % 2 == 0) ? 1 : -1);
			if (tempValue <= 0)
			{
				tempValue = 2;
			}
			else if (tempValue >= 14)
			{
				tempValue = 1;
			}
			return (CardValues)tempValue;
		}
		public CardValues GetRandomAvailableCardValue()
		{
			// Same step as GetAvailableCardValue from a random active card; at least one active
			// playable non-wild card has to exist.
			List<GameplayCard> tempCards = GetAllActiveCardsOnThePlayingField();
			int tempValue = (int)tempCards[UnityEngine.Random.Range(0, tempCards.Count)].Value + ((UnityEngine.Random.Range(0, 2) % 2 == 0) ? 1 : -1);
			if (tempValue <= 0)
			{
				tempValue = 2;
			}
			else if (tempValue >= 14)
			{
				tempValue = 1;
			}
			return (CardValues)tempValue;
		}

		/// <summary>
		/// The Select methods turn on the arrow of matching field cards, skipping wild cards; the
		/// parameter is the int of a value, suit or effect.
		/// </summary>
		public void SelectCardsOnThePlayingFieldWithValue(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Value == value && !CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].EnableArrow(true);
				}
			}
		}
		public void SelectCardsOnThePlayingFieldWithSuit(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Suit == value && !CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].EnableArrow(true);
				}
			}
		}
		public void SelectCardsOnThePlayingFieldWithEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Effect != null)
				{
					if ((int)CardsOnThePlayingField[i].Effect.Effect == value && !CardsOnThePlayingField[i].IsWildCard)
					{
						CardsOnThePlayingField[i].EnableArrow(true);
					}
				}
			}
		}
		public void SelectCardsOnThePlayingFieldWithTempEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].TempEffect != null)
				{
					if ((int)CardsOnThePlayingField[i].TempEffect.Effect == value && !CardsOnThePlayingField[i].IsWildCard)
					{
						CardsOnThePlayingField[i].EnableArrow(true);
					}
				}
			}
		}
		public void SelectActiveCardsOnThePlayingFieldWithValue(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Value == value && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].EnableArrow(true);
				}
			}
		}
		public void SelectActiveCardsOnThePlayingFieldWithSuit(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Suit == value && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].EnableArrow(true);
				}
			}
		}
		public void SelectActiveCardsOnThePlayingFieldWithEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Effect != null)
				{
					if (CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard && (int)CardsOnThePlayingField[i].Effect.Effect == value)
					{
						CardsOnThePlayingField[i].EnableArrow(true);
					}
				}
			}
		}
		public void SelectActiveCardsOnThePlayingFieldWithTempEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].TempEffect != null)
				{
					if (CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard && (int)CardsOnThePlayingField[i].TempEffect.Effect == value)
					{
						CardsOnThePlayingField[i].EnableArrow(true);
					}
				}
			}
		}
		public void SelectAllWildCardsOnThePlayingField()
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].EnableArrow(true);
				}
			}
		}
		/// <summary>
		/// The Deselect methods turn the arrow off on every matching card, wild cards included.
		/// </summary>
		public void DeselectCardsOnThePlayingFieldWithValue(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Value == value)
				{
					CardsOnThePlayingField[i].EnableArrow(false);
				}
			}
		}
		public void DeselectCardsOnThePlayingFieldWithSuit(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Suit == value)
				{
					CardsOnThePlayingField[i].EnableArrow(false);
				}
			}
		}
		public void DeselectCardsOnThePlayingFieldWithEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Effect != null)
				{
					if ((int)CardsOnThePlayingField[i].Effect.Effect == value)
					{
						CardsOnThePlayingField[i].EnableArrow(false);
					}
				}
			}
		}
		public void DeselectCardsOnThePlayingFieldWithTempEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].TempEffect != null)
				{
					if ((int)CardsOnThePlayingField[i].TempEffect.Effect == value)
					{
						CardsOnThePlayingField[i].EnableArrow(false);
					}
				}
			}
		}
		public void DeselectAllWildCardsOnThePlayingField()
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].IsWildCard)
				{
					CardsOnThePlayingField[i].EnableArrow(false);
				}
			}
		}

		/// <summary>
		/// These methods set or clear IsForceClick on field cards matched by value, suit, effect or
		/// temporary effect; wild cards are not filtered out.
		/// </summary>
		public void EnableFocrceClickToCardsOntThePlayingFieldWithValue(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Value == value)
				{
					CardsOnThePlayingField[i].IsForceClick = true;
				}
			}
		}
		public void EnableFocrceClickToCardsOntThePlayingFieldWithSuit(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Suit == value)
				{
					CardsOnThePlayingField[i].IsForceClick = true;
				}
			}
		}
		public void EnableFocrceClickToCardsOntThePlayingFieldWithEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Effect != null)
				{
					if ((int)CardsOnThePlayingField[i].Effect.Effect == value)
					{
						CardsOnThePlayingField[i].IsForceClick = true;
					}
				}
			}
		}
		public void EnableFocrceClickToCardsOntThePlayingFieldWithTempEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].TempEffect != null)
				{
					if ((int)CardsOnThePlayingField[i].TempEffect.Effect == value)
					{
						CardsOnThePlayingField[i].IsForceClick = true;
					}
				}
			}
		}
		public void EnableForceClickToAllCadsOnThePlayingField()
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				CardsOnThePlayingField[i].IsForceClick = true;
			}
		}
		public void DisableFocrceClickToCardsOntThePlayingFieldWithValue(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Value == value)
				{
					CardsOnThePlayingField[i].IsForceClick = false;
				}
			}
		}
		public void DisableFocrceClickToCardsOntThePlayingFieldWithSuit(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if ((int)CardsOnThePlayingField[i].Suit == value)
				{
					CardsOnThePlayingField[i].IsForceClick = false;
				}
			}
		}
		public void DisableFocrceClickToCardsOntThePlayingFieldWithEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Effect != null)
				{
					if ((int)CardsOnThePlayingField[i].Effect.Effect == value)
					{
						CardsOnThePlayingField[i].IsForceClick = false;
					}
				}
			}
		}
		public void DisableFocrceClickToCardsOntThePlayingFieldWithTempEffect(int value)
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].TempEffect != null)
				{
					if ((int)CardsOnThePlayingField[i].TempEffect.Effect == value)
					{
						CardsOnThePlayingField[i].IsForceClick = false;
					}
				}
			}
		}
		public void DisableForceClickToAllCadsOnThePlayingField()
		{
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				CardsOnThePlayingField[i].IsForceClick = false;
			}
		}

		public int GetMinimalCardsLayer()
		{
			// Starts at 999, so an empty field, or one whose layers are all 999 or more, returns
			// 999.
			int tempLayer = 999;
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Layer < tempLayer)
				{
					tempLayer = CardsOnThePlayingField[i].Layer;
				}
			}
			return tempLayer;
		}

		public GameplayEvent GetEventWithName(string name)
		{
			for (int i = 0; i < GameplayEvents.Count; i++)
			{
				if (GameplayEvents[i].Name == name)
				{
					return GameplayEvents[i];
				}
			}
			return null;
		}
		public void AddActionToGameplayEvent(object value)
		{
			// Expects a List<object> holding the event name first and the action second.
			string tempName = (string)((List<object>)value)[0];
			object tempAction = ((List<object>)value)[1];
			for (int i = 0; i < GameplayEvents.Count; i++)
			{
				if (GameplayEvents[i].Name == tempName)
				{
					// An event that has already fired and does not repeat runs the action at once
					// instead of storing it; an unknown name does nothing.
					if (GameplayEvents[i].IsTriggered && !GameplayEvents[i].IsRepeatable)
					{
						((VoidDelegate)tempAction)();
					}
					else
					{
						GameplayEvents[i].AddEvent(tempAction);
					}
					break;
				}
			}
		}
		public void RemoveActionFromGameplayEvent(object value)
		{
			string tempName = (string)((List<object>)value)[0];
			object tempAction = ((List<object>)value)[1];
			for (int i = 0; i < GameplayEvents.Count; i++)
			{
				if (GameplayEvents[i].Name == tempName)
				{
					GameplayEvents[i].RemoveEvent(tempAction);
					break;
				}
			}
		}
		/// <summary>
		/// Only the first event with the given name is invoked; an unknown name does nothing.
		/// </summary>
		public void InvokeGameplayEvent(string name)
		{
			for (int i = 0; i < GameplayEvents.Count; i++)
			{
				if (GameplayEvents[i].Name == name)
				{
					GameplayEvents[i].Invoke();
					break;
				}
			}
		}

		public CurrencyPanel GetCurrencyPanelWithType(CurrencyTypes type)
		{
			for (int i = 0; i < CurrencyPanels.Count; i++)
			{
				if (CurrencyPanels[i].Type == type)
				{
					return CurrencyPanels[i];
				}
			}
			// An unmatched type falls back to the first panel, the coin panel.
			return CurrencyPanels[0];
		}
		public void ResetCurrencyQuantityText()
		{
			for (int i = 0; i < Currencies.Count; i++)
			{
				CurrencyPanels[i].SetQuantityText(Currencies[i].Quantity.ToString());
			}
		}
		public void ResetComboMultiplier()
		{
			// Rounds the multiplier to one decimal and prints it as whole part and tenths: best
			// combo 8, minimum 3 gives 1.5 and "1.5"; best combo 13 gives "2.0".
			double tempMultiplier = Math.Round(1 + (MaxComboCollected - MiniMalComboSize) / 10f, 1);
			ComboMultiplierText.text = Math.Floor(tempMultiplier).ToString() + "." + Math.Round((tempMultiplier - Math.Floor(tempMultiplier)) * 10);
		}
		public void AddCurrency(CurrencyTypes type, int quantity)
		{
			// Every entry of that type changes, then all panel texts are rewritten.
			for (int i = 0; i < Currencies.Count; i++)
			{
				if (Currencies[i].Type == type)
				{
					Currencies[i].Quantity += quantity;
				}
			}
			ResetCurrencyQuantityText();
		}
		public void AddCurrency(Currency currency)
		{
			for (int i = 0; i < Currencies.Count; i++)
			{
				if (Currencies[i].Type == currency.Type)
				{
					Currencies[i].Quantity += currency.Quantity;
				}
			}
			ResetCurrencyQuantityText();
		}
		public void RemoveCurrency(CurrencyTypes type, int quantity)
		{
			for (int i = 0; i < Currencies.Count; i++)
			{
				if (Currencies[i].Type == type)
				{
					Currencies[i].Quantity -= quantity;
				}
			}
			ResetCurrencyQuantityText();
		}
		public void RemoveCurrency(Currency currency)
		{
			for (int i = 0; i < Currencies.Count; i++)
			{
				if (Currencies[i].Type == currency.Type)
				{
					Currencies[i].Quantity -= currency.Quantity;
				}
			}
			ResetCurrencyQuantityText();
		}

		public CurrencyMovingObject GetAvailableMovingObject()
		{
			// Returns the first pooled object whose game object is inactive, or null when every
			// one is in use.
			for (int i = 0; i < CurrencyMovingObjects.Count; i++)
			{
				if (!CurrencyMovingObjects[i].gameObject.activeInHierarchy)
				{
					return CurrencyMovingObjects[i];
				}
			}
			return null;
		}

		public IEnumerator MoveCardsToStartPosition()
		{
			int maxCardsLayerInLevel = 0;
			List<List<GameplayCardState>> tempCardStatesSortList = new List<List<GameplayCardState>>();
			List<List<GameplayCard>> tempCardsSortList = new List<List<GameplayCard>>();
			UIBlockerObject.SetActive(true);
			// Waits for the loading screen to close so the deal is seen from its start.
			while (LoadingScreen.Instance.IsActive())
			{
				yield return null;
			}
			for (int i = 0; i < Level.CardsStates.Count; i++)
			{
				if (Level.CardsStates[i].Layer > maxCardsLayerInLevel)
				{
					maxCardsLayerInLevel = Level.CardsStates[i].Layer;
				}
			}
			// Groups field cards by layer from 0 to the highest layer, keeping state and card
			// lists parallel, so lower layers are dealt first.
			for (int i = 0; i <= maxCardsLayerInLevel; i++)
			{
				List<GameplayCardState> tempCardStatesSortListElement = new List<GameplayCardState>();
				List<GameplayCard> tempCardsSortListElement = new List<GameplayCard>();
				for (int j = 0; j < Level.CardsStates.Count; j++)
				{
					if (Level.CardsStates[j].Layer == i)
					{
						tempCardStatesSortListElement.Add(Level.CardsStates[j]);
						tempCardsSortListElement.Add(CardsOnThePlayingField[j]);
					}
				}
				tempCardStatesSortList.Add(tempCardStatesSortListElement);
				tempCardsSortList.Add(tempCardsSortListElement);
			}
			AudioController.Instance.PlaySound(AudioKeys.DistributionOfCards);
			for (int i = 0; i < tempCardStatesSortList.Count && i < tempCardsSortList.Count; i++)
			{
				for (int j = 0; j < tempCardStatesSortList[i].Count && j < tempCardsSortList[i].Count; j++)
				{
					GameplayCard tempCard = tempCardsSortList[i][j];
					// Inactive cards get the mirrored z angle of their saved rotation.
					tempCard.transform.eulerAngles = new Vector3(0, 0, tempCard.IsActive ? tempCardStatesSortList[i][j].Rotation.eulerAngles.z : -tempCardStatesSortList[i][j].Rotation.eulerAngles.z);
					// Each card moves to its level position in two thirds of the normal move time
					// and is enabled on arrival when it is active or wild. Only the last card of
					// the last layer carries the callback that draws the first deck card, unblocks
					// the UI, starts the skills and raises "Cards Handed Out".
					if (i != tempCardStatesSortList.Count - 1 && i != tempCardsSortList.Count - 1)
					{
						if (tempCardStatesSortList[i][j].IsActive || tempCardStatesSortList[i][j].IsWildCard)
						{
							tempCard.MoveForTime(tempCardStatesSortList[i][j].Position, Constants.CardMoveTime / 1.5f, false, () =>
							{
								tempCard.Enable();
							});
						}
						else
						{
							tempCard.MoveForTime(tempCardStatesSortList[i][j].Position, Constants.CardMoveTime / 1.5f, false, null);
						}
						// Cards leave 0.05 seconds apart, with a further 0.1 seconds between
						// layers.
						yield return new WaitForSeconds(0.05f);
					}
					else
					{
						if (j != tempCardStatesSortList[i].Count - 1 && j != tempCardsSortList[i].Count - 1)
						{
							if (tempCardStatesSortList[i][j].IsActive || tempCardStatesSortList[i][j].IsWildCard)
							{
								tempCard.MoveForTime(tempCardStatesSortList[i][j].Position, Constants.CardMoveTime / 1.5f, false, () =>
								{
									tempCard.Enable();
								});
							}
							else
							{
								tempCard.MoveForTime(tempCardStatesSortList[i][j].Position, Constants.CardMoveTime / 1.5f, false, null);
							}
						}
						else
						{
							if (tempCardStatesSortList[i][j].IsActive || tempCardStatesSortList[i][j].IsWildCard)
							{
								tempCard.MoveForTime(tempCardStatesSortList[i][j].Position, Constants.CardMoveTime / 1.5f, false, () =>
								{
									tempCard.Enable();
									AddLastCardInDeckToCollection();
									UIBlockerObject.SetActive(false);
									InitializeSkills();
									InvokeGameplayEvent("Cards Handed Out");
								});
							}
							else
							{
								tempCard.MoveForTime(tempCardStatesSortList[i][j].Position, Constants.CardMoveTime / 1.5f, false, () =>
								{
									AddLastCardInDeckToCollection();
									UIBlockerObject.SetActive(false);
									InitializeSkills();
									InvokeGameplayEvent("Cards Handed Out");
								});
							}
						}
						yield return new WaitForSeconds(0.05f);
					}
				}
				yield return new WaitForSeconds(0.1f);
			}
			// After the last card has been sent off, all dealt cards become playable and their
			// rigidbodies are woken.
			for (int i = 0; i < tempCardsSortList.Count; i++)
			{
				for (int j = 0; j < tempCardsSortList[i].Count; j++)
				{
					tempCardsSortList[i][j].IsPlayable = true;
					tempCardsSortList[i][j].Rigibody.WakeUp();
				}
			}
			yield return null;
		}
		public IEnumerator MoveCardsToFinishPosition()
		{
			// Works on a copy, because AddCardToCollection removes each card from the field list.
			List<GameplayCard> tempCardsList = new List<GameplayCard>();
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				tempCardsList.Add(CardsOnThePlayingField[i]);
			}

			for (int i = 0; i < tempCardsList.Count; i++)
			{
				AddCardToCollection(tempCardsList[i]);
				yield return null;
			}
			CheckLevelToComplete();
			yield return null;
		}
		/// <summary>
		/// Does nothing but wait one frame.
		/// </summary>
		public IEnumerator MoveDeckCardsToFinishPosition()
		{
			yield return null;
		}
		private IEnumerator ConvertCardsInDeckToCurrency()
		{
			// IsLevelComplete (also set by CompleteLevel) makes the finish sequence run once, even
			// though several move and pickup callbacks can call CheckLevelToComplete.
			if (!IsLevelComplete)
			{
				FinishComboButtonObject.SetActive(false);
				CompleteLevelButtonObject.SetActive(false);
				UIBlockerObject.SetActive(true);
				IsLevelComplete = true;
				// Each leftover deck card flies to the collected pile while a 5-coin icon rises
				// from it to the coin panel. Only the last coin's arrival unblocks the UI and
				// calls CompleteLevel, so the results wait for all coins. One free pooled object
				// is needed per deck card.
				if (CardsInDeck.Count > 0)
				{
					for (int i = 0; i < CardsInDeck.Count; i++)
					{
						CurrencyMovingObject currentCurrencyMovingObject = GetAvailableMovingObject();
						currentCurrencyMovingObject.CurrentCurrency.Type = CurrencyTypes.Coins;
						currentCurrencyMovingObject.CurrentCurrency.Quantity = 5;
						currentCurrencyMovingObject.transform.position = CardsInDeck[i].transform.position;
						currentCurrencyMovingObject.BufferFinishPosition = CardsParentObject.transform.InverseTransformPoint(CurrencyPanels[0].CurrencyIconImage.transform.position);

						// Deck cards stack above the existing pile, using the pile count plus
						// their own index for the z offset.
						CardsInDeck[i].MoveForTime(CollectedCardPosition + new Vector3(0, 0, -0.2f * (CardsInCollection.Count + i)), Constants.CardMoveTime, true, null);
						CardsInDeck[i].Enable();
						yield return new WaitForSeconds(0.05f);
						currentCurrencyMovingObject.Initialize(CurrencyPanels[0].CurrencyIconImage.sprite, "Gameplay", 4, Vector3.one, Vector2.one * 50);
						currentCurrencyMovingObject.PlayAnimation("Emergence");
						if (i != CardsInDeck.Count - 1)
						{
							currentCurrencyMovingObject.MoveTo(currentCurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 27.5f, () =>
							{
								AddCurrency(currentCurrencyMovingObject.CurrentCurrency);
							});
						}
						else
						{
							currentCurrencyMovingObject.MoveTo(currentCurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 27.5f, () =>
							{
								AddCurrency(currentCurrencyMovingObject.CurrentCurrency);
								UIBlockerObject.SetActive(false);
								CompleteLevel();
							});
						}
						yield return new WaitForSeconds(0.075f);
					}
				}
				else
				{
					// With no deck cards left the level completes at once.
					UIBlockerObject.SetActive(false);
					CompleteLevel();
					yield return null;
				}
			}
			yield return null;
		}
		private IEnumerator ShowStars(int count)
		{
			// Shows count stars one after another, 0.75 seconds apart.
			for (int i = 0; i < count; i++)
			{
				StarsObjects[i].SetActive(true);
				yield return new WaitForSeconds(0.75f);
			}
		}
		private IEnumerator CreatingTempEffect()
		{
			System.Random tempRandom = new System.Random();
			while (true)
			{
				// Waits a random 15 to 34 seconds between rounds, then picks one of the level's
				// temporary effects at random.
				yield return new WaitForSeconds(tempRandom.Next(15, 35));

				CardTempEffects tempEffect = (CardTempEffects)Level.TempEffectsIDInLevel[tempRandom.Next(0, Level.TempEffectsIDInLevel.Count)];
				List<GameplayCard> tempAllActiveCards = GetAllActiveCardsOnThePlayingField();
				int tempIndex = 0;

				try
				{
					// Random picks repeat until a card without a temp effect is found; with none
					// free, none is picked. Any exception, such as an empty list, only skips this
					// round.
					if (tempAllActiveCards.Count > 1 && tempAllActiveCards.Exists(card => card.TempEffect == null))
					{
						do
						{
							tempIndex = tempRandom.Next(0, tempAllActiveCards.Count);
						} while (tempAllActiveCards[tempIndex].TempEffect != null);
						tempAllActiveCards[tempIndex].CreateTempEffect(tempEffect);

					}
					else
					{
						// With a single active card, it gets the effect only if it has none; with
						// several active cards that all have one, none is picked.
						if (tempAllActiveCards[0].TempEffect == null)
						{
							tempAllActiveCards[0].CreateTempEffect(tempEffect);
						}
					}
				}
				catch (Exception) { }

				yield return null;
			}
		}
		#endregion
		/// <summary>
		/// Takes a one-step undo snapshot of every card group, the face tallies, the combo, the
		/// currencies, the profile's wild cards and the per-level wild count. Each call replaces the
		/// previous snapshot.
		/// </summary>
		public void AddCardsStateToBuffer()
		{
			BufferComboCollected = ComboCollected;
			// Fresh Currency objects, so later gains do not change the saved values.
			BufferCurrencies = Currencies.ConvertAll(currency => new Currency(currency.Type, currency.Quantity));
			BufferCardValuesCollected.Clear();
			BufferCardsInDeck.Clear();
			BufferCardsOnThePlayingField.Clear();
			BufferCardsInCollection.Clear();
			BufferCardsInWildDeck.Clear();
			BufferCollectedWildCards.Clear();

			BufferCollectedWildCardsInLevelsCount = ProfilesController.Instance.CurrentProfile.GetCollectedWildCardsInLevelsCount(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentLevel);

			for (int i = 0; i < CardValuesCollected.Count; i++)
			{
				BufferCardValuesCollected.Add(CardValuesCollected[i]);
			}

			for (int i = 0; i < CardsInDeck.Count; i++)
			{
				BufferCardsInDeck.Add(new GameplayCardState(CardsInDeck[i]));
			}
			for (int i = 0; i < CardsOnThePlayingField.Count; i++)
			{
				if (CardsOnThePlayingField[i].Effect != null)
				{
					if (CardsOnThePlayingField[i].TempEffect != null)
					{
						// A card still moving is saved at its FinishPosition, so undo puts it
						// where it was going. The four branches differ only in whether the effect
						// and the temporary effect are present.
						BufferCardsOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic, CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardsOnThePlayingField[i].Effect.Effect, CardsOnThePlayingField[i].Effect.EffectParameter, CardEffects.Blank, 0, CardsOnThePlayingField[i].Effect.CurrentEffectParameter, CardsOnThePlayingField[i].TempEffect.Effect));
					}
					else
					{
						BufferCardsOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic, CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardsOnThePlayingField[i].Effect.Effect, CardsOnThePlayingField[i].Effect.EffectParameter, CardEffects.Blank, 0, CardsOnThePlayingField[i].Effect.CurrentEffectParameter, CardTempEffects.Blank));
					}
				}
				else
				{
					if (CardsOnThePlayingField[i].TempEffect != null)
					{
						BufferCardsOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic, CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardEffects.Blank, 0, CardEffects.Blank, 0, 0, CardsOnThePlayingField[i].TempEffect.Effect));
					}
					else
					{
						BufferCardsOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic, CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardEffects.Blank, 0, CardEffects.Blank, 0, 0, CardTempEffects.Blank));
					}
				}
			}
			for (int i = 0; i < CardsInCollection.Count; i++)
			{
				// Collected cards are saved at the stack position their index gives, with no
				// rotation.
				BufferCardsInCollection.Add(new GameplayCardState(CardsInCollection[i], CollectedCardPosition + new Vector3(0, 0, -0.2f * i), Quaternion.identity));
			}
			for (int i = 0; i < CardsInWildDeck.Count; i++)
			{
				BufferCardsInWildDeck.Add(new GameplayCardState(CardsInWildDeck[i]));
			}
			for (int i = 0; i < ProfilesController.Instance.CurrentProfile.CollectedWildCards.Count; i++)
			{
				BufferCollectedWildCards.Add(new GameplayCardState(ProfilesController.Instance.CurrentProfile.CollectedWildCards[i]));
			}
		}
		public void RemoveCardsStateFromBuffer()
		{
			// Acts only when a snapshot exists; LoadLevel and the end of this method empty these
			// lists, so one snapshot can be restored once.
			if (BufferCardsInDeck.Count != 0 || BufferCardsOnThePlayingField.Count != 0 || BufferCardsInCollection.Count != 0 || BufferCardsInWildDeck.Count != 0)
			{
				for (int i = 0; i < Cards.Count; i++)
				{
					// Keeps the loop going if a card's object can no longer be reached.
					try
					{
						Destroy(Cards[i].gameObject);
					}
					catch
					{

					}
				}
				Cards.Clear();
				CardValuesCollected.Clear();
				CardsInDeck.Clear();
				CardsOnThePlayingField.Clear();
				CardsInCollection.Clear();
				CardsInWildDeck.Clear();
				// The profile's wild cards and the effects map are emptied as well and rebuilt
				// from the snapshot.
				ProfilesController.Instance.CurrentProfile.CollectedWildCards.Clear();
				Effects.Clear();

				// Goes through the property, so the combo UI and the KingChain texts follow the
				// restored value.
				ComboCollected = BufferComboCollected;
				// Currencies are matched by index, which holds as long as Currencies keeps the
				// order it had when the snapshot was taken.
				for (int i = 0; i < BufferCurrencies.Count; i++)
				{
					Currencies[i].Quantity = BufferCurrencies[i].Quantity;
				}
				ResetCurrencyQuantityText();
				for (int i = 0; i < BufferCardValuesCollected.Count; i++)
				{
					CardValuesCollected.Add(BufferCardValuesCollected[i]);
				}
				// Each group is rebuilt from its saved states with position, rotation, inner
				// rotation and effects, and its cards are registered in Cards and Effects.
				for (int i = 0; i < BufferCardsInDeck.Count; i++)
				{
					GameObject tempObject = Instantiate(CardPrefab);
					tempObject.transform.SetParent(CardsParentObject.transform);
					tempObject.transform.localScale = Vector3.one;
					GameplayCard tempComponent = tempObject.GetComponent<GameplayCard>();
					tempComponent.Initialize(BufferCardsInDeck[i].Suit, BufferCardsInDeck[i].Value, BufferCardsInDeck[i].IsStatic, BufferCardsInDeck[i].IsWildCard, BufferCardsInDeck[i].IsActive, BufferCardsInDeck[i].Layer, BufferCardsInDeck[i].IsPlayable, BufferCardsInDeck[i].IsInDeck, BufferCardsInDeck[i].Effect, BufferCardsInDeck[i].EffectParameter, BufferCardsInDeck[i].ExtraEffect, BufferCardsInDeck[i].ExtraEffectParameter, BufferCardsInDeck[i].CurrentEffectParameter, BufferCardsInDeck[i].TempEffect);
					tempObject.transform.localPosition = BufferCardsInDeck[i].Position;
					tempObject.transform.localRotation = BufferCardsInDeck[i].Rotation;
					tempComponent.MainElementsObject.transform.localRotation = BufferCardsInDeck[i].MainElementsRotation;
					if (tempComponent.Effect != null)
					{
						if (Effects.ContainsKey(tempComponent.Effect.Effect))
						{
							Effects[tempComponent.Effect.Effect].Add(tempComponent.Effect);
						}
						else
						{
							Effects.Add(tempComponent.Effect.Effect, new List<GameplayCardEffect> { tempComponent.Effect });
						}
					}
					Cards.Add(tempComponent);
					CardsInDeck.Add(tempComponent);
				}
				for (int i = 0; i < BufferCardsOnThePlayingField.Count; i++)
				{
					GameObject tempObject = Instantiate(CardPrefab);
					tempObject.transform.SetParent(CardsParentObject.transform);
					tempObject.transform.localScale = Vector3.one;
					GameplayCard tempComponent = tempObject.GetComponent<GameplayCard>();
					tempComponent.Initialize(BufferCardsOnThePlayingField[i].Suit, BufferCardsOnThePlayingField[i].Value, BufferCardsOnThePlayingField[i].IsStatic, BufferCardsOnThePlayingField[i].IsWildCard, BufferCardsOnThePlayingField[i].IsActive, BufferCardsOnThePlayingField[i].Layer, BufferCardsOnThePlayingField[i].IsPlayable, BufferCardsOnThePlayingField[i].IsInDeck, BufferCardsOnThePlayingField[i].Effect, BufferCardsOnThePlayingField[i].EffectParameter, BufferCardsOnThePlayingField[i].ExtraEffect, BufferCardsOnThePlayingField[i].ExtraEffectParameter, BufferCardsOnThePlayingField[i].CurrentEffectParameter, BufferCardsOnThePlayingField[i].TempEffect);
					tempObject.transform.localPosition = BufferCardsOnThePlayingField[i].Position;
					tempObject.transform.localRotation = BufferCardsOnThePlayingField[i].Rotation;
					tempComponent.MainElementsObject.transform.localRotation = BufferCardsOnThePlayingField[i].MainElementsRotation;
					if (tempComponent.Effect != null)
					{
						if (Effects.ContainsKey(tempComponent.Effect.Effect))
						{
							Effects[tempComponent.Effect.Effect].Add(tempComponent.Effect);
						}
						else
						{
							Effects.Add(tempComponent.Effect.Effect, new List<GameplayCardEffect> { tempComponent.Effect });
						}
					}
					Cards.Add(tempComponent);
					CardsOnThePlayingField.Add(tempComponent);
				}
				for (int i = 0; i < BufferCardsInCollection.Count; i++)
				{
					GameObject tempObject = Instantiate(CardPrefab);
					tempObject.transform.SetParent(CardsParentObject.transform);
					tempObject.transform.localScale = Vector3.one;
					GameplayCard tempComponent = tempObject.GetComponent<GameplayCard>();
					tempComponent.Initialize(BufferCardsInCollection[i].Suit, BufferCardsInCollection[i].Value, BufferCardsInCollection[i].IsStatic, BufferCardsInCollection[i].IsWildCard, BufferCardsInCollection[i].IsActive, BufferCardsInCollection[i].Layer, BufferCardsInCollection[i].IsPlayable, BufferCardsInCollection[i].IsInDeck, BufferCardsInCollection[i].Effect, BufferCardsInCollection[i].EffectParameter, BufferCardsInCollection[i].ExtraEffect, BufferCardsInCollection[i].ExtraEffectParameter, BufferCardsInCollection[i].CurrentEffectParameter, BufferCardsInCollection[i].TempEffect);
					tempObject.transform.localPosition = BufferCardsInCollection[i].Position;
					tempObject.transform.localRotation = BufferCardsInCollection[i].Rotation;
					tempComponent.MainElementsObject.transform.localRotation = BufferCardsInCollection[i].MainElementsRotation;
					if (tempComponent.Effect != null)
					{
						if (Effects.ContainsKey(tempComponent.Effect.Effect))
						{
							Effects[tempComponent.Effect.Effect].Add(tempComponent.Effect);
						}
						else
						{
							Effects.Add(tempComponent.Effect.Effect, new List<GameplayCardEffect> { tempComponent.Effect });
						}
					}
					Cards.Add(tempComponent);
					CardsInCollection.Add(tempComponent);
				}
				for (int i = 0; i < BufferCardsInWildDeck.Count; i++)
				{
					GameObject tempObject = Instantiate(CardPrefab);
					tempObject.transform.SetParent(CardsParentObject.transform);
					tempObject.transform.localScale = Vector3.one;
					GameplayCard tempComponent = tempObject.GetComponent<GameplayCard>();
					tempComponent.Initialize(BufferCardsInWildDeck[i].Suit, BufferCardsInWildDeck[i].Value, BufferCardsInWildDeck[i].IsStatic, BufferCardsInWildDeck[i].IsWildCard, BufferCardsInWildDeck[i].IsActive, BufferCardsInWildDeck[i].Layer, BufferCardsInWildDeck[i].IsPlayable, BufferCardsInWildDeck[i].IsInDeck, BufferCardsInWildDeck[i].Effect, BufferCardsInWildDeck[i].EffectParameter, BufferCardsInWildDeck[i].ExtraEffect, BufferCardsInWildDeck[i].ExtraEffectParameter, BufferCardsInWildDeck[i].CurrentEffectParameter, BufferCardsInWildDeck[i].TempEffect);
					tempObject.transform.localPosition = BufferCardsInWildDeck[i].Position;
					tempObject.transform.localRotation = BufferCardsInWildDeck[i].Rotation;
					tempComponent.MainElementsObject.transform.localRotation = BufferCardsInWildDeck[i].MainElementsRotation;
					if (tempComponent.Effect != null)
					{
						if (Effects.ContainsKey(tempComponent.Effect.Effect))
						{
							Effects[tempComponent.Effect.Effect].Add(tempComponent.Effect);
						}
						else
						{
							Effects.Add(tempComponent.Effect.Effect, new List<GameplayCardEffect> { tempComponent.Effect });
						}
					}
					Cards.Add(tempComponent);
					CardsInWildDeck.Add(tempComponent);
				}
				for (int i = 0; i < BufferCollectedWildCards.Count; i++)
				{
					ProfilesController.Instance.CurrentProfile.AddWildCardToCollectedWildCards(BufferCollectedWildCards[i]);
				}
				ProfilesController.Instance.CurrentProfile.SetCollectedWildCardsInLevelsCount(ProfilesController.Instance.CurrentProfile.CurrentWorld, ProfilesController.Instance.CurrentProfile.CurrentLevel, BufferCollectedWildCardsInLevelsCount);
				// The current card comes from the top of the restored pile, so the snapshot needs
				// at least one collected card.
				CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
				CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
				// Resources still waiting on the field are given to random lowest-layer cards, at
				// most one each, because the card objects they belonged to were destroyed.
				List<GameplayCard> tempCards = GetAllCardsOnThePlayingFieldWithLayer(GetMinimalCardsLayer());
				for (int i = 0; i < CurrencyMovingObjects.Count; i++)
				{
					if (CurrencyMovingObjects[i].gameObject.activeInHierarchy && !CurrencyMovingObjects[i].IsMove)
					{
						GameplayCard tempCard = tempCards[UnityEngine.Random.Range(0, tempCards.Count)];
						tempCard.CurrencyMovingObject = CurrencyMovingObjects[i];
						CurrencyMovingObjects[i].transform.localPosition = tempCard.transform.localPosition;
						tempCards.Remove(tempCard);
					}
				}
				BufferCardValuesCollected.Clear();
				BufferCardsInDeck.Clear();
				BufferCardsOnThePlayingField.Clear();
				BufferCardsInCollection.Clear();
				BufferCardsInWildDeck.Clear();
				// Undo is single-step: the buffers are emptied and the undo button disabled.
				RemoveLastActionButtonState.Disabled();
				InvokeGameplayEvent("Remove Cards State From Buffer");
			}
		}
		public void EnableStore(bool value)
		{
			StoreController.Instance.EnableStoryWindow(value);
		}
		public void Restart()
		{
			// Writes the loaded world and level back to the profile first, since its values may
			// have moved on, e.g. through IncreaseLevelProgress.
			ProfilesController.Instance.CurrentProfile.CurrentWorld = CurrentWorld;
			ProfilesController.Instance.CurrentProfile.CurrentLevel = CurrentLevel;
			ScenesController.LoadScene(Scenes.Gameplay);
		}
		public void ToMap()
		{
			ScenesController.LoadSceneAsync(Scenes.Map);
		}
		public void NextLevel()
		{
			// Levels listed in LevelsRedirectToMap lead back to the map; other levels reload the
			// gameplay scene.
			if (LevelsRedirectToMap.Contains(CurrentLevel))
			{
				ScenesController.LoadScene(Scenes.Map);
			}
			else
			{
				ScenesController.LoadScene(Scenes.Gameplay);
			}
		}
		public void EnablePauseWindow(bool value)
		{
			if (value)
			{
				// Shirt and suit indexes are 1-based, so profile index n lights border n - 1.
				for (int i = 0; i < ShirtsBorderObjects.Count; i++)
				{
					ShirtsBorderObjects[i].SetActive(false);
				}
				for (int i = 0; i < SuitsBorderObjects.Count; i++)
				{
					SuitsBorderObjects[i].SetActive(false);
				}
				ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedShirtIndex - 1].SetActive(true);
				SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.SelectedSuitIndex - 1].SetActive(true);
				MusicSlider.value = ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
				SoundSlider.value = ProfilesController.Instance.CurrentProfile.SoundVolumeValue;
				FullscreenToggle.isOn = Screen.fullScreen;
				CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.IsCursorEnable;
				// A profile without a difficulty mode gets Casual. Otherwise button mode - 1 is
				// shown as selected by being disabled.
				if (ProfilesController.Instance.CurrentProfile.DifficultyMode != DifficultyModeTypes.Blank)
				{
					for (int i = 0; i < DifficultyMultipleButtonsStates.Count; i++)
					{
						DifficultyMultipleButtonsStates[i].Enabled();
					}
					DifficultyMultipleButtonsStates[(int)ProfilesController.Instance.CurrentProfile.DifficultyMode - 1].Disabled();
				}
				else
				{
					SetDifficultyMode((int)DifficultyModeTypes.Casual);
				}
			}
			PauseWindowObject.SetActive(value);
		}
		public void SelectShirt(int index)
		{
			for (int i = 0; i < ShirtsBorderObjects.Count; i++)
			{
				ShirtsBorderObjects[i].SetActive(false);
			}
			// The index is 1-based; every card reloads its look so the new choice shows at once.
			ShirtsBorderObjects[index - 1].SetActive(true);
			AudioController.Instance.PlaySound(AudioKeys.Click2);
			ProfilesController.Instance.CurrentProfile.SelectedShirtIndex = index;
			ProfilesController.Instance.SaveProfilesData();
			for (int i = 0; i < Cards.Count; i++)
			{
				Cards[i].LoadAppearance();
			}
		}
		public void SelectSuit(int index)
		{
			for (int i = 0; i < SuitsBorderObjects.Count; i++)
			{
				SuitsBorderObjects[i].SetActive(false);
			}
			// Same 1-based handling as SelectShirt, applied to the suit borders.
			SuitsBorderObjects[index - 1].SetActive(true);
			AudioController.Instance.PlaySound(AudioKeys.Click2);
			ProfilesController.Instance.CurrentProfile.SelectedSuitIndex = index;
			ProfilesController.Instance.SaveProfilesData();
			for (int i = 0; i < Cards.Count; i++)
			{
				Cards[i].LoadAppearance();
			}
		}
		public void MusicSliderValueChanged(float value)
		{
			AudioController.Instance.PlaySound(AudioKeys.Click3);
			// The new volume is saved to the profile straight away.
			ProfilesController.Instance.CurrentProfile.MusicVolumeValue = value;
			ProfilesController.Instance.SaveProfilesData();
		}
		public void SoundSliderValueChanged(float value)
		{
			AudioController.Instance.PlaySound(AudioKeys.Click3);
			ProfilesController.Instance.CurrentProfile.SoundVolumeValue = value;
			ProfilesController.Instance.SaveProfilesData();
		}
		public void FullscreenValueChange()
		{
			// Flips the current window mode at a fixed 1366 x 768 and saves the new mode.
			bool fullScreen = !Screen.fullScreen;
			Screen.SetResolution(1366, 768, fullScreen);
			AudioController.Instance.PlaySound(AudioKeys.Click1);
			ProfilesController.Instance.CurrentProfile.IsFullScreenEnable = fullScreen;
			ProfilesController.Instance.SaveProfilesData();
		}
		public void CursorToggleValueChange(bool value)
		{
			// Switches between the software default cursor and the system cursor and saves the
			// choice.
			if (value)
			{
				Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
			}
			else
			{
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			}
			AudioController.Instance.PlaySound(AudioKeys.Click1);
			ProfilesController.Instance.CurrentProfile.IsCursorEnable = value;
			ProfilesController.Instance.SaveProfilesData();
		}
		public void SetDifficultyMode(int value)
		{
			// value is 1-based: every button is enabled and button value - 1 disabled to mark the
			// choice, then the mode is saved.
			for (int i = 0; i < DifficultyMultipleButtonsStates.Count; i++)
			{
				DifficultyMultipleButtonsStates[i].Enabled();
			}
			DifficultyMultipleButtonsStates[value - 1].Disabled();
			ProfilesController.Instance.CurrentProfile.DifficultyMode = (DifficultyModeTypes)value;
			ProfilesController.Instance.SaveProfilesData();
		}
	}
}
