using UnityEngine;
using System.Text;

namespace BriveRel
{
	/// <summary>
	/// One message of a message system: its text, or the name of the file that holds it.
	/// </summary>
	public class MessageObjectCore : MonoBehaviour
	{
		public string message;

		public char[] getMessageChar()
		{
			if (message == null) return new char[0];
			byte[] buff = FileSystem.Instance.readOptimalFile(FileSystem.Instance.getLanguageNamePath(message));
			return (buff != null ? Encoding.UTF8.GetString(buff) : message).ToCharArray();
		}
	}
}
