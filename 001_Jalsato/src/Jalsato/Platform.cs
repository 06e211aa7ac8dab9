namespace Jalsato {

/// <summary>
/// The platform's state on this device: the user of the last successful Authorizer.Login.
/// </summary>
public class Platform
{
	private static User _localUser = null;

	private Platform() {}

	/// <summary>
	/// Null until a login succeeds.
	/// </summary>
	public static User GetLocalUser()
	{
		return _localUser;
	}

	internal static void SetLocalUser(User user)
	{
		_localUser = user;
	}
}
}
