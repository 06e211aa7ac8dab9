/*
 * Builds and manages a 3D block of paired dice for each level, and animates the whole block
 * shrinking away or growing back. A Generate_Level_N method asks GenerateDices for a shuffled list
 * of pair values sized to its shape, then fills m_Dices through PlaceDice, one cell per entry.
 * Spawn then activates the dice one at a time, and Remove counts cleared pairs, both reporting to
 * GameGUI. Hide and Show only set a state, and Update runs the half-second scale animation frame
 * by frame. DestroyDices clears the block and resets scale, state and active flag before the next
 * level is generated.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiceContainer : MonoBehaviour {
	
	enum State {
		Idle,
		Hide,
		Show
	}
	private static DiceContainer m_DiceContainer = null;
	
	private Dice[] 					m_Dices;
	private int 					m_DiceCount;
	private int 					m_SpawnedDiceCount;
	private int 					m_RemovedCount;
	
	private State					m_State;
	private float					m_Timer;
	
	public 	GameObject 				m_DicePrefab;
	
	void Update() {
		switch (m_State) {
		case State.Hide: {
				m_Timer += Time.deltaTime;
					
				// Doubling the elapsed time makes the ease reach its end at 0.5 seconds; the clamp
				// holds it at 1 for the frame that passes that mark.
				float value = m_Timer * 2;
				if (value > 1) {
					value = 1;
				}
				
				transform.localScale = Vector3.one * Ease.InQuad(1, 0, value);
				
				if (m_Timer > 0.5f) {
					m_State = State.Idle;
					
					// The dice are told to hide only after the shrink has finished, so they stay
					// visible while the block scales down.
					gameObject.active = false;
					
				for (var x=0; x<m_Dices.Length; x++) {
						m_Dices[x].HideAtPause();
					}
				}
			}
			break;
			
		case State.Show: {
				m_Timer += Time.deltaTime;
					
				float value = m_Timer * 2;
				if (value > 1) {
					value = 1;
				}
				
				transform.localScale = Vector3.one * Ease.InQuad(0, 1, value);
					
				if (m_Timer > 0.5f) {
					m_State = State.Idle;
					
					// The marker is released only once the grow animation has finished, which
					// pairs with the ParentMarker call in Hide.
					Game.instance.UnParentMarker();
				}
			}
			break;
		}
	}
	
	public void Spawn() {
		m_Dices[m_SpawnedDiceCount].Spawn();
		m_SpawnedDiceCount++;
		
		// While spawning, the spawned count is passed as the total, so the shown total grows with
		// each spawned die.
		GameGUI.instance.SetDiceCount(m_RemovedCount, m_SpawnedDiceCount);
	}
	
	public bool IsSpawned() {
		return m_SpawnedDiceCount==m_DiceCount;
	}
	
	public void Remove() {
		// Each call counts one matched pair, so m_RemovedCount rises by 2 and equals m_DiceCount
		// once every pair is gone.
		m_RemovedCount += 2;
		
		GameGUI.instance.SetDiceCount(m_RemovedCount, m_DiceCount);
	}
	
	public bool IsAllRemoved() {
		return m_RemovedCount==m_DiceCount;
	}
	
	public void Hide() {
		m_State = State.Hide;
		m_Timer = 0;
		
		Game.instance.ParentMarker();
	}
	
	public void Show() {
		m_State = State.Show;
		m_Timer = 0;
		
		gameObject.active = true;
		
		for (var x=0; x<m_Dices.Length; x++) {
			m_Dices[x].ShowAtResume();
		}
	}
	
	/// <summary>
	/// The count should be even: pairs = count/2, so an odd count leaves the last cell without a
	/// value. Each value x%64 is inserted twice at a random index from 0 up to Count, which
	/// shuffles the list as it grows. With more than 64 pairs the values wrap; level 6 has 108
	/// pairs, so values 0 to 43 each appear four times.
	/// </summary>
	private int[] GenerateDices(int count) {
		m_SpawnedDiceCount = 0;
		m_RemovedCount = 0;
		
		m_DiceCount = count;
		
		List<int> dicelist = new List<int>();
		int pairs = m_DiceCount/2;
		for (int x=0; x<pairs; x++) {
			dicelist.Insert(Random.Range(0, dicelist.Count + 1), (x)%64);
			dicelist.Insert(Random.Range(0, dicelist.Count + 1), (x)%64);
		}
		
		return dicelist.ToArray();
	}
	
	private void PlaceDice(int[] dicelist, int index, float x, float y, float z) {
		// Each die is created inactive and gets the value at its own index, so m_Dices and
		// dicelist stay aligned. Spawn activates it later.
		m_Dices[index] = (Instantiate(m_DicePrefab, new Vector3(x, y, z), Quaternion.identity) as GameObject).GetComponent<Dice>();
		m_Dices[index].gameObject.SetActiveRecursively(false);
		m_Dices[index].transform.parent = DiceContainer.instance.transform;
		m_Dices[index].Init(dicelist[index]);
	}
	
	public void Generate_Level_1() {
		int[] dicelist = GenerateDices(64);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j=0; j<4; j++) {
			for (int k=0; k<4; k++) {
				for (int i=0; i<4; i++) {
					// The offsets centre the block on the origin; in a 4-wide row, i = 0..3 gives
					// -1.5..1.5.
					PlaceDice(dicelist, index, -1.5f+i, -1.5f+j, -1.5f+k);
					index++;
				}
			}
		}
	}
	
	public void Generate_Level_2() {
		int[] dicelist = GenerateDices(72);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 2; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					PlaceDice(dicelist, index, -2.5f+i, -0.5f+j, -2.5f+k);
					index++;
				}
			}
		}
	}
	
	public void Generate_Level_3() {
		int[] dicelist = GenerateDices(108);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		int x_cum = 0;
		int cum = 0;
		
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					// cum is never reset, so it ends up as 6j+k and x_cum as j. The sum is
					// 43j+7k+i, which has the same parity as i+j+k, giving a checkerboard of 108
					// of the 216 cells.
					if ((j*36+k*6+i + x_cum + cum) % 2 == 0) {
						PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
						index++;
						
					}
				}
				cum++;
			}
			x_cum++;
		}
	}
	
	public void Generate_Level_4() {
		int[] dicelist = GenerateDices(152);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					// This keeps the outer shell of the 6x6x6 cube: 216 minus the inner 4x4x4
					// gives 152.
					if (i==0 || i==5 || k==0 || k==5 || j==0 || j==5) {
						PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
						index++;
					}
				}
			}
		}
	}
	
	public void Generate_Level_5() {
		int[] dicelist = GenerateDices(208);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					// Only the central 2x2x2 core fails this test, so 216 - 8 = 208 cells are
					// placed.
					if ((i <= 1 || i >= 4) || (k <= 1 || k >= 4) || (j <= 1 || j >= 4)) {
						PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
						index++;
					}
				}
			}
		}
	}
	
	public void Generate_Level_6() {
		int[] dicelist = GenerateDices(216);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
					index++;
				}
			}
		}
	}
	
	public void Generate_Level_7() {
		int[] dicelist = GenerateDices(112);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					// The layers are centred squares of 4, 16, 36, 36, 16 and 4 cells from j = 0
					// up, which adds up to 112.
					if ((j <= 2 && i >= 2-j && i <= 3+j && k >= 2-j && k <= 3+j) ||
						(j >= 3 && i >= 2-(5-j) && i <= 3+(5-j) && k >= 2-(5-j) && k <= 3+(5-j))) {
						PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
						index++;
					}
				}
			}
		}
	}
	
	public void Generate_Level_8() {
		int[] dicelist = GenerateDices(152);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					// A cell is skipped only when all three coordinates are in {0,1,4,5}, so 216 -
					// 64 = 152 cells are placed.
					if (i==2 || i==3 || k==2 || k==3 || j==2 || j==3) {
						PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
						index++;
					}
				}
			}
		}
	}
	
	public void Generate_Level_9() {
		int[] dicelist = GenerateDices(152);
		
		m_Dices = new Dice[m_DiceCount];
		
		int index = 0;
		for (int j = 0; j < 6; j++) {
			for (int k = 0; k < 6; k++) {
				for (int i = 0; i < 6; i++) {
					// A cell is skipped only when all three coordinates are in {0,2,3,5}, which
					// again leaves 216 - 64 = 152.
					if (i==1 || i==4 || k==1 || k==4 || j==1 || j==4) {
						PlaceDice(dicelist, index, -2.5f+i, -2.5f+j, -2.5f+k);
						index++;
					}
				}
			}
		}
	}
	
	public void UpdateMaterials() {
		// m_Dices is null before the first level is generated and after DestroyDices runs.
		if (m_Dices != null) {
			for (var x=0; x<m_Dices.Length; x++) {
				m_Dices[x].UpdateMaterials();
			}
		}
	}
	
	public void DestroyDices() {
		Game.instance.UnParentMarker();
		
		if (m_Dices != null) {
			for (var x=0; x<m_Dices.Length; x++) {
				Destroy(m_Dices[x].gameObject);
			}
			m_Dices = null;
		}

		transform.localScale = Vector3.one;
		m_State = State.Idle;
		
		// The container is made active and set back to full scale here, so a block hidden mid-game
		// is visible again when the next level is generated.
		gameObject.active = true;
	}
	
	public static DiceContainer instance {
		get {
			if (m_DiceContainer == null) {
				// The search runs only while no instance is cached. After that, the first
				// DiceContainer found is returned each time.
				m_DiceContainer = FindObjectOfType(typeof(DiceContainer)) as DiceContainer;
			} 
			return m_DiceContainer;
		}
	}
}
