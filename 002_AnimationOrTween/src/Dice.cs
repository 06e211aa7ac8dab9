/*
 * One die of the puzzle: a cube mesh textured with one tile of an 8x8 atlas and coloured by
 * ThemeController materials. Init must run first to build the mesh. Spawn grows the die in, and
 * Remove shrinks it away over a short Update-driven animation before deactivating it. Select and
 * UnSelect swap the marked and unmarked materials. The spawned and removed flags decide whether
 * ShowAtResume may reactivate it after HideAtPause.
 */
using UnityEngine;

public class Dice : MonoBehaviour 
{
    private MeshFilter m_MeshFilter;
    private Mesh m_Mesh;
    private int m_DiceIndex;

    private bool m_Spawned;
    private bool m_Removed;
    private bool m_Selected;

    private enum State { Idle, Hide, Show };
    /// <summary>
    /// Idle leaves the scale alone. Hide and Show animate it using m_Timer, which counts seconds
    /// since the state began.
    /// </summary>
    private State m_State;

    private float m_Timer;


	// Use this for initialization
    void Awake()
    {
        m_MeshFilter = GetComponent<MeshFilter>();

        renderer.sharedMaterial = ThemeController.instance.DiceUnMarkedMaterial;
    }

	// Update is called once per frame
	void Update ()
    {
        switch (m_State)
        {
            case State.Hide:
                m_Timer += Time.deltaTime;
                // Shrinks over 0.25 s: the time fraction is timer times 4, capped at 1. After 0.25
                // s the die is deactivated, and an inactive object gets no Update calls.
                float hidet = m_Timer * 4.0f;
                if (hidet > 1.0f) hidet = 1.0f;
                transform.localScale = Vector3.one * Ease.InQuad(1.0f, 0.0f, hidet);
                if (m_Timer > 0.25f)
                {
                    m_State = State.Idle;
                    gameObject.SetActiveRecursively(false);
                }
                break;
            case State.Show:
                m_Timer += Time.deltaTime;
                // Grows over 0.5 s: the time fraction is timer times 2, capped at 1.
                float showt = m_Timer * 2.0f;
                if (showt > 1.0f) showt = 1.0f;
                transform.localScale = Vector3.one * Ease.InQuad(0.0f, 1.0f, showt);
                if (m_Timer > 0.5f)
                {
                    m_State = State.Idle;
                }
                break;
        }
	}

