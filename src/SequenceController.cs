/*
 * Runs a memory minigame in which up to four animals jump in a random order and the player must
 * tap them in the same order. Update drives a small state machine. PlayingSequence launches each
 * animal once the previous one has landed, WaitingForInput collects taps and checks them, and
 * NewAnimal plays the arrival of an extra animal before the next round. A correct round pays
 * coins, raises score and level and saves the level; a wrong one, or reaching a gift threshold,
 * opens the game-over popup. The popup talks back through the static instance and the goBack and
 * retry flags, which Update turns into a fade and a scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SequenceController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so the game-over popup can read the results and set the exit flags.
	/// </summary>
	public static SequenceController instance;
	public Camera gameCamera;
	public Transform transformSky;
	/// <summary>
	/// Indexed by levelIndex; each entry supplies the coins paid, the number of animals in play and
	/// the number of jumps per round.
	/// </summary>
	public SequenceLevel[] levels;
	public int levelIndex;
	public int[] sequence;
	public int[] lastSequence;
	public Image imgProgress;
	public SequenceState state = SequenceState.PlayingSequence;
	public CoinsBar coinsBar;
	public Transform[] animals;
	public Spine.Unity.SkeletonAnimation[] animalsSpine;
	public float jumpVelocity = 5.0f;
	/// <summary>
	/// Added to every animal's vertical velocity each frame; animals stand on the ground at height
	/// 0.
	/// </summary>
	float gravity = -19.62f;
	/// <summary>
	/// Per-animal height and vertical speed, sized for exactly four animals as every loop in Update
	/// assumes.
	/// </summary>
	float[] animalY = new float[4];
	float[] velocity = new float[4];
	int sequenceIndex;
	int[] inputSequence;
	int inputs;
	float animalReorderTime = 0.0f;
	float newAnimalVelocity;
	/// <summary>
	/// Height the arriving animal drops from during NewAnimal; newAnimalVelocity starts at 0, so it
	/// falls from rest.
	/// </summary>
	float newAnimalY = 8.5f;
	public GameObject prefabCoin;
	public GameObject canvas;
	public GameObject newButton;
	bool started = false;
	public GameObject tapToStart;
	public RectTransform rectProgress;
	public RectTransform rectAnimal;
	public RectTransform rectGiftBox;
	public GameObject prefabGameOverPopup;
	public GameObject backButton;
	public bool goBack;
	public bool retry;
	public int coinsCollected;
	public int score;
	public Text textScore;
	public Image imgFade;
	/// <summary>
	/// Alpha of the black overlay, where 1 is fully black. Update lowers it at 2 per second, so the
	/// scene appears in half a second, and FadeOut raises it at 1 per second.
	/// </summary>
	float fade = 1.0f;

	/// <summary>
	/// Blocks entering the same animal twice running, matching GenerateSequence, which never puts
	/// one animal twice in a row; PlaySequence resets it to -1 each round.
	/// </summary>
	int lastInput = -1;
	public int pressedIndex = -1;

	public string[] animalAnimations;
	float[] randomAnimTimers = new float[4];

	/// <summary>
	/// Level thresholds per gift stage, with giftLevel (saved MinigameLevel) choosing the current
	/// one; the last entry is never used as a target, since progress only runs while giftLevel is
	/// below Length - 1.
	/// </summary>
	public int[] giftLevels;
	public int giftLevel;
	/// <summary>
	/// Seconds left before the first jump of a round; PlaySequence sets it to 1.
	/// </summary>
	float playDelay;
	public bool giftCollected;

	/// <summary>
	/// Also reached from the first tap in Update; setting started lets Update run the animals and
	/// the state machine.
	/// </summary>
	public void StartGame()
	{
		started = true;
		tapToStart.SetActive(false);
		PlaySequence();
		textScore.text = score.ToString();
	}

	public void AddCoin()
	{
		// Runs after playback, when sequenceIndex still points at the last entry, so the coins fly
		// out from the last animal that jumped.
		coinsBar.AddCoins(levels[levelIndex].coins, animals[sequence[sequenceIndex]].transform.position);
	}

	void Awake()
	{
		instance = this;
		imgFade.color = new Color(0, 0, 0, fade);
	}

	public void Back()
	{
		goBack = true;
	}

	public void GameOver()
	{
		// Setting GameOver leaves every state branch in Update idle, so no more rounds or taps are
		// taken while the popup shows.
		Instantiate(prefabGameOverPopup, canvas.transform);
		Destroy(backButton);
		state = SequenceState.GameOver;
	}

	/// <summary>
	/// Returns true once the overlay is fully black, about one second after it was clear.
	/// </summary>
	bool FadeOut()
	{
		fade += Time.deltaTime * 1.0f;
		imgFade.color = new Color(0, 0, 0, fade);

		if (fade >= 1)
			return true;

		return false;
	}

	// Use this for initialization
	void Start()
	{
		// Saved progress picks the starting level: 17 or more starts at index 5, 9 to 16 at index
		// 2, and anything lower keeps the serialized value.
		if( CalneNor.SavedData.GetInt("SequenceLevel", 0) >= 17 )
		{
			levelIndex = 5;
		}
		else if( CalneNor.SavedData.GetInt("SequenceLevel", 0) >= 9 )
		{
			levelIndex = 2;
		}

		// For example, a saved level of 12 starts at index 2 with a score of 2.
		score = levelIndex;


		for(int i = 0; i < 4; i++)
		{
			randomAnimTimers[i] = Random.Range(5.0f, 10.0f);
		}

		giftLevel = CalneNor.SavedData.GetInt("MinigameLevel", 0);
		

		// With no gift stage left, the progress bar is hidden and Update stops moving it.
		if( giftLevel >= giftLevels.Length - 1 )
		{
			rectProgress.gameObject.SetActive(false);
		}

		coinsBar.value = CalneNor.SavedData.GetInt("Coins", 0);
		coinsBar.text.text = coinsBar.value.ToString();
	}

	void AddGift()
	{
		// Only appends when a gift list is already saved; otherwise nothing is written and both
		// counters stay.
		var str = CalneNor.SavedData.GetJSON("GiftList", null);

		if(str != null)
		{
			var save = JsonUtility.FromJson<GiftList>(str);
			// Adds an ItemLevel gift carrying the current ToyGiftIndex, then advances that index
			// and the gift stage so later runs aim at the next threshold.
			GiftData gift = new GiftData(0, 0, (byte)GiftboxType.ItemLevel, 0, (byte)CalneNor.SavedData.GetInt("ToyGiftIndex", 0));
			save.list.Add(gift);

			string json = JsonUtility.ToJson(save);
			CalneNor.SavedData.SetJSON("GiftList", json);

			CalneNor.SavedData.SetInt("ToyGiftIndex", CalneNor.SavedData.GetInt("ToyGiftIndex", 0) + 1);
			CalneNor.SavedData.SetInt("MinigameLevel", CalneNor.SavedData.GetInt("MinigameLevel", 0) + 1);

			giftCollected = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		for(int i = 0; i < 4; i++)
		{
			randomAnimTimers[i] -= Time.deltaTime;
			if(randomAnimTimers[i] <= 0)
			{
				randomAnimTimers[i] = Random.Range(5.0f, 10.0f);
				// Only an idle animal plays a random extra animation, which then hands back to a
				// looping Idle.
				if(animalsSpine[i].AnimationName == "Idle")
				{
					animalsSpine[i].AnimationState.SetAnimation(0, animalAnimations[Random.Range(0, animalAnimations.Length)], false);
					animalsSpine[i].AnimationState.AddAnimation(0, "Idle", true, 0);
				}
			}
		}
		

		if(goBack || retry)
		{
			// While leaving, the rest of Update is skipped, so no input, physics or state changes
			// run during the fade.
			if(FadeOut())
			{
				// Retry reloads this game's scene (6 in the build settings), Back goes to the room.
				SceneManager.LoadScene(retry ? 6 : 1);
			}
			
			return;
		}

		if(fade > 0)
		{
			fade -= Time.deltaTime * 2;
		}
		imgFade.color = new Color(0, 0, 0, fade);

		// Before the first tap nothing moves; that tap only starts the game.
		if(!started)
		{
			if(Input.GetMouseButtonDown(0))
			{
				StartGame();
			}
			return;
		}

		for(int i = 0; i < 4; i++)
		{
			var oldY = animalY[i];

			// Per-frame integration. A jump overwrites velocity rather than adding to it, so the
			// negative speed that builds while an animal rests on the ground has no effect.
			velocity[i] += gravity * Time.deltaTime;
			animalY[i] += velocity[i] * Time.deltaTime;

			if(animalY[i] <= 0)
			{
				animalY[i] = 0;
			}

			if(oldY > 0 && animalY[i] <= 0)
			{
				animalsSpine[i].AnimationState.SetAnimation(0, "Idle", true);
			}

			Vector3 position = animals[i].position;
			position.y = animalY[i];

			animals[i].position = position;
		}

		// Moves the marker and the fill toward levelIndex / giftLevels[giftLevel]. For example,
		// level 4 of a threshold of 10 on a 500-high bar targets y 200 and fill 0.4, reached at
		// 100 units and 0.1 fill per second.
		if(giftLevel < giftLevels.Length - 1)
		{
			rectAnimal.anchoredPosition = new Vector2(0, Mathf.MoveTowards(rectAnimal.anchoredPosition.y,
			Mathf.Min(rectProgress.sizeDelta.y, (((float)levelIndex) / giftLevels[giftLevel] * rectProgress.sizeDelta.y))
			, Time.deltaTime * 100));

			imgProgress.fillAmount = Mathf.MoveTowards(imgProgress.fillAmount, ((float)levelIndex) / giftLevels[giftLevel], Time.deltaTime * 0.1f);
		}


		if(state == SequenceState.PlayingSequence)
		{
			if(playDelay > 0)
			{
				playDelay -= Time.deltaTime;
				// The first jump starts when the delay runs out; the physics loop at the top of
				// the next frame lifts the animal, so the landing check below doesn't see it still
				// on the ground.
				if(playDelay <= 0)
				{
					velocity[sequence[sequenceIndex]] = jumpVelocity;
					animalsSpine[sequence[sequenceIndex]].AnimationState.SetAnimation(0, "InTheAir", false);
				}
				return;
			}

			var i = sequence[sequenceIndex];
			var animal = animals[i];

			// Each landing launches the next animal; after the last one lands, the round switches
			// to collecting as many taps as there were jumps.
			if(animalY[i] <= 0)
			{
				if(sequenceIndex < sequence.Length - 1)
				{
					sequenceIndex++;
					velocity[sequence[sequenceIndex]] = jumpVelocity;
					animalsSpine[sequence[sequenceIndex]].AnimationState.SetAnimation(0, "InTheAir", false);
				}
				else
				{
					state = SequenceState.WaitingForInput;
					inputSequence = new int[sequence.Length];
					inputs = 0;
				}
			}
		}
		else if(state == SequenceState.WaitingForInput)
		{
			if(inputs == inputSequence.Length)
			{
				bool correct = true;
				int j, count = inputSequence.Length;
				for(j = 0; j < count; j++)
				{
					if(inputSequence[j] != sequence[j])
					{
						correct = false;
						break;
					}
				}
				if(correct)
				{
					AddCoin();
					score++;
					textScore.text = score.ToString();
					coinsCollected += levels[levelIndex].coins;
					// At the last level a correct round replays that level without advancing.
					if(levelIndex < levels.Length - 1)
					{
						levelIndex++;

						CalneNor.SavedData.SetInt("SequenceLevel", levelIndex);

						// Reaching the current gift threshold ends the run with the gift instead
						// of starting another round.
						if(giftLevel < giftLevels.Length - 1 && levelIndex >= giftLevels[giftLevel])
						{
							giftCollected = true;
							AddGift();
							GameOver();
							return;
						}
						else
						{
							// When the new level uses more animals, the next round starts at the
							// end of the NewAnimal intro instead of below.
							if(levels[levelIndex - 1].animalCount < levels[levelIndex].animalCount)
							{
								AddAnimal();
								return;
							}
						}
					}
				}
				else
				{
					GameOver();
					return;
				}
				PlaySequence();
				// A tap on this frame belongs to no round yet.
				return;
			}

			if(inputs < sequence.Length)
			{
				if(Input.GetMouseButtonDown(0))
				{
					// Taps hit animals through their 2D colliders; only colliders carrying a
					// SequenceButton count.
					var worldPos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
					var collider = Physics2D.OverlapPoint(worldPos);
					if(null != collider)
					{
						var button = collider.GetComponent<SequenceButton>();
						if(button != null && lastInput != button.index)
						{
							lastInput = button.index;
							pressedIndex = button.index;

							// The tapped animal jumps at once, whether or not it is the right one.
							velocity[lastInput] = jumpVelocity;
							animalY[lastInput] += velocity[lastInput] * Time.deltaTime;
							animalsSpine[lastInput].AnimationState.SetAnimation(0, "InTheAir", false);
							inputSequence[inputs] = button.index;
							inputs++;
						}
					}
				}
			}
		}
		else if(state == SequenceState.NewAnimal)
		{
			// Over one second, animals 1 and 2 slide from x 0 and 4 to -4/3 and 4/3 to make room.
			if(animalReorderTime < 1)
			{
				animalReorderTime += Time.deltaTime;
				if(animalReorderTime >= 1)
				{
					animalReorderTime = 1;
					animalsSpine[1].AnimationState.SetAnimation(0, "Idle", true);
					animalsSpine[2].AnimationState.SetAnimation(0, "Idle", true);
					animalsSpine[2].AnimationState.TimeScale = 1;
				}
				animals[1].position = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(-4.0f / 3, 0, 0), animalReorderTime);
				animals[2].position = Vector3.Lerp(new Vector3(4, 0, 0), new Vector3(4.0f / 3, 0, 0), animalReorderTime);
			}

			newAnimalVelocity += gravity * Time.deltaTime;
			newAnimalY += newAnimalVelocity * Time.deltaTime;

			// Written after the physics loop, so the drop height overrides the ground height that
			// loop gave animals[3] this frame.
			Vector3 position = animals[3].position;
			position.y = newAnimalY;

			animals[3].position = position;

			if(newAnimalY <= 0)
			{
				newAnimalY = 0;
				animalsSpine[3].AnimationState.SetAnimation(0, "Idle", true);
			}

			// The round starts once both the drop and the slide are done; a drop from 8.5 takes
			// about 0.93 seconds, so the one-second slide usually finishes last.
			if(newAnimalY <= 0 && animalReorderTime >= 1)
			{
				PlaySequence();
			}
		}
	}

	void PlaySequence()
	{
		sequenceIndex = 0;
		lastInput = -1;
		GenerateSequence();
		state = SequenceState.PlayingSequence;
		playDelay = 1;
	}

	void AddAnimal()
	{
		state = SequenceState.NewAnimal;
		// Shows the animal for the new count and its button, while Update's NewAnimal branch
		// always drops animals[3].
		animals[levels[levelIndex].animalCount - 1].gameObject.SetActive(true);
		newButton.SetActive(true);
		animalsSpine[1].AnimationState.SetAnimation(0, "WalkLeft", true);
		animalsSpine[2].AnimationState.SetAnimation(0, "WalkLeft", true);
		// Animal 2 walks at double speed because it covers 8/3 units against animal 1's 4/3 in the
		// same second.
		animalsSpine[2].AnimationState.TimeScale = 2;
	}

	/// <summary>
	/// Builds jumpCount random indices from 0 to animalCount - 1. Each is rerolled until it differs
	/// from the entry before it and, where last round was long enough, from last round's entry at
	/// the same place. For example, with three animals and last round 0, 2, 1, the first entry can
	/// only be 1 or 2. A loop ends only if some value is left: one excluded value needs two
	/// animals, and two different excluded values need three.
	/// </summary>
	void GenerateSequence()
	{
		pressedIndex = -1;
		SequenceLevel level = levels[levelIndex];
		lastSequence = sequence;

		sequence = new int[level.jumpCount];
		for(int i = 0; i < level.jumpCount; i++)
		{
			sequence[i] = Random.Range(0, level.animalCount);
			if(i <= lastSequence.Length - 1)
			{
				if(i > 0)
				{
					while(lastSequence[i] == sequence[i] || sequence[i - 1] == sequence[i])
					{
						sequence[i] = Random.Range(0, level.animalCount);
					}
				}
				else
				{
					while(lastSequence[i] == sequence[i])
					{
						sequence[i] = Random.Range(0, level.animalCount);
					}
				}
			}
			else if(i > 0)
			{
				while(sequence[i - 1] == sequence[i])
				{
					sequence[i] = Random.Range(0, level.animalCount);
				}
			}
		}
	}

	void LateUpdate()
	{
		// Stretches the sky to the camera's visible area; an orthographic size of 5 at 16:9 gives
		// 10 high by about 17.8 wide.
		float orthographicHeight = 2 * gameCamera.orthographicSize;
		float aspectRatio = gameCamera.aspect;
		float width = orthographicHeight * aspectRatio;

		transformSky.localScale = new Vector3(width, orthographicHeight, 1);
	}
}
