using UnityEngine;

/// <summary>
/// A check mark shown by its sprite colour: white when checked, black when unchecked.
/// </summary>
public class CheckBox : MonoBehaviour {

    public UISprite m_CheckSprite;
    private bool m_Checked = true;

    public bool isChecked { 
        get { return m_Checked; }
        set {
            // The sprite is recoloured only on a real change, and the initial true is never
            // applied to it.
            if(m_Checked != value) {
                m_Checked = value;
                if (m_Checked)
                    m_CheckSprite.color = Color.white;
                else m_CheckSprite.color = Color.black;
            }
        }
    }
}
