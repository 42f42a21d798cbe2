// Stand-in for Firebase Authentication (Firebase.Auth): anonymous sign-in only. Each sign-in
// completes at once with a user that has a new id.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
	public class FirebaseUser
	{
		public string UserId { get; }

		internal FirebaseUser(string userId)
		{
			UserId = userId;
		}
	}

	public class FirebaseAuth
	{
		static readonly FirebaseAuth defaultInstance = new FirebaseAuth();

		public static FirebaseAuth DefaultInstance => defaultInstance;

		public Task<FirebaseUser> SignInAnonymouslyAsync()
		{
			return Task.FromResult(new FirebaseUser(Guid.NewGuid().ToString("N")));
		}
	}
}