    public void Init(int diceidx)
    {
        m_DiceIndex = diceidx;
        m_Mesh = new Mesh();

        // A half extent of 0.475 makes a cube 0.95 units on a side, centred on the origin.
        float size = 0.95f / 2.0f;
        float p = 1.0f / 8.0f;

        // Columns come from index mod 8, and rows from integer division by 8 counted down from the
        // atlas top. Index 10 gives tx = 0.25 and ty = 0.875, so its tile spans v 0.75 to 0.875.
        // Indices 0 to 63 stay inside the atlas.
        float tx = (diceidx % 8) * p;
        float ty = (8.0f - diceidx / 8) * p;

        // Each face has four vertices of its own, 24 in all, so every face can carry its own
        // normal and UV corners.
        m_Mesh.vertices = new Vector3[]
        {
	        // top
	        new Vector3(-size,size,-size),
	        new Vector3(-size,size, size),
	        new Vector3( size,size,-size),
	        new Vector3( size,size, size),
        	
	        // bottom
	        new Vector3( size,-size,-size),
	        new Vector3( size,-size, size),
	        new Vector3(-size,-size,-size),
	        new Vector3(-size,-size, size),
        	
	        new Vector3(-size,-size,-size),
	        new Vector3(-size, size,-size),
	        new Vector3( size,-size,-size),
	        new Vector3( size, size,-size),
        	
	        new Vector3( size,-size, size),
	        new Vector3( size, size, size),
	        new Vector3(-size,-size, size),
	        new Vector3(-size, size, size),
        	
	        new Vector3(-size,-size, size),
	        new Vector3(-size, size, size),
	        new Vector3(-size,-size,-size),
	        new Vector3(-size, size,-size),
        	
	        new Vector3( size,-size,-size),
	        new Vector3( size, size,-size),
	        new Vector3( size,-size, size),
	        new Vector3( size, size, size),
        };

        m_Mesh.normals = new Vector3[]{
	        new Vector3( 0, 1, 0),
	        new Vector3( 0, 1, 0),
	        new Vector3( 0, 1, 0),
	        new Vector3( 0, 1, 0),
	
	        new Vector3( 0,-1, 0),
	        new Vector3( 0,-1, 0),
	        new Vector3( 0,-1, 0),
	        new Vector3( 0,-1, 0),
	
	        new Vector3( 0, 0,-1),
	        new Vector3( 0, 0,-1),
	        new Vector3( 0, 0,-1),
	        new Vector3( 0, 0,-1),
        	
	        new Vector3( 0, 0, 1),
	        new Vector3( 0, 0, 1),
	        new Vector3( 0, 0, 1),
	        new Vector3( 0, 0, 1),
        	
	        new Vector3(-1, 0, 0),
	        new Vector3(-1, 0, 0),
	        new Vector3(-1, 0, 0),
	        new Vector3(-1, 0, 0),
        	
	        new Vector3( 1, 0, 0),
	        new Vector3( 1, 0, 0),
	        new Vector3( 1, 0, 0),
	        new Vector3( 1, 0, 0),
        };

        // Each face is two triangles over its four consecutive vertices, so the normals, UVs and
        // indices must stay in the same face order.
        m_Mesh.triangles = new int[] {
	        // Top
	        0, 1, 2,
	        1, 3, 2,
        	
	        // Bottom
	        4, 5, 6,
	        5, 7, 6,
        	
	        // Left
	        8, 9, 10,
	        9, 11, 10,
        	
	        // Right
	        12, 13, 14,
	        13, 15, 14, 
        	
	        // Front
	        16, 17, 18,  
	        17, 19, 18,

	        // Back
	        20, 21, 22,
	        21, 23, 22, 
        };

        // Every face maps to the same tile, so all six sides of the die show one picture.
        m_Mesh.uv = new Vector2[]
        {
	        // Top
	        new Vector2(tx, ty - p),
	        new Vector2(tx, ty),
	        new Vector2(tx + p, ty - p),
	        new Vector2(tx + p, ty),
        	
	        // Bottom
	        new Vector2(tx, ty - p),
	        new Vector2(tx, ty),
	        new Vector2(tx + p, ty - p),
	        new Vector2(tx + p, ty),
        	
	        // Left
	        new Vector2(tx, ty - p),
	        new Vector2(tx, ty),
	        new Vector2(tx + p, ty - p),
	        new Vector2(tx + p, ty),
        	
	        // Right
	        new Vector2(tx, ty - p),
	        new Vector2(tx, ty),
	        new Vector2(tx + p, ty - p),
	        new Vector2(tx + p, ty),
        	
	        // Front
	        new Vector2(tx, ty - p),
	        new Vector2(tx, ty),
	        new Vector2(tx + p, ty - p),
	        new Vector2(tx + p, ty),
        	
	        // Back
	        new Vector2(tx, ty - p),
	        new Vector2(tx, ty),
	        new Vector2(tx + p, ty - p),
	        new Vector2(tx + p, ty)
        };

        m_Mesh.Optimize();

        m_MeshFilter.mesh = m_Mesh;

        renderer.sharedMaterial = ThemeController.instance.DiceUnMarkedMaterial;
    }

    /// <summary>
    /// Reapplies the material for the current selection, picking up any new dice materials set on
    /// ThemeController.
    /// </summary>
    public void UpdateMaterials()
    {
        if (m_Selected)
            renderer.sharedMaterial = ThemeController.instance.DiceMarkedMaterial;
        else
            renderer.sharedMaterial = ThemeController.instance.DiceUnMarkedMaterial;
    }

    public void Select()
    {
        m_Selected = true;
        renderer.sharedMaterial = ThemeController.instance.DiceMarkedMaterial;
    }

    public void UnSelect()
    {
        m_Selected = false;
        renderer.sharedMaterial = ThemeController.instance.DiceUnMarkedMaterial;
    }

    public void Spawn()
    {
        m_Spawned = true;

        // Low-end devices skip the grow animation and show the die at full size at once.
        if (GameInit.instance.IsLowend)
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            transform.localScale = Vector3.zero;
            m_State = State.Show;
            m_Timer = 0.0f;
        }

        gameObject.SetActiveRecursively(true);
    }

    public void Remove()
    {
        // The die stays active until the Hide animation ends. m_Removed stops it being shown again
        // on resume.
        m_Removed = true;
        m_State = State.Hide;
        m_Timer = 0.0f;
    }

    public void HideAtPause()
    {
        // Deactivates the die without changing its flags, so ShowAtResume can restore it.
        gameObject.SetActiveRecursively(false);
    }

    public void ShowAtResume()
    {
        // Only dice that were spawned and not removed come back.
        if (!m_Removed && m_Spawned)
            gameObject.SetActiveRecursively(true);
    }

    public int diceIndex { get { return m_DiceIndex; } }

}
