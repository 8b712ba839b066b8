/*
 * Receives delete-user outcomes as JSON strings and forwards them to static events that act as
 * one-shot callbacks: once either outcome is handled, both events are set to null, so callers must
 * subscribe again before each request.
 */
using System;
using JsonFx;

namespace Sollevik
{
	public class AdminHandler : UnityEngine.MonoBehaviour 
	{
		public static event Action didDeleteUserEvent;
		public static event Action<Error> didDeleteUserFailEvent;
		public void DidDeleteUser(string json)
		{
			if(didDeleteUserEvent == null)
			{
				UnityEngine.Debug.Log("No delegate for Admin#didDeleteUser");
				// Even with no success subscriber, the paired failure subscriber is dropped, so
				// the request ends either way.
				didDeleteUserFailEvent = null;
				return;
			}
			didDeleteUserEvent();
			didDeleteUserEvent = null;
			didDeleteUserFailEvent = null;
		}

		public void DidDeleteUserFail(string json)
		{
			if(didDeleteUserFailEvent == null)
			{
				UnityEngine.Debug.Log("No delegate for Admin#didDeleteUserFailEvent");
				didDeleteUserEvent = null;
				return;
			}
			try
			{
				Error error = JsonReader.Deserialize<Error>(json);
				didDeleteUserFailEvent(error);
			}
			catch(JsonDeserializationException e)
			{
				// A malformed error payload still reaches the failure subscriber, as an Error
				// built from the exception.
				didDeleteUserFailEvent(new Error(e));
			}
			
			didDeleteUserEvent = null;
			didDeleteUserFailEvent = null;
		}
	}
}
