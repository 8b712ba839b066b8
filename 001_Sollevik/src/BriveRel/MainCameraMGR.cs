/*
 * Keeps the state of one camera object and a small ordered list of CameraControl entries, and
 * picks which of them runs each frame. initialize records the camera's starting transform, and the
 * register and remove methods manage the list. updateCameraCtrl first starts pending Tailing and
 * Initialize controls, then hands one unused touch to the first eligible touch-driven control,
 * then updates every registered control. A touch on a game object, reported through GameObjectMGR,
 * blocks touch dispatch for 0.2 seconds.
 */
using UnityEngine;

namespace BriveRel
{
	public class MainCameraMGR
	{
		public const int CAMERA_CTRL_COUNT = 10;

		GameObject gameObject = null;
		Vector3 firstPosition = new Vector3();
		Vector3 firstRotation = new Vector3();
		Vector3 position = new Vector3();
		Vector3 rotation = new Vector3();
		/// <summary>
		/// Holds the angles exactly as passed to setEulerAngles, without the 0 to 360 wrap applied
		/// to the transform.
		/// </summary>
		Vector3 eulerAngles = new Vector3();
		CameraControl fMainCamCtrlPos = null;
		CameraControl fMainCamCtrlRot = null;

		/// <summary>
		/// Fixed capacity of ten; only indices below camCtrlCount are live, and their order decides
		/// which control wins a touch.
		/// </summary>
		CameraControl[] camCtrl = new CameraControl[CAMERA_CTRL_COUNT];
		int camCtrlCount = 0;

		/// <summary>
		/// While set, touches are not handed to controls; acTime counts seconds since the last
		/// object touch.
		/// </summary>
		bool fTouchCheckLock = false;
		float acTime = 0.0f;

		public static MainCameraMGR Instance
		{
			get
			{
				return instance;
			}
		}
		/// <summary>
		/// Created once by the static initializer, so Instance is never null.
		/// </summary>
		static MainCameraMGR instance = new MainCameraMGR();

