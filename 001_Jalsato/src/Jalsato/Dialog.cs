namespace Jalsato {
using System;
using System.Collections;

/// <summary>
/// This class shows the platform UI for Jalsato Platform.
/// </summary>
public abstract class Dialog
{
	protected Dialog() {}

	public abstract Hashtable parameters { set; }

	~Dialog() {}

	public virtual void Show(Action<string> onOpened, Action<string> onClosed) { }

	public virtual void Dismiss() { }
}
}
