using System;
using JsonFx;

namespace Sollevik {
	/// <summary>
	/// Code holds an ErrorType or HttpStatusCode value. Local failures use ParserFailed for an
	/// exception and ConnectionFailed for a failed request.
	/// </summary>
	public class Error {
		public Error() {}

		public Error(Exception e) {
			Code = (int)HttpStatusCode.ParserFailed;
			Message = e.Message;
		}

		public Error(UnityEngine.WWW www) {
			Code = (int)HttpStatusCode.ConnectionFailed;
			Message = www.error;
		}

		[JsonName("code")]
		public int Code { get; set; }

		[JsonName("message")]
		public string Message { get; set; }
	}
} // namespace Sollevik
