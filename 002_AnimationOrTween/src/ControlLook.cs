/*
 * Copies ThemeController's colours onto the NGUI widget on this object. The control type picks
 * which theme colour it gets and which component receives it. Calling UpdateColors again reapplies
 * the current theme.
 */
using UnityEngine;

public class ControlLook : MonoBehaviour 
{
    public enum ControlType { Button, ButtonFace, Panel, SubPanel, Progress, Control };
    public ControlType m_ControlType;

    public void UpdateColors()
    {
        UIButton uibutton = null;
        UISlicedSprite uisprite = null;
        switch (m_ControlType)
        {
            // Buttons get hover, pressed and default colours on their UIButton. Every other type
            // sets one colour on a UISlicedSprite.
            case ControlType.Button:
                uibutton = GetComponent<UIButton>();
                uibutton.hover = ThemeController.instance.ButtonHoverColor;
                uibutton.pressed = ThemeController.instance.ButtonPressedColor;
                uibutton.defaultColor = ThemeController.instance.ButtonColor;
                break;
            case ControlType.ButtonFace:
				// The matching component must be on the same GameObject; otherwise GetComponent
				// gives null and the colour assignment throws.
				uisprite = GetComponent<UISlicedSprite> ();
                uisprite.color = ThemeController.instance.ButtonColor;
                break;
            case ControlType.Panel:
				uisprite = GetComponent<UISlicedSprite> ();
                uisprite.color = ThemeController.instance.PanelColor;
                break;
            case ControlType.SubPanel:
				uisprite = GetComponent<UISlicedSprite> ();
                uisprite.color = ThemeController.instance.SubPanelColor;
                break;
            case ControlType.Control:
				uisprite = GetComponent<UISlicedSprite> ();
                uisprite.color = ThemeController.instance.ControlColor;
                break;
            case ControlType.Progress:
				uisprite = GetComponent<UISlicedSprite> ();
                uisprite.color = ThemeController.instance.ProgressColor;
                break;
        }
    }
}
