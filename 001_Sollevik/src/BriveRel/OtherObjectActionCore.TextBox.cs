/*
 * Drives an output text box on a MonoBehaviour, then holds that object's gauge, touch, collision
 * and size helpers. A message is stored in textBoxStr with a start offset (textBoxOffset) and a
 * consumed count (textBoxStrCount). With noWait, the text is flushed into textSource[0] at once,
 * up to the next page break (0x0c) or a line break that checkLineText accepts, and the status ends
 * as PfWait, LfWait or End. Without noWait, only Run is set for stepwise display. demandNoWait
 * repeats the flush from the current position. Unity collision callbacks forward to
 * executeActionTrigger and track contact with Ground objects through contactCount.
 */
using System;

using UnityEngine;

namespace BriveRel
{
    public partial class OtherObjectActionCore : MonoBehaviour
    {
		/// <summary>
		/// Returns true only when chr[chrAddr] is '\n' and the line after it is either empty or has
		/// at least one character outside "[comm:...]" blocks. For example, "\n\n" gives true
		/// because tmpFlag is still true at the second newline, and "\nA" gives true.
		/// "\n[comm:x]\n" gives false because the block clears tmpFlag and the scan then reaches
		/// the newline. A trailing "\n" gives false because the loop never runs.
		/// </summary>
		public bool checkLineText(char[] chr, int chrAddr)
		{
			if(chr==null)
				return false;
			if(chrAddr<0)
				return false;
			if(chrAddr>=chr.Length)
				return false;
			if(chr[chrAddr]!='\n')
				return false;
			bool tmpFlag = true;
			string comm = "[comm:";
			for(int i=chrAddr+1; i<chr.Length; i++)
			{
				if(chr[i]=='\n')
					return tmpFlag;
				// The length check stops the string constructor from reading past the array near
				// its end.
				if((i+comm.Length)<=chr.Length && new string(chr,i,comm.Length).Equals(comm))
				{
					tmpFlag = false;
					// This jumps past the "[comm:" prefix and then scans to the closing ']'. The
					// continue steps over that bracket. If no ']' is found, i reaches the end and
					// the method returns false.
					i+=comm.Length;
					for(; i<chr.Length; i++)
					{
						if(chr[i]==']')
							break;
					}
					continue;
				}
				return true;
			}
			return false;
		}

        /// <summary>
        /// A non-empty message equal to the last one (textBoxMessBak) reuses the array already in
        /// textBoxStr instead of converting the string again. An empty string leaves the backup
        /// untouched. A null message returns false without changing anything.
        /// </summary>
        public bool setTextBoxMessage(string mess, int offset = 0, bool noWait = false)
        {
			
			if (mess == null)
			{
				return false;
			}

            if (mess.Length > 0)
            {
                if ((textBoxMessBak != null) && (textBoxMessBak.Equals(mess)))
                {
                    textBoxMessBak = mess;
                    return setTextBoxMessage(textBoxStr, offset, noWait);
                }
                textBoxMessBak = mess;
            }

            return setTextBoxMessage(mess.ToCharArray(), offset, noWait);
        }

