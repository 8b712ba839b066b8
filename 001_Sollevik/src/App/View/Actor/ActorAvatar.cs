using UnityEngine;

namespace App.View.Actor
{
	/// <summary>
	/// The nodes of an avatar's skeleton that the face, head and weapons are kept on.
	/// </summary>
	public class ActorAvatar : MonoBehaviour
	{
		public Transform headNode;
		public Transform rightHandNode;
		public Transform leftHandNode;
	}
}
