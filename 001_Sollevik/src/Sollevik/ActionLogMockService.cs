/*
 * Implements IActionLogService with four methods that ignore their arguments and do nothing except
 * call Logger.Buzz.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollevik
{
	public class ActionLogMockService: MockService, IActionLogService
	{
		public ActionLogMockService () {}

		public void SetUserId(string userId)
		{
			Logger.Buzz ();
		}
		
		public void LogBoot()
		{
			Logger.Buzz ();
		}
		
		public void LogTap (string src, string dst)
		{
			Logger.Buzz ();
		}
		
		public void LogEvent(string type, Dictionary<string, string> parameters)
		{
			Logger.Buzz ();
		}
	} // class ActionLogMockService
}