        /// <summary>
        /// Does nothing and returns false unless there is at least one textSource and the object is
        /// an Output TextBox. An offset outside the array becomes 0, so offset 10 on a 5-character
        /// message starts at 0. It returns true only on the early exit below; every other path
        /// returns false.
        /// </summary>
        public virtual bool setTextBoxMessage(char[] mess, int offset, bool noWait = false)
        {
			if (mess == null || textSource == null || textSource.Length == 0)
			{
				return false;
			}
			if (objectKind != GameObjectKind.TextBox) return false;
			if (textBoxType != TextBoxType.Output) return false;
			if (offset < 0 || offset >= mess.Length)
			{
				offset = 0;
			}
			textBoxStr = mess;
			textSource [0].text = string.Empty;
			textBoxOffset = offset;
			textBoxStrCount = 0;

			if (noWait)
			{
				fTextStatus = TextBoxSatus.End;
				if (textBoxStr != null) 
				{
					// Positions are always textBoxOffset + textBoxStrCount, so the count is
					// relative to the start offset.
					while (textBoxOffset + textBoxStrCount < textBoxStr.Length) 
					{
						// A form feed is consumed and leaves the box waiting for a page turn.
						// Example: in "AB\f\nC", the \f is at index 2 and the count becomes 3. If
						// the MessageSystem uses CR_LF, the following '\n' is consumed too, so
						// reading resumes at 'C'.
						if (textBoxStr [textBoxOffset + textBoxStrCount] == 0x0c)
						{
							fTextStatus = TextBoxSatus.PfWait;
							textBoxStrCount++;
							if ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length)
							{
								fTextStatus = TextBoxSatus.End;
							}
							else if ((textBoxOffset + textBoxStrCount) < textBoxStr.Length && textBoxStr[textBoxOffset + textBoxStrCount] == '\n')
							{
								MessageSystem ms = getMessageSystemHandle(this.gameObject);
								if (ms != null && ms.formFeed == MessageSystem.FormFeedType.CR_LF)
								{
									textBoxStrCount++;
								}
							}
							break;
						}
						else if (textBoxStr [textBoxOffset + textBoxStrCount] == '\n')
						{
							// A newline stops the flush only when the next line has something to
							// show. A newline followed only by command blocks is skipped without
							// being written to the label.
							if(checkLineText(textBoxStr, textBoxOffset + textBoxStrCount))
							{
								fTextStatus = TextBoxSatus.LfWait;
								textBoxStrCount ++;
								if ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length)
								{
									fTextStatus = TextBoxSatus.End;
								}
								break;
							}
							else
							{
								textBoxStrCount ++;
								continue;
							}
						}
						else
						{
							// Other characters go through checkCommand, and its returned char
							// decides what happens. A return of 2 restarts the loop. A return of
							// 0x0c, '\n' or 0 writes any pending colorStr into the label. Any
							// other value is appended as text.
							char code = checkCommand (textBoxStr);
							if (code == 2) 
							{
								continue;
							} 
							else if (code == 0x0c || code == '\n' || code == 0x00) 
							{
								// If the status has become SkipBlockEnd or WaitCommand by this
								// point, the flush stops here with the wait time set.
								if (fTextStatus == TextBoxSatus.SkipBlockEnd || fTextStatus == TextBoxSatus.WaitCommand) 
								{
									textWaitTime = 0.07f;
									return true;
								}
								if (colorStr != null) 
								{
									textSource [0].text += colorStr;
									colorStr = null;
								}
							}
							else
							{
								bool skip = false;
								if(skip == false)
									textSource [0].text += code;
								// The status becomes End when the appended character was the last
								// one in the array.
								if ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length)
								{
									fTextStatus = TextBoxSatus.End;
								}
							}
						}
					}
				}
			}
			else 
			{
				fTextStatus = TextBoxSatus.Run;
			}
			// Both the waiting and the noWait paths leave a 0.07 second wait time.
			textWaitTime = 0.07f;
			return false;
        }
        public TextBoxSatus getTextBoxStatus()
        {
            return fTextStatus;
        }

        /// <summary>
        /// True once the consumed count has reached the end of the stored array.
        /// </summary>
        public bool IsTextBoxEnd()
        {
            return ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length);
        }

		public void setTextBoxStatus(TextBoxSatus status)
		{
			fTextStatus = status;
		}

		public void setTextSpeed(float speed)
		{
			// Negative speeds are ignored, and the previous speed is kept.
			if(speed<0)
				return ;
			textSpeed = speed;
		}

        public int getTextBoxOffset()
        {
			// The count is reported only while the box is in Finish or PfWait; otherwise this
			// returns -1. The value is relative to textBoxOffset.
			if(fTextStatus!=TextBoxSatus.Finish && fTextStatus!=TextBoxSatus.PfWait)
				return -1;
            return textBoxStrCount;
        }

        /// <summary>
        /// Uses the same flush as the noWait path of setTextBoxMessage, but continues from the
        /// current position without clearing the label or the count. It also skips code 1, breaks
        /// instead of returning at SkipBlockEnd or WaitCommand, and leaves textWaitTime unchanged.
        /// </summary>
        public virtual void demandNoWait()
        {
			fTextStatus = TextBoxSatus.End;
			if (textBoxStr != null) 
			{
				while (textBoxOffset + textBoxStrCount < textBoxStr.Length) 
				{
					if (textBoxStr [textBoxOffset + textBoxStrCount] == 0x0c)
					{
						fTextStatus = TextBoxSatus.PfWait;
						textBoxStrCount++;
						if ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length)
						{
							fTextStatus = TextBoxSatus.End;
						}
						else if ((textBoxOffset + textBoxStrCount) < textBoxStr.Length && textBoxStr[textBoxOffset + textBoxStrCount] == '\n')
						{
							MessageSystem ms = getMessageSystemHandle(this.gameObject);
							if (ms != null && ms.formFeed == MessageSystem.FormFeedType.CR_LF)
							{
								textBoxStrCount++;
							}
						}
						break;
					}
					else if (textBoxStr [textBoxOffset + textBoxStrCount] == '\n')
					{
						if(checkLineText(textBoxStr, textBoxOffset + textBoxStrCount))
						{
							fTextStatus = TextBoxSatus.LfWait;
							textBoxStrCount ++;
							if ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length)
							{
								fTextStatus = TextBoxSatus.End;
							}
							break;
						}
						else
						{
							textBoxStrCount ++;
							continue;
						}
					}
					else
					{
						char code = checkCommand (textBoxStr);
						if (code == 2) 
						{
							continue;
						} 
						else if (code == 1)
						{
							continue;
						}
						else if (code == 0x0c || code == '\n' || code == 0x00) 
						{
							if (fTextStatus == TextBoxSatus.SkipBlockEnd || fTextStatus == TextBoxSatus.WaitCommand) 
							{
								break;
							}
							if (colorStr != null)
							{
								textSource [0].text += colorStr;
								colorStr = null;
							}
						}
						else
						{
							bool skip = false;
							if(skip == false)
								textSource [0].text += code;
							if ((textBoxOffset + textBoxStrCount) >= textBoxStr.Length)
							{
								fTextStatus = TextBoxSatus.End;
							}
						}
					}
				}
			}
        }

		public void setAnimationTimer(float time)
		{
			animTimer = time;
		}

        public AnimatorPlayer getAnimatorPlayer()
        {
            return animPlayer;
        }

		public AnimationPlayer getAnimationPlayer()
        {
            return animationPlayer;
        }

		public int isTouchDrag
		{
			get{ return fDrag; }
		}

		public float getGroundY()
		{
			return groundY;
		}

		public void setGroundY(float y)
		{
			groundY = y;
		}

		public Vector2 getTouchPos()
		{
			return touchPos;
		}

		public Vector3 getTouchScreenPos()
		{
			return touchScreenPos;
		}

		public int getTouchStatus()
		{
			return touchStatus;
		}

		public int getTouchInfoNumber()
		{
			return touchInfoNumber;
		}

		public void clearTouchStatus()
		{
			touchStatus = -1;
			touchInfoNumber = -1;
		}

		/// <summary>
		/// Clamps the value to [0, 1], so 1.3 becomes 1.0 and -0.2 becomes 0. The change flag is
		/// raised only when the value differs from the last one, so updateGaugeProgress rescales
		/// only after a real change.
		/// </summary>
		public void setGaugeProgress(float val)
		{
			if (val < 0f)
			{
				val = 0f;
			}
			if (val > 1.0f)
			{
				val = 1.0f;
			}
			gaugeProgress = val;
			if (gaugeProgressBak != gaugeProgress)
			{
				fGaugeProgressChange = true;
				gaugeProgressBak = gaugeProgress;
			}
		}

		/// <summary>
		/// Applies only to UI objects with a gauge type, and returns true for them.
		/// executeActionTrigger(None) runs on every call, whether or not the progress changed.
		/// </summary>
		private bool updateGaugeProgress()
		{
			if (objectKind == GameObjectKind.UI && gaugeType != GaugeType.None)
			{
				float prog = ProgressControl.Instance.getProgress(gaugeObjNumber);
				// A reported progress of 0 or less is ignored, and the gauge keeps its previous
				// value.
				if(prog>0)
				{
					setGaugeProgress(prog);
				}
				
				executeActionTrigger(ActionTrigger.None, null);

				if (fGaugeProgressChange)
				{
					switch (gaugeType)
					{
						case GaugeType.Horizontal:
							{
								// The width scales from the base scale. For a Left anchor, the
								// centre moves by half the width change so the left edge stays
								// fixed. Example: base width W units at scale 1 and progress 0.5
								// give v1 = W and v2 = 0.5W, so x moves by -0.25W.
								Vector3 src = gaugeProgressScale;
								src.x *= gaugeProgress;
								transform.localScale = src;

								if (gaugeHAnchor == GaugeHolizontalAnchor.Left)
								{
									Vector3 tmp = gaugeProgressPos;
									Single v1 = (spriteSource[0].sprite.rect.width / PIXEL_TO_UNIT) * gaugeProgressScale.x;
									Single v2 = (spriteSource[0].sprite.rect.width / PIXEL_TO_UNIT) * transform.localScale.x;
									tmp.x += (v2 - v1) / 2f;
									transform.position = tmp;
								}
								else if (gaugeHAnchor == GaugeHolizontalAnchor.Right)
								{
									// For a Right anchor, the shift is mirrored, so the right edge
									// stays fixed.
									Vector3 tmp = gaugeProgressPos;
									Single v1 = (spriteSource[0].sprite.rect.width / PIXEL_TO_UNIT) * gaugeProgressScale.x;
									Single v2 = (spriteSource[0].sprite.rect.width / PIXEL_TO_UNIT) * transform.localScale.x;
									tmp.x += (v1 - v2) / 2f;
									transform.position = tmp;
								}
							}
							break;
						case GaugeType.Vertical:
							{
								// Height scales the same way. A Bottom anchor keeps the bottom
								// edge fixed, and a Top anchor keeps the top edge fixed.
								Vector3 src = gaugeProgressScale;
								src.y *= gaugeProgress;
								transform.localScale = src;

								if (gaugeVAnchor == GaugeVertivcalAnchor.Bottom)
								{
									Vector3 tmp = gaugeProgressPos;
									Single v1 = (spriteSource[0].sprite.rect.height / PIXEL_TO_UNIT) * gaugeProgressScale.y;
									Single v2 = (spriteSource[0].sprite.rect.height / PIXEL_TO_UNIT) * transform.localScale.y;
									tmp.y += (v2 - v1) / 2f;
									transform.position = tmp;
								}
								else if (gaugeVAnchor == GaugeVertivcalAnchor.Top)
								{
									Vector3 tmp = gaugeProgressPos;
									Single v1 = (spriteSource[0].sprite.rect.height / PIXEL_TO_UNIT) * gaugeProgressScale.y;
									Single v2 = (spriteSource[0].sprite.rect.height / PIXEL_TO_UNIT) * transform.localScale.y;
									tmp.y += (v1 - v2) / 2f;
									transform.position = tmp;
								}
							}
							break;
					}
					fGaugeProgressChange = false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Trigger events are forwarded only for objects of kind None or Charactor.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
		    if (objectKind == GameObjectKind.None || objectKind == GameObjectKind.Charactor)
			{
				executeActionTrigger(ActionTrigger.CollideEnter, other.gameObject);
			}
		}

		private void OnTriggerStay(Collider other)
		{
			if (objectKind == GameObjectKind.None || objectKind == GameObjectKind.Charactor)
			{
				executeActionTrigger(ActionTrigger.CollideStay, other.gameObject);
			}
		}

		private void OnTriggerExit(Collider other)
		{
		    if (objectKind == GameObjectKind.None || objectKind == GameObjectKind.Charactor)
			{
				executeActionTrigger(ActionTrigger.CollideExit, other.gameObject);
			}
		}

		/// <summary>
		/// Clearing the target also resets collisionStatus to -1.
		/// </summary>
		public void setCollisionTargetObject(GameObject obj)
		{
			this.collisionTargetObject = obj;
			if(obj==null)
				collisionStatus = -1;
		}

		public int getCollisionStatus()
		{
			return this.collisionStatus;
		}

		/// <summary>
		/// collisionStatus is 0 when the target is entered, 1 while it stays in contact, and -1
		/// after exit or when no target is set. contactCount is 0 with no ground contact, 1 after
		/// entering a registered Ground object, and 2 once that contact persists.
		/// </summary>
		private void OnCollisionEnter(Collision col)
		{
			if (this.collisionTargetObject != null)
			{
				if (this.collisionTargetObject.Equals(col.gameObject))
				{
					this.collisionStatus = 0;
				}
			}
			else
				collisionStatus = -1;
			
			if (objectKind == GameObjectKind.None || objectKind == GameObjectKind.Charactor)
			{
				executeActionTrigger(ActionTrigger.CollideEnter, col.gameObject);
				if (contactCount != 1)
				{
					for (int i = 0; i < GameObjectMGR.Instance.getGameObjectCount(GameObjectKind.Ground); i++)
					{
						// The cast expects every Ground parent registered with GameObjectMGR to be
						// an OtherObjectActionCore.
						OtherObjectActionCore otherObj = (OtherObjectActionCore)GameObjectMGR.Instance.getGameObjectParent(GameObjectKind.Ground, i, false);
						if (otherObj.gameObject.Equals(col.gameObject))
						{
							contactCount = 1;
							contactObject = otherObj.gameObject;
						}
					}
				}
			}
		}
        
		private void OnCollisionStay(Collision col)
		{
			if (this.collisionTargetObject != null)
			{
				if (this.collisionTargetObject.Equals(col.gameObject))
				{
					this.collisionStatus = 1;
				}
			}
			else
				collisionStatus = -1;
				
			if (objectKind == GameObjectKind.None || objectKind == GameObjectKind.Charactor)
			{
				executeActionTrigger(ActionTrigger.CollideStay, col.gameObject);
				if (contactObject != null)
				{
					if (contactCount == 1)
					{
						if (contactObject.Equals(col.gameObject))
						{
							contactCount = 2;
							// groundY is taken from the current height only the first time, while
							// it still holds INIT_GROUND_Y.
							if (groundY == INIT_GROUND_Y)
							{
								groundY = gameObject.transform.position.y;
							}
						}
					}
				}
			}
		}

		private void OnCollisionExit(Collision col)
		{
			if (this.collisionTargetObject != null)
			{
				if (this.collisionTargetObject.Equals(col.gameObject))
				{
					// Leaving the target also forgets it, so later contacts no longer update
					// collisionStatus until a new target is set.
					this.collisionStatus = -1;
					this.collisionTargetObject = null;
				}
			}
			else
				collisionStatus = -1;
				
			if (objectKind == GameObjectKind.None || objectKind == GameObjectKind.Charactor)
			{
				executeActionTrigger(ActionTrigger.CollideExit, col.gameObject);
				if (contactObject != null)
				{
					if (contactCount != 0)
					{
						// Contact is reset only when the object being left is the recorded ground
						// object.
						if (contactObject.Equals(col.gameObject))
						{
							contactCount = 0;
							contactObject = null;
						}
					}
				}
			}
		}

		public void setStartPosition(Vector3 vec)
		{
			startPos = vec;
		}

		/// <summary>
		/// Measures an object from the first component found, in this order: UISprite, UI2DSprite,
		/// UITexture, UILabel, SpriteRenderer, then a registered solid model. A null object, or one
		/// with none of these, gives Vector2.zero.
		/// </summary>
		public static Vector2 getDimensions(GameObject obj)
		{
			Vector2 retVec = Vector2.zero;
			if(obj == null)
			{
				return retVec;
			}
			UISprite sprite = obj.GetComponent<UISprite>();
			if (sprite != null)
			{
				// drawingDimensions holds left, bottom, right and top, so the absolute differences
				// give the width and height.
				retVec.x = Mathf.Abs(sprite.drawingDimensions.x - sprite.drawingDimensions.z);
				retVec.y = Mathf.Abs(sprite.drawingDimensions.y - sprite.drawingDimensions.w);
				return retVec;
			}
			UI2DSprite sprite2d = obj.GetComponent<UI2DSprite>();
			if (sprite2d != null)
			{
				retVec.x = Mathf.Abs(sprite2d.drawingDimensions.x - sprite2d.drawingDimensions.z);
				retVec.y = Mathf.Abs(sprite2d.drawingDimensions.y - sprite2d.drawingDimensions.w);
				return retVec;
			}
			UITexture uitex = obj.GetComponent<UITexture>();
			if (uitex != null)
			{
				retVec.x = Mathf.Abs(uitex.drawingDimensions.x - uitex.drawingDimensions.z);
				retVec.y = Mathf.Abs(uitex.drawingDimensions.y - uitex.drawingDimensions.w);
				return retVec;
			}
			UILabel label = obj.GetComponent<UILabel>();
			if (label != null)
			{
				retVec.x = Mathf.Abs(label.drawingDimensions.x - label.drawingDimensions.z);
				retVec.y = Mathf.Abs(label.drawingDimensions.y - label.drawingDimensions.w);
				return retVec;
			}
			if (obj.GetComponent<SpriteRenderer>() != null)
			{
				// The sprite's pixel size is divided by PIXEL_TO_UNIT to give world units.
				retVec.x = obj.GetComponent<SpriteRenderer>().sprite.rect.width / PIXEL_TO_UNIT;
				retVec.y = obj.GetComponent<SpriteRenderer>().sprite.rect.height / PIXEL_TO_UNIT;
				return retVec;
			}
			if (GameObjectMGR.Instance.hasSolidModelObject(obj))
			{
				// For a solid model, the first skinned mesh in the children is used, otherwise the
				// first plain mesh. Their bounds are in world space.
				SkinnedMeshRenderer[] smr = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
				if ((smr != null) && (smr.Length > 0))
				{
					retVec.x = smr[0].bounds.size.x;
					retVec.y = smr[0].bounds.size.y;
				}
				else
				{
					MeshRenderer[] mr = obj.GetComponentsInChildren<MeshRenderer>();
					if ((mr != null) && (mr.Length > 0))
					{
						retVec.x = mr[0].bounds.size.x;
						retVec.y = mr[0].bounds.size.y;
					}
				}
				return retVec;
			}
			return retVec;
		}

    }
}
