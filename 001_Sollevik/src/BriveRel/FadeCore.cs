using UnityEngine;

namespace BriveRel
{
	/// <summary>
	/// The screen fade. pow is 0 when the screen is clear and 1 when it is covered; speed is the
	/// seconds one fade takes. A fade out ends in Wait, then in the scene change or the quit it was
	/// given.
	/// </summary>
	public class FadeCore
	{
		protected static FadeCore instance = null;

		public static FadeCore Instance {
			get { return instance; }
		}

		protected GameObject fadeObject = null;
		protected Color color = Color.black;
		protected float speed = 0.5f;
		protected float pow = 0.0f;
		protected FadeMode status = FadeMode.None;
		protected string sceneChangeName = null;
		protected bool fQuit = false;
		bool fFlashUp = false;

		public void setObject(GameObject obj)
		{
			fadeObject = obj;
			applyColor();
		}

		public GameObject getObject {
			get { return fadeObject; }
		}

		public void setColor(Color col)
		{
			color = col;
		}

		public void clearColor()
		{
			color = Color.black;
		}

		public void setSpeed(float spd)
		{
			if (spd > 0.0f) speed = spd;
		}

		public void setSceneChangeName(string name)
		{
			sceneChangeName = name;
		}

		public void setQuit(bool flag)
		{
			fQuit = flag;
		}

		public FadeMode getStatus {
			get { return status; }
		}

		public float getPow {
			get { return pow; }
		}

		public void start(FadeMode mode)
		{
			status = mode;
			switch (mode) {
			case FadeMode.None:
				pow = 0.0f;
				break;
			case FadeMode.Wait:
				pow = 1.0f;
				break;
			case FadeMode.FLash:
				fFlashUp = true;
				break;
			}
			applyColor();
		}

		/// <summary>
		/// Ends the fade in progress: the screen is left clear.
		/// </summary>
		public void cancel()
		{
			status = FadeMode.None;
			pow = 0.0f;
			fFlashUp = false;
			applyColor();
		}

		public void execute()
		{
			float step = Time.deltaTime / speed;
			switch (status) {
			case FadeMode.Out:
				pow = Mathf.Min(pow + step, 1.0f);
				if (pow >= 1.0f) {
					status = FadeMode.Wait;
					applyColor();
					if (sceneChangeName != null && sceneChangeName.Length > 0) {
						string name = sceneChangeName;
						sceneChangeName = null;
						MainSystemCore.Instance.sceneChange(name);
					} else if (fQuit) {
						MainSystemCore.Instance.demandQuit();
					}
				}
				break;
			case FadeMode.In:
				pow = Mathf.Max(pow - step, 0.0f);
				if (pow <= 0.0f) status = FadeMode.None;
				break;
			case FadeMode.FLash:
				// Up to full and back down, each half taking the speed.
				if (fFlashUp) {
					pow = Mathf.Min(pow + step, 1.0f);
					fFlashUp = pow < 1.0f;
				} else {
					pow = Mathf.Max(pow - step, 0.0f);
					if (pow <= 0.0f) status = FadeMode.None;
				}
				break;
			case FadeMode.Wait:
				if (fQuit && (sceneChangeName == null || sceneChangeName.Length == 0)) {
					MainSystemCore.Instance.demandQuit();
				}
				break;
			}
			applyColor();
		}

		/// <summary>
		/// Colours the fade object with the fade colour at the current power.
		/// </summary>
		protected virtual void applyColor()
		{
			if (fadeObject == null) return;
			Color col = new Color(color.r, color.g, color.b, color.a * pow);
			SpriteRenderer sr = fadeObject.GetComponent<SpriteRenderer>();
			if (sr != null) {
				sr.color = col;
				return;
			}
			Renderer r = fadeObject.GetComponent<Renderer>();
			if (r != null) r.material.color = col;
		}
	}
}
