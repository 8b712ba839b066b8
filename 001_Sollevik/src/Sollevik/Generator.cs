using System;
using System.Text;

namespace Sollevik
{
	/// <summary>
	/// Generated data and errors for the mock services. Only string properties get random values,
	/// so amounts and counts stay zero.
	/// </summary>
	public static class Generator
	{
		private const string Characters = "abcdefghijklmnopqrstuvwxyz0123456789";
		private static readonly Random random = new Random();

		/// <summary>
		/// Rolls 0 to 100 against the cumulative sollevik-mock rates; null means success.
		/// </summary>
		public static Error GetMockError()
		{
			var config = ConfigUtility.GetMock();
			if (config == null || config.IsNull())
			{
				return null;
			}
			var value = (float)(random.NextDouble() * 100);
			if (value < config.Step1)
			{
				return new Error { Code = (int)HttpStatusCode.ApplicationError };
			}
			if (value < config.Step2)
			{
				return new Error { Code = (int)HttpStatusCode.ConnectionFailed };
			}
			if (value < config.Step3)
			{
				return new Error { Code = ErrorType.UserCancel };
			}
			return null;
		}

		public static T Get<T>()
		{
			var result = Activator.CreateInstance<T>();
			foreach (var property in typeof(T).GetProperties())
			{
				if (property.PropertyType == typeof(string) && property.CanWrite)
				{
					property.SetValue(result, RandomString(8), null);
				}
			}
			return result;
		}

		public static ModelList<T> GetList<T>()
		{
			var list = new T[RandomInteger(1, 6)];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = Get<T>();
			}
			return new ModelList<T> { List = list };
		}

		public static string RandomString(int length)
		{
			var builder = new StringBuilder(length);
			for (int i = 0; i < length; i++)
			{
				builder.Append(Characters[random.Next(Characters.Length)]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int RandomInteger(int min, int max)
		{
			return random.Next(min, max);
		}

		public static Session GetSession()
		{
			return Get<Session>();
		}

		public static AgeVerification GetAgeVerification()
		{
			return Get<AgeVerification>();
		}
	}
}