		public void initialize(GameObject obj)
		{
			// A null object only clears gameObject and returns, leaving the vectors and the
			// control list as they were.
			if(obj == null)
			{
				gameObject = null;
				return;
			}
			gameObject = obj;

			firstPosition.Set(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
			firstRotation.Set(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
			eulerAngles.Set(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
			position.Set(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
			rotation.Set(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
			fMainCamCtrlPos = null;
			fMainCamCtrlRot = null;

			camCtrlCount = 0;
			// Empties the list, so controls must be registered again after each initialize.
			for(int i = 0; i < CAMERA_CTRL_COUNT; i++)
			{
				camCtrl[i] = null;
			}
		}
		public GameObject getObject()
		{
			return gameObject;
		}
		public Vector3 getFirstPosition()
		{
			return firstPosition;
		}
		public Vector3 getFirstRotation()
		{
			return firstRotation;
		}
		public Vector3 getBasePosition()
		{
			return position;
		}
		public Vector3 getBaseRotation()
		{
			return rotation;
		}
		public void setBasePosition(Vector3 vec)
		{
			position = vec;
		}
		public void setBaseRotation(Vector3 vec)
		{
			rotation = vec;
		}
		/// <summary>
		/// Needs a prior initialize with a non-null object, because it writes straight to the
		/// transform.
		/// </summary>
		public void setEulerAngles(Vector3 ang)
		{
			eulerAngles = ang;
			Vector3 angle = new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			// The % operator keeps the sign, so -30 stays -30 and the next check makes it 330,
			// while 725 becomes 5.
			angle.x %= 360.0f;
			angle.y %= 360.0f;
			angle.z %= 360.0f;
			if(angle.x < 0.0f)
			{
				angle.x += 360.0f;
			}
			if(angle.y < 0.0f)
			{
				angle.y += 360.0f;
			}
			if(angle.z < 0.0f)
			{
				angle.z += 360.0f;
			}
			gameObject.transform.localEulerAngles = angle;
		}
		public Vector3 getEulerAngles()
		{
			return eulerAngles;
		}
		public void setMainCamCtrlPos(CameraControl obj)
		{
			fMainCamCtrlPos = obj;
		}
		public CameraControl isMainCamCtrlPos()
		{
			return fMainCamCtrlPos;
		}
		public void setMainCamCtrlRot(CameraControl obj)
		{
			fMainCamCtrlRot = obj;
		}
		public CameraControl isMainCamCtrlRot()
		{
			return fMainCamCtrlRot;
		}

		public void clear()
		{
			gameObject = null;
			fMainCamCtrlPos = null;
			fMainCamCtrlRot = null;

			camCtrlCount = 0;
			for(int i = 0; i < CAMERA_CTRL_COUNT; i++)
			{
				camCtrl[i] = null;
			}
		}
		public void setCameraCtrl(CameraControl cam)
		{
			// Registration is skipped once ten controls are held or when the same instance is
			// already listed.
			if(camCtrlCount >= CAMERA_CTRL_COUNT)
			{
				return;
			}
			if(hasCameraCtrl(cam) != -1)
			{
				return;
			}
			camCtrl[camCtrlCount++] = cam;
		}
		public int hasCameraCtrl(CameraControl cam)
		{
			if(cam == null)
			{
				return -1;
			}
			for(int i = 0; i < camCtrlCount; i++)
			{
				// Casting to object compares references and ignores any equality operator
				// CameraControl may overload.
				if((object)camCtrl[i] == (object)cam)
				{
					return i;
				}
			}
			return -1;
		}
		public void resumeCameraCtrl(int num)
		{
			// Removes the entry at num by shifting later entries left. With count 3 and num 0 the
			// list [a,b,c] becomes [b,c] and the count becomes 2.
			if((num < 0) || (num >= CAMERA_CTRL_COUNT))
			{
				return;
			}
			for(int i = num; i < (camCtrlCount - 1); i++)
			{
				camCtrl[i] = camCtrl[i + 1];
			}
			camCtrlCount--;
		}

		public void update()
		{
			// Clears the object-touch flag that updateCameraCtrl reads back through isTouchObject.
			GameObjectMGR.Instance.setTouchObject(false);
		}
		public void updateCameraCtrl()
		{
			for(int i = 0; i < camCtrlCount; i++)
			{
				if((camCtrl[i] == null) || camCtrl[i].isStop() || camCtrl[i].isActive())
				{
					continue;
				}
				// A Tailing control starts and the scan goes on. An Initialize control starts and
				// ends the scan, so controls after it wait for a later frame.
				if((camCtrl[i].getControlType() == CameraControlType.Tailing) || (camCtrl[i].getControlType() == CameraControlType.Initialize))
				{
					camCtrl[i].setActive(true);
					if(camCtrl[i].getControlType() == CameraControlType.Tailing)
					{
						continue;
					}
					break;
				}
			}
			if(GameObjectMGR.Instance.isTouchObject())
			{
				fTouchCheckLock = true;
				acTime = 0.0f;
			}
			// The lock is refreshed by every object touch and ends at 0.2 s, which is about 12
			// frames at 60 fps. No touch is dispatched until the frame after it ends.
			if(fTouchCheckLock)
			{
				acTime += Time.deltaTime;
				if(acTime >= 0.2f)
				{
					fTouchCheckLock = false;
				}
			}
			else
			{
				bool res = false;
				for(int i = 0; i < camCtrlCount; i++)
				{
					if((camCtrl[i] == null) || camCtrl[i].isStop() || camCtrl[i].isActive())
					{
						continue;
					}
					// Any Tailing or Initialize control that is still pending stops touch dispatch
					// for every control after it.
					if((camCtrl[i].getControlType() == CameraControlType.Tailing) || (camCtrl[i].getControlType() == CameraControlType.Initialize))
					{
						break;
					}
					if(camCtrl[i].getTouchAction() == 0)
					{
						continue;
					}
					if((camCtrl[i].getControlType() == CameraControlType.Zoom) && (camCtrl[i].getTouchTarget() == 0))
					{
						continue;
					}

					for(int j = 0; j < InputSystem.TOUCH_EVENT_COUNT; j++)
					{
						TouchInfo tInfo = InputSystem.Instance.getTouchInfo(j);
						if(tInfo == null)
						{
							continue;
						}

						if(InputSystem.Instance.isTouchUse(j))
						{
							continue;
						}

						if(((camCtrl[i].getTouchAction() & 16) != 0) || ((camCtrl[i].getTouchAction() & 4) != 0))
						{
							// dragInfo stores the control's own index i rather than the touch
							// slot, and -1 means no drag is held.
							if((camCtrl[i].getDragInfo() == -1) || (camCtrl[i].getDragInfo() == i))
							{
								if(tInfo.getStatus() == 5)
								{
									camCtrl[i].setTouchCount(tInfo.getTouchCount());
									camCtrl[i].setDragInfo(i);
									camCtrl[i].clearTouchPos();
								}
								if((camCtrl[i].getDragInfo() != -1) && !tInfo.isTouch())
								{
									camCtrl[i].setTouchCount(-1);
									camCtrl[i].setDragInfo(-1);
									camCtrl[i].clearTouchPos();
								}
								// While dragging, a slide-pad control keeps taking the touch even
								// when it is released. Otherwise the touch must be held with the
								// same touch count that started the drag.
								if(((camCtrl[i].getDragInfo() != -1) && camCtrl[i].getSridePad()) || ((tInfo.isTouch() == true) && (camCtrl[i].getTouchCount() == tInfo.getTouchCount())))
								{
									camCtrl[i].setTouchInfo(tInfo);
									camCtrl[i].setActive(true);
									res = true;
									break;
								}
							}
						}
						if(tInfo.getStatus() == -1)
						{
							continue;
						}

						bool fTouchWork = false;
						// Each action bit pairs with one touch status: 1 with 0, 2 with 1, 32 with
						// 5, 64 with 6, and 8 with 3. The first match wins.
						if(((camCtrl[i].getTouchAction() & 1) != 0) && (tInfo.getStatus() == 0))
						{
							fTouchWork = true;
						}
						if(!fTouchWork && ((camCtrl[i].getTouchAction() & 2) != 0) && (tInfo.getStatus() == 1))
						{
							fTouchWork = true;
						}
						if(!fTouchWork && ((camCtrl[i].getTouchAction() & 32) != 0) && (tInfo.getStatus() == 5))
						{
							fTouchWork = true;
						}
						if(!fTouchWork && ((camCtrl[i].getTouchAction() & 64) != 0) && (tInfo.getStatus() == 6))
						{
							fTouchWork = true;
						}
						if(!fTouchWork && ((camCtrl[i].getTouchAction() & 8) != 0) && (tInfo.getStatus() == 3))
						{
							fTouchWork = true;
						}
						if(fTouchWork == true)
						{
							switch(camCtrl[i].getControlType())
							{
								case CameraControlType.Move:
									camCtrl[i].setTouchInfo(tInfo);
									camCtrl[i].setActive(true);
									res = true;
									break;
								case CameraControlType.Roll:
									camCtrl[i].setTouchInfo(tInfo);
									camCtrl[i].setActive(true);
									res = true;
									break;
								case CameraControlType.Zoom:
									// Targets are tried in order: item, then character, then
									// ground. Ground passes the hit point instead of the object
									// handle.
									if(((camCtrl[i].getTouchTarget() & 1) != 0) && (GameObjectMGR.Instance.hasGameObject(tInfo.getTouchObjectHandle(), GameObjectKind.Item) != -1))
									{
										camCtrl[i].setTargetObject(tInfo.getTouchObjectHandle());
										camCtrl[i].setActive(true);
										res = true;
									}
									else if(((camCtrl[i].getTouchTarget() & 2) != 0) && (GameObjectMGR.Instance.hasGameObject(tInfo.getTouchObjectHandle(), GameObjectKind.Charactor) != -1))
									{
										camCtrl[i].setTargetObject(tInfo.getTouchObjectHandle());
										camCtrl[i].setActive(true);
										res = true;
									}
									else if(((camCtrl[i].getTouchTarget() & 4) != 0) && (GameObjectMGR.Instance.hasGameObject(tInfo.getTouchObjectHandle(), GameObjectKind.Ground) != -1))
									{
										camCtrl[i].setChangeParam(tInfo.getHitPoint());
										camCtrl[i].setActive(true);
										res = true;
									}
									break;
							}
						}
					}
					// Touch slots after a match are still checked for the same control. res only
					// ends the scan over controls once they are done.
					if(res)
					{
						break;
					}
				}
			}
			// Every registered control is updated each frame, whether it is active, stopped or
			// idle.
			for(int i = 0; i < camCtrlCount; i++)
			{
				if(camCtrl[i] == null)
				{
					continue;
				}
				camCtrl[i].update();
			}
		}
	}
}
