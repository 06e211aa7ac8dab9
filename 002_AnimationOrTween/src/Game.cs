/*
 * Runs one dice-matching session as a small state machine driven by Update. StartGame, or
 * StartOver in mode 1, generates a level's dice and enters Spawning, where DiceContainer.Spawn is
 * called until IsSpawned reports done. In Playing, taps select dice and remove matching pairs,
 * while drags and pinches turn and zoom ArcBallCamera. Each removal scores through AddScore with a
 * bonus that decays over BonusTimeOut since the last match. Mode 0 ends when all dice are gone;
 * mode 1 refills the level with a countdown from m_GameProTimes each time it is cleared and ends
 * when that countdown drops below zero.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	// Constants
	float BonusTimeOut = 5.0f; 	// 5 sec
	/// <summary>
	/// Multiplier applied to the pinch magnitude before it reaches ArcBallCamera.Zoom; changed
	/// through SetSensitivity.
	/// </summary>
	float Sensitivity = 1.0f;

	static Game m_Game = null;

	// Game Modes
	int m_ModeIndex = 0;
	/// <summary>
	/// Row of m_GameProTimes and choice of Generate_Level_N; the shown code handles 0 to 8.
	/// </summary>
	int m_LevelIndex = 0;
	/// <summary>
	/// Counts levels cleared in mode 1 since StartGame; selects the column of m_GameProTimes.
	/// </summary>
	int m_StepIndex = 0;	// This is for Proficient Mode
	
	// Game States
	enum State
	{
		/// <summary>
		/// Update acts only in Spawning and Playing; Idle, Paused and End leave every timer frozen.
		/// </summary>
		Idle,
		Spawning,
		Playing,
		Paused,
		End,
	}
	
	State m_State = State.Idle;
	/// <summary>
	/// State saved by PauseGame so ResumeGame can go back to Spawning or Playing.
	/// </summary>
	State m_ResumeState = State.Idle;

	// Dice Spawn Timer
	float m_SpawnTimer = 0.0f;
	
	// Selected Dice
	private Dice m_Selected = null;
	
	// Bonus Score Timer
	float m_BonusTimer = 0.0f;
	// Scores
	int m_Score = 0;
	/// <summary>
	/// Number of matches in a row made within BonusTimeOut of the previous one; reset by a slow
	/// match or a new level.
	/// </summary>
	int m_Combo = 0;
	
	// Game Timer
	float m_GameTimer = 0.0f;
	
	// Game Timer (Proficient)
	float m_ProGameTimer = 0.0f;
	/// <summary>
	/// Countdown start in seconds for mode 1, indexed [level, step]: 9 rows for levels 0 to 8 and
	/// 40 columns for steps; StartOver keeps using the last column once the step passes it.
	/// </summary>
	float[ , ] m_GameProTimes =
	{
		{228.0f, 216.0f, 204.0f, 192.0f, 180.0f, 168.0f, 156.0f, 144.0f, 132.0f, 120.0f, 114.0f, 108.0f, 102.0f, 96.0f, 90.0f, 84.0f, 78.0f, 72.0f, 66.0f, 60.0f, 57.0f, 54.0f, 51.0f, 48.0f, 45.0f, 42.0f, 39.0f, 36.0f, 33.0f, 30.0f, 29.0f, 28.0f, 27.0f, 26.0f, 25.0f, 24.0f, 23.0f, 22.0f, 21.0f, 20.0f},
		{257.0f, 243.0f, 230.0f, 216.0f, 203.0f, 189.0f, 176.0f, 162.0f, 149.0f, 135.0f, 129.0f, 122.0f, 115.0f, 108.0f, 102.0f, 95.0f, 88.0f, 81.0f, 75.0f, 68.0f, 65.0f, 61.0f, 58.0f, 54.0f, 51.0f, 48.0f, 44.0f, 41.0f, 38.0f, 34.0f, 33.0f, 32.0f, 31.0f, 30.0f, 29.0f, 27.0f, 26.0f, 25.0f, 24.0f, 23.0f},
		{385.0f, 365.0f, 345.0f, 324.0f, 304.0f, 284.0f, 264.0f, 243.0f, 223.0f, 203.0f, 193.0f, 183.0f, 173.0f, 162.0f, 152.0f, 142.0f, 132.0f, 122.0f, 112.0f, 102.0f, 97.0f, 92.0f, 87.0f, 81.0f, 76.0f, 71.0f, 66.0f, 61.0f, 56.0f, 51.0f, 49.0f, 48.0f, 46.0f, 44.0f, 43.0f, 41.0f, 39.0f, 38.0f, 36.0f, 34.0f},
		{542.0f, 513.0f, 485.0f, 456.0f, 428.0f, 399.0f, 371.0f, 342.0f, 314.0f, 285.0f, 271.0f, 257.0f, 243.0f, 228.0f, 214.0f, 200.0f, 186.0f, 171.0f, 157.0f, 143.0f, 136.0f, 129.0f, 122.0f, 114.0f, 107.0f, 100.0f, 93.0f, 86.0f, 79.0f, 72.0f, 69.0f, 67.0f, 65.0f, 62.0f, 60.0f, 57.0f, 55.0f, 53.0f, 50.0f, 48.0f},
		{741.0f, 702.0f, 663.0f, 624.0f, 585.0f, 546.0f, 507.0f, 468.0f, 429.0f, 390.0f, 371.0f, 351.0f, 332.0f, 312.0f, 293.0f, 273.0f, 254.0f, 234.0f, 215.0f, 195.0f, 186.0f, 176.0f, 166.0f, 156.0f, 147.0f, 137.0f, 127.0f, 117.0f, 108.0f, 98.0f, 95.0f, 91.0f, 88.0f, 85.0f, 82.0f, 78.0f, 75.0f, 72.0f, 69.0f, 65.0f},
		{770.0f, 729.0f, 689.0f, 648.0f, 608.0f, 567.0f, 527.0f, 486.0f, 446.0f, 405.0f, 385.0f, 365.0f, 345.0f, 324.0f, 304.0f, 284.0f, 264.0f, 243.0f, 223.0f, 203.0f, 193.0f, 183.0f, 173.0f, 162.0f, 152.0f, 142.0f, 132.0f, 122.0f, 112.0f, 102.0f, 98.0f, 95.0f, 92.0f, 88.0f, 85.0f, 81.0f, 78.0f, 75.0f, 71.0f, 68.0f},
		{399.0f, 378.0f, 357.0f, 336.0f, 315.0f, 294.0f, 273.0f, 252.0f, 231.0f, 210.0f, 200.0f, 189.0f, 179.0f, 168.0f, 158.0f, 147.0f, 137.0f, 126.0f, 116.0f, 105.0f, 100.0f, 95.0f, 90.0f, 84.0f, 79.0f, 74.0f, 69.0f, 63.0f, 58.0f, 53.0f, 51.0f, 49.0f, 48.0f, 46.0f, 44.0f, 42.0f, 41.0f, 39.0f, 37.0f, 35.0f},
		{542.0f, 513.0f, 485.0f, 456.0f, 428.0f, 399.0f, 371.0f, 342.0f, 314.0f, 285.0f, 271.0f, 257.0f, 243.0f, 228.0f, 214.0f, 200.0f, 186.0f, 171.0f, 157.0f, 143.0f, 136.0f, 129.0f, 122.0f, 114.0f, 107.0f, 100.0f, 93.0f, 86.0f, 79.0f, 72.0f, 69.0f, 67.0f, 65.0f, 62.0f, 60.0f, 57.0f, 55.0f, 53.0f, 50.0f, 48.0f},
		{542.0f, 513.0f, 485.0f, 456.0f, 428.0f, 399.0f, 371.0f, 342.0f, 314.0f, 285.0f, 271.0f, 257.0f, 243.0f, 228.0f, 214.0f, 200.0f, 186.0f, 171.0f, 157.0f, 143.0f, 136.0f, 129.0f, 122.0f, 114.0f, 107.0f, 100.0f, 93.0f, 86.0f, 79.0f, 72.0f, 69.0f, 67.0f, 65.0f, 62.0f, 60.0f, 57.0f, 55.0f, 53.0f, 50.0f, 48.0f},
	};

	// Dice Effect
	public GameObject m_Effect = null;

	// Dice Marker
	public GameObject m_Marker = null;

	#region Singleton

	/// <summary>
	/// Lazily located and cached on first use; GUIController drives the session through this
	/// property.
	/// </summary>
	public static Game instance
	{
		get{
			if (m_Game == null)
				m_Game = FindObjectOfType(typeof (Game)) as Game;
			return m_Game;
		}
	}
	
	#endregion
	
	#region Gesture
	
	/// <summary>
	/// Gesture exposes static events, so handlers are added on enable and removed on disable to
	/// keep events from reaching a disabled Game.
	/// </summary>
	void OnEnable()
	{
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		Gesture.onPinchE += OnPinch;
		Gesture.onMultiTapE += OnMultiTap;
	}
	
	void OnDisable()
	{
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		Gesture.onPinchE -= OnPinch;
		Gesture.onMultiTapE -= OnMultiTap;
	}
	
	#endregion
	
	void Update()
	{
		switch (m_State)
		{
			case State.Spawning:
			UpdateSpawning();
			break;
			
			case State.Playing:
			
			// The bar falls from 1 to 0 over BonusTimeOut since the last match. Example: 2.5 s
			// gives 1 - 2.5 / 5 = 0.5, and it stays at 0 past 5 s.
			m_BonusTimer += Time.deltaTime;
			GameGUI.instance.SetBonusProgressBar(Mathf.Clamp01(1.0f - m_BonusTimer / BonusTimeOut));
			
			// m_GameTimer counts up in both modes and is what EndGame reports as the result time.
			m_GameTimer += Time.deltaTime;
			switch (m_ModeIndex)
			{
				case 0: // Free Mode
				GameGUI.instance.SetTime(m_ModeIndex, m_StepIndex, m_GameTimer);
				break;
				
				case 1: // Proficient Mode
				// Mode 1 also counts m_ProGameTimer down and shows that value instead of the
				// elapsed time.
				m_ProGameTimer -= Time.deltaTime;
				GameGUI.instance.SetTime(m_ModeIndex, m_StepIndex, m_ProGameTimer);
				CheckProTimer();
				break;
			}
			
			break;
		}
	}
	
	void UpdateSpawning()
	{
		m_SpawnTimer += Time.deltaTime;
		
		// Spawns at most one die per frame once 0.01 s has built up; any extra time is dropped
		// because the timer is set back to zero.
		if (m_SpawnTimer >= 0.01f)
		{
			m_SpawnTimer = 0.0f;
			DiceContainer.instance.Spawn();
			// Play begins only once DiceContainer reports the spawning done.
			if (DiceContainer.instance.IsSpawned())
			{
				SpawningEnd();
			}
		}
	}
	
	#region Gesture
	
	void OnMultiTap(Tap tap)
	{
		// Only a single-finger tap during play that is not over a UI object picks a die.
		if (m_State == State.Playing)
		if (UICamera.hoveredObject == null)
		if (tap.fingerCount == 1)
		if (m_State == State.Playing)
		{
			PickDice(tap.pos);
		}
	}
	
	void OnDraggingStart(DragInfo dragInfo)
	{
		// Each drag event is ignored unless the game is Playing and no UI object is hovered.
		if (m_State == State.Playing)
		if (UICamera.hoveredObject == null)
		{
			ArcBallCamera.instance.StartRotate(dragInfo.pos);
		}
	}
	
	void OnDragging(DragInfo dragInfo)
	{
		if (m_State == State.Playing)
		if (UICamera.hoveredObject == null)
		{
			ArcBallCamera.instance.Rotate(dragInfo.pos);
		}
	}
	
	void OnDraggingEnd(DragInfo dragInfo)
	{
		if (m_State == State.Playing)
		if (UICamera.hoveredObject == null)
		{
			ArcBallCamera.instance.EndRotate(dragInfo.pos);
		}
	}
	
	void OnPinch(PinchInfo PI)
	{
		if (m_State == State.Playing)
		if (UICamera.hoveredObject == null)
		{
			ArcBallCamera.instance.Zoom(Sensitivity * PI.magnitude);
		}
	}
	#endregion
	
	
	/// <summary>
	/// Raycasts from the tap and, if a Dice is hit, does one of four things: selects it when
	/// nothing is selected, deselects it when it is hit again, removes both when their diceIndex
	/// values match, or moves the selection otherwise.
	/// </summary>
	private void PickDice(Vector3 scrpos)
	{
		// Pick dice using ray
		Ray ray = Camera.mainCamera.ScreenPointToRay(scrpos);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit))
		{
			Dice dice = hit.collider.gameObject.GetComponent<Dice>();
			
			if (dice != null)
			{
				// What if we didn't selected dice yet
				if (m_Selected == null)
				{
					Mark(dice);
				}
				
				// Unselect
				else if (m_Selected == dice)
				{
					Unmark();
				}

				// Remove if matched
				else if (m_Selected.diceIndex == dice.diceIndex)
				{
					Remove(dice);
					// The end check runs after removal so the last pair counts, and AddScore is
					// told whether this match cleared the level.
					bool gameend = CheckGameEnd();
					
					// Add plus score
					AddScore(gameend);
					
					if (gameend)
					{
						// Mode 0 finishes the session; mode 1 starts the next step of the same
						// level.
						switch (m_ModeIndex)
						{
							case 0: // Free Mode
							EndGame();
							break;
							
							case 1:	// Proficient Mode
							StartOver();
							break;
						}
					}
				}
				else
				{
					Remark(dice);
				}
			}
		}
	}
	
	private void AddScore(bool gameend)
	{
		// Each match earns 1000, plus a decaying bonus and 100 per combo already built if it came
		// within BonusTimeOut of the previous one; a mode 1 clear adds 100 per remaining second.
		// Example: m_BonusTimer 2.5 and m_Combo 2 give 1000 + 500 + 200 = 1700, and m_Combo
		// becomes 3.
		int ScorePerDice = 1000;
		int BonusScore = 0;
		int ComboScore = 0;
		int ProScore = 0;

		if (m_BonusTimer <= BonusTimeOut)
		{
			// Add bonus point
			// if less than BonusTimeout then add bonus point : range 0 - 1000
			BonusScore = (int)(ScorePerDice * (1.0f - (m_BonusTimer / BonusTimeOut)));
			
			// Add combo point
			if (m_Combo > 0)
			{
				ComboScore = m_Combo * 100;
			}
			
			// The first quick match only starts the combo, so it earns no combo score.
			m_Combo++;
		}
		else
		{
			// A slow match earns only the base score and breaks the combo.
			m_Combo = 0;
		}

		if (m_ModeIndex == 1 && gameend)
		{
			// Remaining countdown times 100, truncated; 12.5 s left adds 1250.
			ProScore = (int)(m_ProGameTimer * 100);
		}
		
		m_Score += ScorePerDice + BonusScore + ComboScore + ProScore;		
		
		// Reset after each match so the bonus window restarts from this match.
		m_BonusTimer = 0;
		GameGUI.instance.ShowScoreInfo(ScorePerDice, BonusScore, ComboScore, ProScore);
		GameGUI.instance.SetScore(m_Score);
	}
	
	/// <summary>
	/// Moves from Spawning to Playing and switches from the spawning sound to the game sounds.
	/// </summary>
	private void SpawningEnd()
	{
		m_State = State.Playing;

		SoundController.instance.StartGame();
		SoundController.instance.EndSpawn();
	}
	
	private void CheckProTimer()
	{
		// When the countdown runs out the dice are hidden and the session ends with the score
		// reached so far.
		if (m_ProGameTimer < 0.0f)
		{
			DiceContainer.instance.Hide();
			EndGame();
		}
	}
	
	private bool CheckGameEnd()
	{
		if (DiceContainer.instance.IsAllRemoved())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Rebuilds the same level for the next mode 1 step. The old dice are destroyed, m_StepIndex
	/// advances and the countdown is reloaded from the table, with the column clamped to the last
	/// one. Example: level 0 moving to step 1 loads 216, and any step past 39 keeps loading 20. The
	/// score is kept, while the bonus, game timer and combo restart.
	/// </summary>
	private void StartOver()
	{
		DiceContainer.instance.DestroyDices();
		m_StepIndex++;

		if (m_StepIndex > m_GameProTimes.GetLength(1) - 1)
		{
			m_ProGameTimer = m_GameProTimes[m_LevelIndex, m_GameProTimes.GetLength(1) - 1];
		}
		else
		{
			m_ProGameTimer = m_GameProTimes[m_LevelIndex, m_StepIndex];
		}

		// A level index outside 0 to 8 matches no case and generates no dice.
		switch (m_LevelIndex)
		{
			case 0:
			DiceContainer.instance.Generate_Level_1();
			break;
			
			case 1:
			DiceContainer.instance.Generate_Level_2();
			break;
			
			case 2:
			DiceContainer.instance.Generate_Level_3();
			break;
			
			case 3:
			DiceContainer.instance.Generate_Level_4();
			break;
		
			case 4:
			DiceContainer.instance.Generate_Level_5();
			break;

			case 5:
			DiceContainer.instance.Generate_Level_6();
			break;

			case 6:
			DiceContainer.instance.Generate_Level_7();
			break;

			case 7:
			DiceContainer.instance.Generate_Level_8();
			break;

			case 8:
			DiceContainer.instance.Generate_Level_9();
			break;
		}
		

		m_BonusTimer = 0.0f;
		m_GameTimer = 0.0f;
		m_Combo = 0;

		// Back to Spawning, so taps and camera gestures are ignored until the new dice are in
		// place.
		m_State = State.Spawning;
		GameGUI.instance.SetDiceCount(0, 0);
		GameGUI.instance.SetTime(m_ModeIndex, m_StepIndex, m_ProGameTimer);
		GameGUI.instance.HideScoreInfo();
		GameGUI.instance.SetBonusProgressBar(1.0f);
		
		SoundController.instance.StartSpawn();
	}

	/// <summary>
	/// Freezes the session in End and gives GameGUI the result time and score before GUIController
	/// switches to the result screen. It then submits the score for this mode and level and returns
	/// to menu music.
	/// </summary>
	private void EndGame()
	{
		m_State = State.End;
		
		// Save and Display Result
		GameGUI.instance.SetResultTime(m_ModeIndex, m_StepIndex, m_GameTimer);
		GameGUI.instance.SetResultScore(m_Score);
		
		GUIController.instance.EndGame();
		SoundController.instance.EndGame();
		
		// Submit LeaderScore
		JalsatoPlatform.instance.SubmitScore(m_ModeIndex, m_LevelIndex, m_Score);
		MusicController.instance.PlayMenuMusic();
	}
	
	/// <summary>
	/// Starts a fresh session. It destroys any dice, stores mode and level and sets the time
	/// display: 0 counting up in mode 0, or the level's first table entry counting down in mode 1.
	/// It then generates the level and resets step, timers, score and combo before entering
	/// Spawning. In mode 1, levelindex must be 0 to 8 or the table lookup throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void StartGame(int modeindex, int levelindex)
	{
		DiceContainer.instance.DestroyDices();
		m_ModeIndex = modeindex;
		m_LevelIndex = levelindex;
				
		switch (m_ModeIndex)
		{
			// Free Mode
			case 0:
			GameGUI.instance.SetTime(0, 0, 0.0f);
			break;

			// Proficient Mode
			case 1:
			m_ProGameTimer = m_GameProTimes[m_LevelIndex, 0];
			GameGUI.instance.SetTime(1, 0, m_ProGameTimer);
			break;		
		}

		switch (m_LevelIndex)
		{
			// Generate Normal Dice
			case 0:
			DiceContainer.instance.Generate_Level_1();
			break;
			
			case 1:
			DiceContainer.instance.Generate_Level_2();
			break;
			
			case 2:
			DiceContainer.instance.Generate_Level_3();
			break;
			
			case 3:
			DiceContainer.instance.Generate_Level_4();
			break;
		
			case 4:
			DiceContainer.instance.Generate_Level_5();
			break;

			case 5:
			DiceContainer.instance.Generate_Level_6();
			break;

			case 6:
			DiceContainer.instance.Generate_Level_7();
			break;

			case 7:
			DiceContainer.instance.Generate_Level_8();
			break;

			case 8:
			DiceContainer.instance.Generate_Level_9();
			break;
		}
		
		m_StepIndex = 0;
		
		m_BonusTimer = 0.0f;
		m_GameTimer = 0.0f;
		m_Score = 0;
		m_Combo = 0;
		
		m_State = State.Spawning;
		GameGUI.instance.SetDiceCount(0, 0);
		GameGUI.instance.SetScore(0);
		GameGUI.instance.HideScoreInfo();
		GameGUI.instance.SetBonusProgressBar(1.0f);
		
		SoundController.instance.StartSpawn();
		ArcBallCamera.instance.Reset();
		MusicController.instance.PlayGameMusic();
	}
	
	/// <summary>
	/// Cancels first so the current dice are destroyed, then starts again with the stored mode and
	/// level.
	/// </summary>
	public void RestartGame()
	{
		CancelGame();
		StartGame(m_ModeIndex, m_LevelIndex);
	}
	
	/// <summary>
	/// Saves the current state for ResumeGame, stops the spawning sound if dice were still
	/// spawning, and hides the dice while paused.
	/// </summary>
	public void PauseGame()
	{
		if (m_State == State.Spawning)
		{
			SoundController.instance.EndSpawn();
		}
		
		m_ResumeState = m_State;
		m_State = State.Paused;
		DiceContainer.instance.Hide();
		MusicController.instance.PlayMenuMusic();
	}
	
	/// <summary>
	/// Restores the saved state, which may be Spawning, so spawning carries on; the marker is shown
	/// again if a die is still selected.
	/// </summary>
	public void ResumeGame()
	{
		m_State = m_ResumeState;
		DiceContainer.instance.Show();
		if (m_State == State.Spawning)
		{
			SoundController.instance.StartSpawn();
		}
		if (m_Selected != null)
		{
			m_Marker.SetActiveRecursively(true);
		}
		MusicController.instance.PlayGameMusic();
	}
	
	/// <summary>
	/// Returns to Idle so Update and the gesture handlers stop acting, then destroys the dice.
	/// </summary>
	public void CancelGame() // Go out to main menu
	{
		m_State = State.Idle;
		DiceContainer.instance.DestroyDices();
	}
	
	public int levelIndex
	{
		get { return m_LevelIndex; }
	}
	
	public int modeIndex
	{
		get { return m_ModeIndex; }
	}
	
	#region Multi-touch over 2 hands
	
	// Setting sensitivity
	public void SetSensitivity(float sensitivity)
	{
		Sensitivity = sensitivity;
	}
	
	/// <summary>
	/// Mark, Remark, Unmark and Remove keep m_Selected and the marker in step; on low-end devices
	/// the marker is not touched and only the dice and sounds change.
	/// </summary>
	void Mark(Dice dice)
	{
		m_Selected = dice;
		m_Selected.Select();		
		
		if (!GameInit.instance.IsLowend)
		{
			m_Marker.transform.position = dice.transform.position;
			m_Marker.SetActiveRecursively(true);
		}
		SoundController.SelectDice();
	}
	
	void Unmark()
	{
		if (m_Selected != null)
		{
			m_Selected.UnSelect();
		}
		m_Selected = null;

		if (!GameInit.instance.IsLowend)
		{
			m_Marker.SetActiveRecursively(false);
		}
		SoundController.UnSelectDice();
	}
	
	void Remark(Dice dice)
	{
		m_Selected.UnSelect();
		m_Selected = dice;
		m_Selected.Select();
		
		if (!GameInit.instance.IsLowend)
		{
			m_Marker.transform.position = dice.transform.position;
			m_Marker.SetActiveRecursively(true);
		}
		SoundController.SelectDice();
	}
	
	void Remove(Dice dice)
	{
		// Effects are spawned at both dice positions before the dice are removed and the selection
		// is cleared.
		Instantiate(m_Effect, m_Selected.transform.position, Quaternion.identity);
		Instantiate(m_Effect, dice.transform.position, Quaternion.identity);

		m_Selected.Remove();
		dice.Select();
		dice.Remove();
		m_Selected = null;

		if (!GameInit.instance.IsLowend)
		{
			m_Marker.SetActiveRecursively(false);
		}
		DiceContainer.instance.Remove();
		SoundController.instance.RemoveDices();
	}
	
	public void ParentMarker()
	{
		// Parents the marker to the selected die so it moves with it; does nothing with no
		// selection or on low-end devices.
		if (!GameInit.instance.IsLowend && m_Selected != null)
		{
			m_Marker.transform.parent = m_Selected.transform;
		}
	}
	
	public void UnParentMarker()
	{
		if (!GameInit.instance.IsLowend)
		{
			// Assigning a parent in Unity keeps the world scale, which can change the local scale,
			// so it is set back to one here.
			m_Marker.transform.parent = transform;
			m_Marker.transform.localScale = Vector3.one;
		}
	}
	
	#endregion
}
