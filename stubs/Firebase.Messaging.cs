// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): imported by the menu, nothing called.
namespace Firebase.Messaging
{
	/// <summary>
	/// Push messages; none are sent here.
	/// </summary>
	public static class FirebaseMessaging
	{
	}
}
