namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
	
	public enum Trigger
	{
		OnClick,							// When the collider gets clicked on (works with physics colliders)
		OnHover,							// When the cursor hovers over the collider
		OnPress,							// When the collider gets pressed
		OnHoverTrue,						// Triggers when the object's collider gets hovered
		OnHoverFalse,						// Triggers when the cursor stops hovering over the object's collider
		OnPressTrue,						// Triggers when the collider gets pressed
		OnPressFalse,						// Triggers when the collider gets released
		OnActivate,							// Triggers when a UI checkbox or popup list
		OnActivateTrue,						// Triggers when checkbox becomes checked or popup list gets opened
		OnActivateFalse,					// Triggers when checkbox gets unchecked or popup list gets closed
		OnDoubleClick,						// When the collider gets double-clicked
		OnSelect,							// Works with NGUI's UISelectable script -- triggers when the collider gets selected via controller
		OnSelectTrue,						// Works with NGUI's UISelectable script -- triggers when the collider gets selected via controller
		OnSelectFalse,						// Works with NGUI's UISelectable script -- triggers when the collider gets unselected via controller
	}
}
