/*
 * Forwards an NGUI click on this object to GUIController with this button's action.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {

    public GUIController.GUIAction m_Action;

    void OnClick()
    {
        GUIController.instance.ButtonClick(m_Action);
    }
}
