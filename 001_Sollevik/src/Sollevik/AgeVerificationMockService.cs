/*
 * Implements IAgeVerificationService without a server, and each call goes through Logger.Buzz.
 */
using System;
using UnityEngine;

namespace Sollevik
{
	public class AgeVerificationMockService : MockService, IAgeVerificationService
	{
		public AgeVerificationMockService ()
		{
		}

		public void Verify(Action<AgeVerification> onVerified, Action onNotVerified, Action<Error> onError)
		{
			Logger.Buzz();
			// Only a result of 0 counts as verified. Every other value goes to onNotVerified, and
			// Verify never calls onError.
			int value = Generator.RandomInteger (0, 2);

			if (value == 0) {
				onVerified (Generator.GetAgeVerification ());
			} else {
				onNotVerified ();
			}
		}

		public void Register (string birthmonth, Action<AgeVerification> onSuccess, Action<Error> onError)
		{
			Logger.Buzz ();
			this.Call<AgeVerification> (onSuccess, onError);
		}

	}

}
