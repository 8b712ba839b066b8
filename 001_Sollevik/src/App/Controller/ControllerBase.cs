using System.Collections;
using UnityEngine;

namespace App.Controller
{
	/// <summary>
	/// A screen part that SceneManager loads and unloads: panels, dialogs, tabs.
	/// </summary>
	public class ControllerBase : MonoBehaviour
	{
		public App.View.Animation.ControllerAnimation controllerAnimation;

		private Dispatcher dispatcherInstance;

		protected Dispatcher dispatcher
		{
			get
			{
				if (dispatcherInstance == null)
				{
					dispatcherInstance = new Dispatcher(this);
				}
				return dispatcherInstance;
			}
		}

		public Dispatcher Dispatcher
		{
			get { return dispatcher; }
		}

		/// <summary>
		/// Shows the object and runs OnLoad with the request, an empty one when none is given.
		/// </summary>
		public virtual YieldInstruction Load(ControllerRequest request)
		{
			gameObject.SetActive(true);
			return StartCoroutine(OnLoad(request ?? new ControllerRequest()));
		}

		public virtual IEnumerator OnLoad(ControllerRequest request)
		{
			yield break;
		}

		public virtual YieldInstruction Unload()
		{
			return StartCoroutine(OnUnload());
		}

		public virtual IEnumerator OnUnload()
		{
			yield break;
		}

		public YieldInstruction LoadAnimation()
		{
			if (controllerAnimation == null)
			{
				return null;
			}
			return StartCoroutine(controllerAnimation.LoadAnimation());
		}

		public YieldInstruction UnloadAnimation()
		{
			if (controllerAnimation == null)
			{
				return null;
			}
			return StartCoroutine(controllerAnimation.UnloadAnimation());
		}
	}
}
