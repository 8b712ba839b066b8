/*
 * Relays age-verification results, passed in as JSON strings, to static events. Each handler
 * deserializes the payload, invokes the subscribers and then nulls a set of events, so a
 * subscription lasts for one request. Verification outcomes clear the verified, not-verified and
 * failure events. Registration clears only its own event and the failure event. Failures clear all
 * four through RemoveAllDelegates.
 */
using System;
using UnityEngine;
using JsonFx;

namespace Sollevik
{
    public class AgeVerificationHandler : MonoBehaviour
    {
		public static event Action<AgeVerification> verifiedEvent;
		public static event Action notVerifiedEvent;

		public static event Action<AgeVerification> didRegisterEvent;

		public static event Action<Error> didFailEvent;

		public void OnVerified(string json)
		{
			// With no subscriber, the payload is ignored and no events are cleared.
			if (verifiedEvent == null) { return; }

			try
			{
				AgeVerification model = JsonReader.Deserialize<AgeVerification>(json);
				verifiedEvent(model);
			}
			catch (JsonDeserializationException e)
			{
				// A parse failure goes to didFailEvent instead, which also clears every event; the
				// nulling below still runs afterwards.
				JsonDeserializationFail(e);
			}
			verifiedEvent = null;
			notVerifiedEvent = null;
			didFailEvent = null;
		}

		public void OnNotVerified()
		{
			if (notVerifiedEvent == null) { return; }

			notVerifiedEvent();
			verifiedEvent = null;
			notVerifiedEvent = null;
			didFailEvent = null;
		}

		public void DidRegister(string json)
		{
			if (didRegisterEvent == null) { return; }

			try
			{
				AgeVerification model = JsonReader.Deserialize<AgeVerification>(json);

				didRegisterEvent(model);
			}
			catch (JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}

			didRegisterEvent = null;
			didFailEvent = null;
		}

		public void DidFail(string json)
		{
			Debug.Log("AgeVerification DidFail");
			if (didFailEvent == null)
			{
				Debug.Log("No delegate for DidFail");
				return;
			}

			try
			{
				Error error = JsonReader.Deserialize<Error>(json);
				didFailEvent(error);
			}
			catch (JsonDeserializationException e)
			{
				didFailEvent(new Error(e));
			}

			RemoveAllDelegates();
		}

		protected void JsonDeserializationFail(Exception e)
		{
			if (didFailEvent == null) { return; }

			didFailEvent(new Error(e));
			RemoveAllDelegates();

		}

		protected void RemoveAllDelegates()
		{
			verifiedEvent = null;
			notVerifiedEvent = null;
			didRegisterEvent = null;
			didFailEvent = null;
		}
	
    }
}
