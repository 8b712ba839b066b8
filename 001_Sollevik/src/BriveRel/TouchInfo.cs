using UnityEngine;

namespace BriveRel
{
	/// <summary>
	/// One finger (or the mouse). getStatus gives what happened this frame: -1 nothing, 0 tap,
	/// 1 double tap, 2 drag, 3 flick, 4 slide, 5 press, 6 release. A move is a slide while no object
	/// holds the touch (its lock object), as when the finger slides onto one, and a drag once one does.
	/// </summary>
	public class TouchInfo
	{
		public enum STATUS
		{
			PRESS,
			RELESE,
			MOVE
		}

		const float TAP_RANGE = 10.0f;
		const float DOUBLE_TAP_TIME = 0.3f;

		public Vector2 flickVec = new Vector2();
		public float flickPow = 0.0f;

		float judgeTime = 0.1f;
		int id = -1;
		int status = -1;
		int touchCount = 0;
		bool fTouch = false;
		Vector2 pressPos = new Vector2();
		Vector2 touchPos = new Vector2();
		Vector2 beforePos = new Vector2();
		Vector2 statusPos = new Vector2();
		float moveTime = 0.0f;
		float tapTime = -1.0f;
		GameObject lockObject = null;
		GameObject touchObject = null;
		Camera camera = null;
		Vector3 hitPoint = new Vector3();

		/// <summary>
		/// time is how long after its last move a release still counts as a flick; the slot's handle
		/// is not kept, since nothing asks for it.
		/// </summary>
		public void start(int handle, float time)
		{
			judgeTime = time;
			id = -1;
			status = -1;
			fTouch = false;
		}

		public int getID()
		{
			return id;
		}

		public void update(STATUS st, int id, float x, float y)
		{
			touchPos.Set(x, y);
			statusPos.Set(x, y);
			switch (st) {
			case STATUS.PRESS:
				this.id = id;
				fTouch = true;
				touchCount++;
				lockObject = null;
				pressPos.Set(x, y);
				beforePos.Set(x, y);
				moveTime = Time.time;
				status = 5;
				break;
			case STATUS.MOVE:
				if (!fTouch) break;
				flickVec = touchPos - beforePos;
				beforePos.Set(x, y);
				moveTime = Time.time;
				status = (lockObject == null) ? 4 : 2;
				break;
			case STATUS.RELESE:
				this.id = -1;
				fTouch = false;
				if ((touchPos - pressPos).magnitude <= TAP_RANGE) {
					status = (tapTime >= 0.0f && Time.time - tapTime <= DOUBLE_TAP_TIME) ? 1 : 0;
					tapTime = (status == 0) ? Time.time : -1.0f;
				} else if (Time.time - moveTime <= judgeTime && flickVec.magnitude > 0.0f) {
					flickPow = flickVec.magnitude;
					flickVec.Normalize();
					status = 3;
				} else {
					status = 6;
				}
				break;
			}
		}

		public void statusClear()
		{
			status = -1;
		}

		public int getStatus()
		{
			return status;
		}

		public bool isTouch()
		{
			return fTouch;
		}

		/// <summary>
		/// Counts the presses, so a held touch keeps its number until it is released.
		/// </summary>
		public int getTouchCount()
		{
			return touchCount;
		}

		public Vector2 getStatusPos()
		{
			return statusPos;
		}

		public Vector2 getTouchPos()
		{
			return touchPos;
		}

		public Vector2 getFlickVector()
		{
			return flickVec;
		}

		public float getFlickPower()
		{
			return flickPow;
		}

		public GameObject getLockObject()
		{
			return lockObject;
		}

		public void setLockObject(GameObject obj)
		{
			lockObject = obj;
		}

		public void setTouchObjectHandle(GameObject obj)
		{
			touchObject = obj;
		}

		public GameObject getTouchObjectHandle()
		{
			return touchObject;
		}

		public void setCamera(Camera cam)
		{
			camera = cam;
		}

		public Camera getCamera()
		{
			return camera;
		}

		public void setHitPoint(Vector3 point)
		{
			hitPoint = point;
		}

		public Vector3 getHitPoint()
		{
			return hitPoint;
		}
	}
}
