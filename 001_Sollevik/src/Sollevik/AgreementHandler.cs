/*
 * Relays agreement results, passed in as JSON or with no payload, to static events, then clears
 * all three events, so each subscription covers one request. DidGet parses an Agreement, DidClose
 * hands subscribers a new Model, and parse failures reach didFailEvent as an Error that wraps the
 * exception.
 */
using System;

namespace Sollevik
{
	public class AgreementHandler : UnityEngine.MonoBehaviour 
	{
		public static event Action<Agreement> didGet;
		public static event Action<Model> didClose;
		public static event Action<Error> didFailEvent;
		
		public void DidGet(string json)
		{
			// Returning early leaves didClose and didFailEvent subscribed.
			if(didGet == null)
			{
				return;
			}
			
			try
			{
				Agreement agreement = JsonFx.JsonReader.Deserialize<Agreement>(json);
                UnityEngine.Debug.Log("AgreementHandler DidGet : " + agreement.Type);
                didGet(agreement);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}
            // Runs after both success and a parse failure; after a failure,
            // JsonDeserializationFail may already have cleared the events, so this repeats the
            // clear.
            RemoveAllDelegates();
		}
        
        public void DidClose()
        {
			if(didClose == null)
			{
				return;
			}
            UnityEngine.Debug.Log("AgreementHandler DidClose");
			
            didClose(new Model());
            RemoveAllDelegates();
        }
        
        public void DidFail(string json)
		{
			if(didFailEvent == null)
			{
				UnityEngine.Debug.Log("No delegate for DidFail");
				return;
			}
			
            UnityEngine.Debug.Log("AgreementHandler DidFail");
            
			try
			{
				Error error = JsonFx.JsonReader.Deserialize<Error>(json);
				didFailEvent(error);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				didFailEvent(new Error(e));
			}
			
            RemoveAllDelegates();
		}

		protected void JsonDeserializationFail (System.Exception e)
		{
			if (didFailEvent == null)
            {
                return;
            }
            
            didFailEvent(new Error(e));
            RemoveAllDelegates();
		}

		protected void RemoveAllDelegates ()
		{
			didGet = null;
            didClose = null;
			didFailEvent = null;
		}
	}
}
