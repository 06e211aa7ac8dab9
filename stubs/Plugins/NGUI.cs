/*
 * Stand-in of the NGUI user-interface plug-in: the widgets the scripts set (labels, sprites,
 * slider, buttons), the atlas and font assets with their replacement, and UICamera.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget { }

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1.0f;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1.0f;
}

public class UIButton : MonoBehaviour
{
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public Color defaultColor = Color.white;
}

/// <summary>A reference atlas: widgets that use it draw with its replacement when one is set.</summary>
public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UICamera : MonoBehaviour
{
	/// <summary>The widget under the touch; the stand-in has no touch over widgets, so null.</summary>
	public static GameObject hoveredObject;
}
