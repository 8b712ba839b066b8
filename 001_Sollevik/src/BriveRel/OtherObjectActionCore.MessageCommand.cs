// キャラクター演出用Action.
//	メッセージはここで管理するのではない、あくまで演出から召喚されるだけなのだ
//  召喚されたら、この機能で処理をすることになる
//  家臣具数の演出（レベルアップ等）もメッセージ扱いでここで処理できるようにしていく


using BriveRel;

using UnityEngine;






using BattleServer.Shared.UnityWrap;

namespace BriveRel {
	/// <summary>
	/// Other object action core.
	/// </summary>
	public partial class OtherObjectActionCore : MonoBehaviour {
		private partial class MessageCommand
		{
			/// <summary>
			/// 処理を継続して実行する
			/// スキップ用引数付き
			/// </summary>
			public bool execute(bool skip = false ) {
				// 処理しないコマンドはリストから抹消
				if( command == -1 ) {
					// A command value of -1 is treated as having nothing to run, so the method
					// returns false at once without touching any state or the command list.
					return false;
				} // if

				// Filled one component at a time by the two shake branches. AllShake reads only x
				// and y into a viewport rect, while ObjectShake assigns all three components
				// before writing the position.
				Vector3 orgVec;

				// Each case is a small state machine keyed on processNum. Step 0 reads the inputs
				// (vec, color, time, targetObj, extensionParam) and stores start and end values in
				// param. Step 1 advances one increment per call, and AllWait also has a step 2.
				// Most finishing paths call initialize, then removeMessageCommand, then return
				// true. An unfinished step falls through to the final return false.
				switch( command ) {
					// 全体処理
					case (int)OtherObjectActionCore.CommandLabel.AllShake:			///< スクリーンアウト
						// 初期化
						if( processNum == 0 ) {
							// A zero amplitude on every axis leaves nothing to shake, so the
							// command ends before any camera is touched.
							if( vec.x == 0.0f && vec.y == 0.0f && vec.z == 0.0f ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );
								return true;
							}

							// The amplitudes are made non-negative so that the "> 0" tests in step
							// 1 decide which axes move, and so the random offset range stays
							// symmetric around the base.
							vec.x = Mathf.Abs( vec.x );
							vec.y = Mathf.Abs( vec.y );
							vec.z = Mathf.Abs( vec.z );

							// The camera objects are captured once here and reused on every step.
							// The NGUI camera is optional and stays null when the input system has
							// none.
							uiCamObj = UICameraMGR.Instance.getObject();
							camObj = MainCameraMGR.Instance.getObject();
							nguiCamObj = null;
							if( InputSystem.Instance.getNguiCamera != null ) {
								nguiCamObj = InputSystem.Instance.getNguiCamera.gameObject;
							} // if

							// param[0] and param[1] are the base viewport offsets, fixed at 0, and
							// param[3] is the elapsed shake time. param[2] is not used by this
							// case.
							param[0] = 0.0f;
							param[1] = 0.0f;
							param[3] = 0.0f;

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							// スキップ中か？
							if( true == skip ) {
								// UIカメラ
								if( uiCamObj != null ) {
									// Skipping puts every captured camera back to the full-screen
									// viewport (origin 0,0, size 1,1) before ending, so no offset
									// is left behind.
									uiCamObj.GetComponent<Camera>().rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
								} // if
								// メインカメラ
								if( camObj != null ) {
									camObj.GetComponent<Camera>().rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
								} // if
								if( nguiCamObj != null ) {
									nguiCamObj.GetComponent<Camera>().rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
								} // if

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							}

							// 描画間隔が一定以上開いた時は（動作が不安定に）処理を実行しない
							if( Time.deltaTime > 0.3f ) {
								// The break leaves this call's step undone. The elapsed time is
								// not increased and the cameras keep their last rect, so a long
								// frame gap does not count toward the shake duration.
								break;
							}

							if( vec.x > 0.0f ) {
								// Random.value lies in [0,1], so the offset is uniform in [-vec.x,
								// +vec.x] around param[0]. For example, with vec.x = 0.02 and a
								// random value of 0.75, the result is 0.02*2*0.75 - 0.02 = 0.01.
								orgVec.x = vec.x * 2.0f * UnityEngine.Random.value - vec.x + param[0];
							} else {
								orgVec.x = param[0];
							} // if

							if( vec.y > 0.0f ) {
								orgVec.y = vec.y * 2.0f * UnityEngine.Random.value - vec.y + param[1];
							} else {
								orgVec.y = param[1];
							} // if

							// Only the viewport origin moves and the width and height stay 1, so
							// the whole view slides by the random offset. vec.z plays no part in
							// the screen shake.
							Rect rect = new Rect( orgVec.x, orgVec.y, 1.0f, 1.0f );
							// UIカメラ
							if( uiCamObj != null ) {
								uiCamObj.GetComponent<Camera>().rect = rect;
							} // if
							// メインカメラ
							if( camObj != null ) {
								camObj.GetComponent<Camera>().rect = rect;
							} // if
							if( nguiCamObj != null ) {
								nguiCamObj.GetComponent<Camera>().rect = rect;
							} // if

							// Elapsed time grows by the frame time only on frames that actually
							// shook. The shake ends on the first step where the total reaches
							// time.
							param[3] += Time.deltaTime;

							if( param[3] >= time ) {
								// UIカメラ
								if( uiCamObj != null ) {
									// At the end, each camera gets back the full-screen rect,
									// matching the skip path.
									uiCamObj.GetComponent<Camera>().rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
								} // if
								// メインカメラ
								if( camObj != null ) {
									camObj.GetComponent<Camera>().rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
								} // if
								if( nguiCamObj != null ) {
									nguiCamObj.GetComponent<Camera>().rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
								} // if

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							}
						}
						break;
					// オブジェクト処理
					case (int)OtherObjectActionCore.CommandLabel.ObjectMove:		///< 移動
					// ObjectMove and ObjectScreenOut share this code, and both treat vec as an
					// absolute local position to reach over time seconds.
					case (int)OtherObjectActionCore.CommandLabel.ObjectScreenOut:	///< 画面外に移動	
						// 初期化
						if( processNum == 0 ) {
							// The target is captured once at step 0. Later steps work on obj, so a
							// later change to targetObj does not affect a running move.
							obj = targetObj;

							if( obj == null ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );
								return true;
							}

							param[0] = 0.0f;
							// param[3..5] hold the start position, param[6..8] the target from
							// vec, and param[0] the elapsed time used as the Lerp clock.
							param[3] = obj.transform.localPosition.x;
							param[4] = obj.transform.localPosition.y;
							param[5] = obj.transform.localPosition.z;
							param[6] = vec.x;
							param[7] = vec.y;
							param[8] = vec.z;

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							if( true == skip ) {
								// 指定された値をセット
								if( obj != null ) {
									// Skipping snaps straight to the target position.
									obj.transform.localPosition = new Vector3( param[6], param[7], param[8] );
								} // if

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							}

							param[0] += Time.deltaTime;
							if( obj != null ) {
								// Elapsed time is clamped to time so the Lerp factor reaches
								// exactly 1. This also lets the exact equality test below end the
								// move. For example, with time 0.5 and three 0.2 s frames, the
								// elapsed values are 0.2, 0.4 and then 0.6 clamped to 0.5, giving
								// factor 1.
								if( param[0] > time ) {
									param[0] = time;
								} // if
								// The Lerp is linear from the captured start to the target, with
								// factor elapsed/time in [0,1].
								Vector3 tmpVec = Vector3.Lerp(
									new Vector3( param[3], param[4], param[5] ),
									new Vector3( param[6], param[7], param[8] ),
									param[0] / time
								);
								// The end test compares the elapsed value with time for equality,
								// which only holds because of the clamp above.
								obj.transform.localPosition = tmpVec;
							} // if

							// 移動終了
							if( param[0] == time ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} // if
						break;
					// Unlike ObjectMove, this case treats vec as a relative offset added to the
					// current local position, and it steps by a constant amount per second rather
					// than by Lerp.
					case (int)OtherObjectActionCore.CommandLabel.ObjectDirMove:		///< 移動(方向)
						// 初期化
						if( processNum == 0 ) {
							obj = targetObj;

							if( null == obj ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							// param[0..2] hold the total offset, param[3..5] the current position
							// being advanced, and param[6..8] the end point, which is start plus
							// offset.
							param[0] = vec.x;
							param[1] = vec.y;
							param[2] = vec.z;

							param[3] = obj.transform.localPosition.x;
							param[4] = obj.transform.localPosition.y;
							param[5] = obj.transform.localPosition.z;

							param[6] = obj.transform.localPosition.x + param[0];
							param[7] = obj.transform.localPosition.y + param[1];
							param[8] = obj.transform.localPosition.z + param[2];

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							// スキップ中か？
							if( true == skip ) {
								if( obj != null ) {
									obj.transform.localPosition = new Vector3(  param[6], param[7], param[8] );
								} // if

								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							int check = 0;
							float addition;
							// addValue is the fraction of the whole offset covered this frame. For
							// example, with time 0.5 and a 0.1 s frame it is 0.2, so an offset of
							// 10 adds 2 per frame and arrives after about 5 frames.
							float addValue = Time.deltaTime * ( 1.0f / time );

							// Each axis is advanced and clamped on its own. A bit in check is set
							// for every axis that is done on this call.
							for( int i = 0 ; i < 3 ; i ++ ) {
								// 加算値(差分値=動かすべき値/実際に動いた時間)
								addition = ( param[i] * addValue );
								param[i + 3] += addition;
								// 移動量が0
								if( 0 == addition ) {
									// check is rebuilt from zero on each call. Bit i is set when
									// axis i has no movement, or when it has reached or passed its
									// end and been clamped. A value of 7 (bits 0 to 2) means all
									// three axes are done. An axis that already reached its end
									// overshoots again on the next call, is clamped again, and
									// sets its bit again.
									check |= 1 << ( i & 31 );
								// マイナス方向に動く
								} else if( param[i] < 0 ){
									// 終着点を超えた
									if( param[i + 3] < param[i + 6] ) {
										// 代入
										param[i + 3] = param[i + 6];
										// For a negative offset, going below the end point means
										// it was passed, so the value is pinned to the end point.
										check |= 1 << ( i & 31 );
									} // if
								// プラス方向に動く
								}  else {
									// 終着点を超えた
									if( param[i + 3] > param[i + 6] ) {
										// 代入
										param[i + 3] = param[i + 6];
										check |= 1 << ( i & 31 );
									} // if
								} // if
							} // for

							// 新しい値をセット
							if( obj != null ) {
								// The position is written on every step, including the one that
								// finishes the move.
								obj.transform.localPosition = new Vector3( param[3], param[4], param[5] );
							} // if

							// すべての移動が終了
							if( 7 == check ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} // if
						break;
					// vec is an absolute target scale here. The per-axis change is computed as
					// target minus current, and the same constant-rate stepping as the direction
					// move is used.
					case (int)OtherObjectActionCore.CommandLabel.ObjectScale:		///< 拡縮
						// 初期化
						if( processNum == 0 ) {
							obj = targetObj;

							if( null == obj ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							// For example, with a current scale x of 1 and vec.x of 2, param[0] is
							// 1. Over a time of 0.5 s, each 0.1 s frame then adds 0.2 until the
							// value is clamped at 2.
							param[0] = vec.x - obj.transform.localScale.x;
							param[1] = vec.y - obj.transform.localScale.y;
							param[2] = vec.z - obj.transform.localScale.z;

							param[3] = obj.transform.localScale.x;
							param[4] = obj.transform.localScale.y;
							param[5] = obj.transform.localScale.z;

							param[6] = vec.x;
							param[7] = vec.y;
							param[8] = vec.z;

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							// スキップ中か？
							if( true == skip ) {
								if( obj != null ) {
									obj.transform.localScale = new Vector3(  param[6], param[7], param[8] );
								} // if

								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							// This is the same bitmask stepping as ObjectDirMove, applied to
							// localScale. A check value of 7 means every axis has reached the
							// target scale.
							int check = 0;
							float addition;
							float addValue = Time.deltaTime * ( 1.0f / time );

							for( int i = 0 ; i < 3 ; i ++ ) {
								// 加算値(差分値=動かすべき値/実際に動いた時間)
								addition = ( param[i] * addValue );
								param[i + 3] += addition;
								// 移動量が0
								if( 0 == addition ) {
									check |= 1 << ( i & 31 );
								// マイナス方向に動く
								} else if( param[i] < 0 ){
									// 終着点を超えた
									if( param[i + 3] < param[i + 6] ) {
										// 代入
										param[i + 3] = param[i + 6];
										check |= 1 << ( i & 31 );
									} // if
								// プラス方向に動く
								}  else {
									// 終着点を超えた
									if( param[i + 3] > param[i + 6] ) {
										// 代入
										param[i + 3] = param[i + 6];
										check |= 1 << ( i & 31 );
									} // if
								} // if
							} // for

							// 新しい値をセット
							if( obj != null ) {
								// The scale is written on every step, and the final step lands
								// exactly on the clamped target.
								obj.transform.localScale = new Vector3( param[3], param[4], param[5] );
							} // if

							// すべての移動が終了
							if( 7 == check ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} // if
						break;
					// vec is a relative rotation in degrees. param[0..2] hold the total rotation,
					// param[3..5] the starting Euler angles, param[6..8] the rotation applied so
					// far (starting at 0), and param[9..11] the resulting angles.
					case (int)OtherObjectActionCore.CommandLabel.ObjectRotation:	///< 回転
						// 初期化
						if( processNum == 0 ) {
							obj = targetObj;

							if( null == obj ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							param[0] = vec.x;
							param[1] = vec.y;
							param[2] = vec.z;

							param[3] = obj.transform.localEulerAngles.x;
							param[4] = obj.transform.localEulerAngles.y;
							param[5] = obj.transform.localEulerAngles.z;

							param[6] = 0;
							param[7] = 0;
							param[8] = 0;

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							// スキップ中か？
							if( true == skip ) {
								if( obj != null ) {
									// 角度が360度を超えないように、０度を下回らないように調整しながら値を設定する
									Vector3 v = new Vector3(  param[3] + param[0], param[4] + param[1], param[5] + param[2] );
									// Each angle is wrapped by a single add or subtract of 360.
									// For example, a start of 350 plus a rotation of 30 gives 380,
									// which becomes 20.
									if( v.x < 0 ){
										v.x += 360.0f;
									} else if( v.x >= 360.0f ){
										v.x -= 360.0f;
									} // if
									if( v.y < 0 ){
										v.y += 360.0f;
									} else if( v.y >= 360.0f ){
										v.y -= 360.0f;
									} // if
									if( v.z < 0 ){
										v.z += 360.0f;
									} else if( v.z >= 360.0f ){
										v.z -= 360.0f;
									} // if
									obj.transform.localEulerAngles = v;
								} // if

								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							int check = 0;
							float addition;
							float addValue = Time.deltaTime * ( 1.0f / time );

							for( int i = 0 ; i < 3 ; i ++ ) {
								// 加算値(差分値=動かすべき値/実際に動いた時間)
								addition = ( param[i] * addValue );
								// Progress is accumulated in param[6..8] and compared against the
								// total rotation itself, so the clamp is against the rotation
								// amount rather than an absolute angle.
								param[i + 6] += addition;
								// 移動量が0
								if( 0 == addition ) {
									check |= 1 << ( i & 31 );
								// マイナス方向に動く
								} else if( param[i] < 0 ){
									// 終着点を超えた
									if( param[i + 6] < param[i] ) {
										// 代入
										param[i + 6] = param[i];
										check |= 1 << ( i & 31 );
									} // if
								// プラス方向に動く
								}  else {
									// 終着点を超えた
									if( param[i + 6] > param[i] ) {
										// 代入
										param[i + 6] = param[i];
										check |= 1 << ( i & 31 );
									} // if
								} // if
								// 角度が360度を超えないように、０度を下回らないように調整
								param[i + 9] = param[i + 3] + param[i + 6];
								// The angle to apply is the start plus the accumulated rotation,
								// brought into the 0 to 360 range with one wrap. For example, a
								// start of 10 plus an accumulated -30 gives -20, which becomes
								// 340.
								if( param[i + 9] < 0 ){
									param[i + 9] += 360.0f;
								} else if( param[i + 9] >= 360.0f ){
									param[i + 9] -= 360.0f;
								} // if
							} // for

							// 新しい値をセット
							if( obj != null ) {
								// The Euler angles are set from the wrapped values every step. The
								// loop above has filled param[9..11] for all three axes.
								obj.transform.localEulerAngles = new Vector3( param[9], param[10], param[11] );
							} // if

							// すべての移動が終了
							if( 7 == check ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} // if
						break;
					// For ObjectColor and ObjectFade, color is a change added to the object's
					// current color, read through procObj. For example, a current alpha of 1 and
					// color.a of -1 give a target alpha of 0.
					case (int)OtherObjectActionCore.CommandLabel.ObjectColor:	///< 色変更
					case (int)OtherObjectActionCore.CommandLabel.ObjectFade:	///< フェード
						// 初期化
						if( processNum == 0 ) {
							obj = targetObj;

							if( obj == null ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );
								return true;
							}

							// Without procObj, the start color is taken as white, and no color is
							// written on later steps.
							Color tmpColor = Color.white;
							if( procObj != null ) {
								tmpColor = procObj.getObjectColor( obj );
							} // if

							// param[0..3] hold the per-channel change, param[4..7] the running
							// color, and param[8..11] the target, which is current plus change.
							param[0] = color.r;
							param[1] = color.g;
							param[2] = color.b;
							param[3] = color.a;

							param[4] = tmpColor.r;
							param[5] = tmpColor.g;
							param[6] = tmpColor.b;
							param[7] = tmpColor.a;

							param[8] = param[4] + param[0];
							param[9] = param[5] + param[1];
							param[10] = param[6] + param[2];
							param[11] = param[7] + param[3];

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							if( true == skip ) {
								// 指定された値をセット
								if( procObj != null ) {
									// Skipping writes the target sum as computed, without the 0 to
									// 1 limits that the stepping path applies.
									procObj.setObjectColor( obj, new Color( param[8], param[9], param[10], param[11] ) );
								} // if

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							int check = 0;
							float addition;
							float addValue = Time.deltaTime * ( 1.0f / time );

							// Four channels are stepped, so a check value of 15 (bits 0 to 3)
							// marks every channel as done.
							for( int i = 0 ; i < 4 ; i ++ ) {
								// 加算値(差分値=動かすべき値/実際に動いた時間)
								addition = ( param[i] * addValue );
								param[i + 4] += addition;
								// 移動量が0
								if( 0 == addition ) {
									check |= 1 << ( i & 31 );
								// マイナス方向に動く
								} else if( param[i] < 0 ){
									// 終着点を超えた
									if( param[i + 4] < 0.0f ) {
										// 代入
										param[i + 4] = 0.0f;
										// A falling channel is first stopped at 0 and then at its
										// target, whichever it passes first on this call.
										check |= 1 << ( i & 31 );
									// 終着点を超えた
									} else if( param[i + 4] < param[i + 8] ) {
										// 代入
										param[i + 4] = param[i + 8];
										check |= 1 << ( i & 31 );
									} // if
								// プラス方向に動く
								}  else {
									// 終着点を超えた
									if( param[i + 4] > 1.0f ) {
										// 代入
										param[i + 4] = 1.0f;
										// A rising channel is limited to 1 before its target is
										// checked, so a target above 1 ends at 1.
										check |= 1 << ( i & 31 );
									// 終着点を超えた
									} else if( param[i + 4] > param[i + 8] ) {
										// 代入
										param[i + 4] = param[i + 8];
										check |= 1 << ( i & 31 );
									} // if
								} // if
							} // for

							// 新しい値をセット
							if( procObj != null ) {
								// The stepped color is pushed to the object every call. Bits set
								// by the limits above end the fade even if a target lies outside 0
								// to 1.
								procObj.setObjectColor( obj, new Color( param[4], param[5], param[6], param[7] ) );
							} // if

							// すべての移動が終了
							if( 15 == check ) {
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} // if
						break;
					// In the blink, color is an absolute flash color, not a change. The object
					// alternates between that color and its original color.
					case (int)OtherObjectActionCore.CommandLabel.ObjectBlink:	///< 点滅
						// 初期化
						if( processNum == 0 ) {
							obj = targetObj;

							if( obj == null ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );
								return true;
							}

							Color tmpColor = Color.white;
							if( procObj != null ) {
								tmpColor = procObj.getObjectColor( obj );
							} // if

							// param[0..3] hold the flash color and param[4..7] the original color
							// captured here.
							param[0] = color.r;
							param[1] = color.g;
							param[2] = color.b;
							param[3] = color.a;

							param[4] = tmpColor.r;
							param[5] = tmpColor.g;
							param[6] = tmpColor.b;
							param[7] = tmpColor.a;

							// 0:目標色 1:元の色
							param[8] = 0.0f;

							// param[9] counts the time since the last switch of the phase flag in
							// param[8].
							param[9] = 0.0f;

							// Total blink time.
							param[10] = 0.0f;

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							// スキップ中か？
							if( true == skip ) {
								// 指定された値をセット
								if( procObj != null ) {
									// Skipping leaves the object in its original color.
									procObj.setObjectColor( obj, new Color( param[4], param[5], param[6], param[7] ) );
								} // if

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if

							// 色切り替えインターバル
							param[9] += Time.deltaTime;
							// 色切り替え
							if( param[9] >= 0.035f ) {
								// The phase flips once the interval timer passes 0.035 s. The
								// timer resets to 0 rather than subtracting, so any time beyond
								// 0.035 s is dropped. Phase 0 shows the flash color, so the first
								// frames show it.
								if( param[8] == 0.0f ) {
									param[8] = 1.0f;
								} else {
									param[8] = 0.0f;
								}
								param[9] = 0.0f;
							} // if

							// 現時点の色を反映
							if( procObj != null ) {
								// The color for the current phase is written on every call, not
								// only when the phase flips.
								if( param[8] == 0.0f ) {
									procObj.setObjectColor( obj, new Color( param[0], param[1], param[2], param[3] ) );
								} else {
									procObj.setObjectColor( obj, new Color( param[4], param[5], param[6], param[7] ) );
								}
							} // if

							// 点滅時間加算
							param[10] += Time.deltaTime;
							// 規定時間が終了したのでブリンク終了
							if( param[10] >= time ) {
								// 元の色に変更
								if( procObj != null ) {
									// When the total blink time is used up, the original color is
									// restored so the object does not stay in the flash color.
									procObj.setObjectColor( obj, new Color( param[4], param[5], param[6], param[7] ) );
								}


								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} // if
						break;
					// Like AllShake but applied to one object's local position on all three axes
					// around its resting position.
					case (int)OtherObjectActionCore.CommandLabel.ObjectShake: {
						// 初期化
						if( processNum == 0 ) {
							obj = targetObj;
							if( obj == null ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );
								return true;
							} // if
							// A zero amplitude on every axis ends the command without moving the
							// object.
							if( vec.x == 0.0f && vec.y == 0.0f && vec.z == 0.0f ) {
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );
								return true;
							} // if
							// The amplitudes are made non-negative so the "> 0" tests below select
							// the moving axes and the offset range stays symmetric.
							vec.x = Mathf.Abs( vec.x );
							vec.y = Mathf.Abs( vec.y );
							vec.z = Mathf.Abs( vec.z );
							// 指定されたオブジェクトの位置を保持
							param[0] = obj.transform.localPosition.x;
							param[1] = obj.transform.localPosition.y;
							param[2] = obj.transform.localPosition.z;
							// 指定時間
							param[3] = 0.0f;

							processNum++;
						// 処理
						} else if( processNum == 1 ) {
							// Skipping puts the object back at the resting position stored in
							// param[0..2].
							if( true == skip ) {
								// 指定されたオブジェクトの位置を保持
								obj.transform.localPosition = new Vector3( param[0], param[1], param[2] );

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
							// 描画間隔が一定以上開いた時は（動作が不安定に）処理を実行しない
							if( Time.deltaTime > 0.3f ) {
								break;
							}
							if( vec.x > 0.0f ) {
								// The offset is uniform in [-vec.x, +vec.x] around the rest x. For
								// example, vec.x = 4 with a random value of 0.25 gives 4*2*0.25 -
								// 4 = -2.
								orgVec.x = vec.x * 2.0f * UnityEngine.Random.value - vec.x + param[0];
							} else {
								orgVec.x = param[0];
							} // if
							if( vec.y > 0.0f ) {
								orgVec.y = vec.y * 2.0f * UnityEngine.Random.value - vec.y + param[1];
							} else {
								orgVec.y = param[1];
							} // if
							if( vec.z > 0.0f ) {
								orgVec.z = vec.z * 2.0f * UnityEngine.Random.value - vec.z + param[2];
							} else {
								orgVec.z = param[2];
							} // if
							// 値をセット
							obj.transform.localPosition = orgVec;

							// Time is counted only on frames that shook, because long frames break
							// out before this point.
							param[3] += Time.deltaTime;

							// シェイク終了
							if( param[3] >= time ) {
								// 値をセット
								obj.transform.localPosition = new Vector3( param[0], param[1], param[2] );

								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							}
						} // if
						} break;
					// 待機
					case (int)OtherObjectActionCore.CommandLabel.AllWait: {
						if( processNum == 0 ) {
							// Without procObj the command stays at step 0 and tries again on the
							// next call.
							if( procObj == null ) {
								break;
							}

							// メッセージ送り停止
							procObj.setMessageStop( true );
							// スキップ禁止フラグを容易
							param[0] = 0.0f;

							// param[1] records whether skip prohibition was already on (1) before
							// this wait. On finishing, prohibition is cleared only when it was off
							// (0), so an earlier prohibition is kept.
							param[1] = 0.0f;
							if( procObj.isMessageSkipProhibition ) {
								param[1] = 1.0f;
							} // if
							procObj.setMessageSkipProhibition( null, true );

							if( null != extensionParam ) {
								// extensionParam supplies "kind" (the wait condition), "name" and,
								// for most kinds, "object". Both "kind" and "name" are read with
								// ToString before any test.
								string kind = extensionParam["kind"].ToString();
								string name = extensionParam["name"].ToString();
								// An empty name ends the wait at once, after putting message
								// advance and skip prohibition back.
								if( null == name || 0 == name.Length ) {
									// メッセージ送り再開
									procObj.setMessageStop( false );
									// スキップ禁止状態だったか？
									if( param[1] == 0 ) {
										procObj.setMessageSkipProhibition( null, false );
									} // if
									// 初期化
									initialize();
									// 終了したのでリストから松消
									removeMessageCommand( this );

									return true;
								} // if

								// 待つ条件判定
								if( kind.Equals( "ANIME" ) ) {
									// ANIME needs the given object to carry an OtherObjectAction,
									// kept in ooaLocal for step 2. A missing object or component
									// ends the wait immediately.
									GameObject o = (GameObject)extensionParam["object"];
									if( null == o ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									ooaLocal = o.GetComponent<OtherObjectAction>();
									if( ooaLocal == null ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									param[2] = 0.0f;
								// BGM
								} else if( kind.Equals( "BGM" ) ) {
									// BGM, SE and VOICE only log an error and store codes 1 to 3.
									// In step 2 these codes log again and return true without
									// calling initialize or removeMessageCommand.
									DebugWrap.LogError("12odnsで未対応のコマンドです。");
									param[2] = 1.0f;
								// SE
								} else if( kind.Equals( "SE" ) ) {
									DebugWrap.LogError("12odnsで未対応のコマンドです。");
									param[2] = 2.0f;
								// 音声
								} else if( kind.Equals( "VOICE" ) ) {
									DebugWrap.LogError("12odnsで未対応のコマンドです。");
									param[2] = 3.0f;
								// ユーザータッチ
								} else if( kind.Equals( "TOUCH" ) ) {
									// TOUCH needs an object with an OtherObjectAction and stores
									// code 4. Step 2 returns true for this code without checking
									// any touch.
									GameObject o = (GameObject)extensionParam["object"];
									if( null == o ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									ooaLocal = o.GetComponent<OtherObjectAction>();
									if( ooaLocal == null ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									param[2] = 4.0f;
								// オブジェクト有効化
								} else if( kind.Equals( "ACTIVE" ) ) {
									// ACTIVE stores code 6. In step 2, code 6 keeps waiting while
									// the object is active in the hierarchy and finishes once it
									// is not.
									GameObject o = (GameObject)extensionParam["object"];
									if( null == o ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									param[2] = 6.0f;
								// オブジェクト無効化
								} else if( kind.Equals( "INACTIVE" ) ) {
									// INACTIVE stores code 7. In step 2, code 7 finishes as soon
									// as the object is active in the hierarchy and otherwise keeps
									// waiting.
									GameObject o = (GameObject)extensionParam["object"];
									if( null == o ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									param[2] = 7.0f;
								// アバター
								} else if( kind.Equals( "AVATAR_BUILD" ) ) {
									// AVATAR_BUILD needs an object with an OtherObjectAction and
									// stores code 5. Step 2 waits on the avatar list entry for
									// that object.
									GameObject o = (GameObject)extensionParam["object"];
									if( null == o ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									ooaLocal = o.GetComponent<OtherObjectAction>();
									if( ooaLocal == null ) {
										// メッセージ送り再開
										procObj.setMessageStop( false );
										// スキップ禁止状態だったか？
										if( param[1] == 0 ) {
											procObj.setMessageSkipProhibition( null, false );
										} // if
										// 初期化
										initialize();
										// 終了したのでリストから松消
										removeMessageCommand( this );

										return true;
									} // if
									// Any other kind string ends the wait at once and puts the
									// message settings back.
									param[2] = 5.0f;
								} else {
									// メッセージ送り再開
									procObj.setMessageStop( false );
									// スキップ禁止状態だったか？
									if( param[1] == 0 ) {
										procObj.setMessageSkipProhibition( null, false );
									} // if
									// 初期化
									initialize();
									// 終了したのでリストから松消
									removeMessageCommand( this );

									return true;
								} // if
								// Conditional waits go straight to step 2. Without extensionParam,
								// the step-0 increment leads to the timed wait in step 1.
								processNum = 2;
							} else {
								processNum++;
							} // if
						} else if( processNum == 1 ) {
							if( procObj == null ) {
								break;
							}

							// param[0] counts the waited time. For example, with time 1.0 and 0.25
							// s frames, the wait ends on the fourth call.
							param[0] += Time.deltaTime;

							// 経過時間分、完了を待つ
							if( param[0] >= time ) {
								// メッセージ送り再開
								procObj.setMessageStop( false );
								// スキップ禁止状態だったか？
								if( param[1] == 0 ) {
									procObj.setMessageSkipProhibition( null, false );
								} // if
								// メッセージ送り再開
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							} // if
						} else if( processNum == 2 ) {
							if( procObj == null ) {
								break;
							}

							// The wait code was stored as a float in param[2] and is cast back to
							// int to pick the condition.
							switch( (int)param[2] ) {
							// アニメーション終わり待ち
							case 0:
								// コンポーネント終了待ち
								if( ooaLocal.getAnimationPlayer() != null ) {
									// 再生中は次へ行かない
									if( ooaLocal.getAnimationPlayer().isPlaying() ) {
										// This break only leaves the inner switch. Control then
										// reaches the outer break and the final return false, so
										// the command runs again on the next call.
										break;
									} // if
								} else if( ooaLocal.getAnimatorPlayer() != null ) {
									// 再生中は次へ行かない
									if( ooaLocal.getAnimatorPlayer().isPlaying() ) {
										break;
									} // if
								} // if
								// メッセージ送り再開
								procObj.setMessageStop( false );
								// スキップ禁止状態だったか？
								if( param[1] == 0 ) {
									procObj.setMessageSkipProhibition( null, false );
								} // if
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							// BGM待ち
							case 1:
								DebugWrap.LogError("12odnsで未対応のコマンドです。");
								return true;
							// SE待ち
							case 2:
								DebugWrap.LogError("12odnsで未対応のコマンドです。");
								return true;
							// 音声待ち
							case 3:
								DebugWrap.LogError("12odnsで未対応のコマンドです。");
								return true;
							// ユーザータッチ待ち
							case 4:
								// Code 4 returns true without restoring message advance or
								// removing the command.
								return true;
							// モデル作成終了待ち
							case 5: {
								// hasAvatarObject gives the list index for the object or -1. With
								// no entry the wait ends. Otherwise it waits while the entry's
								// "build" value reads "true".
								int searchIndex = OtherObjectActionCore.hasAvatarObject( ooaLocal.gameObject );
								if( -1 != searchIndex ) {
									if( OtherObjectActionCore.avatarObjectList[searchIndex]["build"].ToString().Equals( "true" ) ) {
										break;
									}
								} // if

								// メッセージ送り再開
								procObj.setMessageStop( false );
								// スキップ禁止状態だったか？
								if( param[1] == 0 ) {
									procObj.setMessageSkipProhibition( null, false );
								} // if
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							}
							// オブジェクト有効化終了待ち
							case 6: {
								// extensionParam["object"] is read again here instead of a cached
								// reference, and it was non-null when step 0 ran.
								GameObject o = (GameObject)extensionParam["object"];
								if( o.activeInHierarchy ) {
									break;
								}
								// メッセージ送り再開
								procObj.setMessageStop( false );
								// スキップ禁止状態だったか？
								if( param[1] == 0 ) {
									procObj.setMessageSkipProhibition( null, false );
								} // if
								// 初期化
								initialize();
								// 終了したのでリストから松消
								removeMessageCommand( this );

								return true;
							}
							// オブジェクト無効化終了待ち
							case 7: {
								// The command finishes only on a call where the object is active.
								// Otherwise the break keeps it waiting.
								GameObject o = (GameObject)extensionParam["object"];
								if( o.activeInHierarchy ) {
									// メッセージ送り再開
									procObj.setMessageStop( false );
									// スキップ禁止状態だったか？
									if( param[1] == 0 ) {
										procObj.setMessageSkipProhibition( null, false );
									} // if
									// 初期化
									initialize();
									// 終了したのでリストから松消
									removeMessageCommand( this );

									return true;
								}
							}
							break;
							}
						} // if
						} break;
					// サウンド処理
					// 音量
					case (int)OtherObjectActionCore.CommandLabel.SoundVolume:
						// SoundVolume logs an error on every call and returns false. SoundSpeed
						// does nothing. Any label without a case also reaches the final return
						// false with no effect.
						DebugWrap.LogError("12odnsで未対応のコマンドです。");
						break;
					// 速度
					case (int)OtherObjectActionCore.CommandLabel.SoundSpeed:
						break;
				} // switch

				// false means this call did not end the command, either because it is still
				// running or because the label has no handling here.
				return false;
			}
		} // MessageCommand

		/// <summary>
		/// Commands are stored as ints and compared against these values cast to int, so each
		/// number must stay as written. Only some of these labels have a case in execute.
		/// </summary>
		public enum CommandLabel : int {
			AllFade = 0,
			AllShake = 1,
			AllBlink = 2,
			AllWait = 3,
			AllPause = 4,
			AllTouch = 5,
			ObjectCall = 6,
			ObjectDelete = 7,
			ObjectMove = 8,
			ObjectDirMove = 9,
			ObjectScale = 10,
			ObjectRotation = 11,
			ObjectColor = 12,
			ObjectFade = 13,
			ObjectShake = 14,
			ObjectLayer = 15,
			ObjectDisplay = 16,
			ObjectAnime = 17,
			ObjectInsertion = 18,
			MessageSpeed = 19,
			MessageAuto = 20,
			MessageSkip = 21,
			SoundControl = 22,
			SoundMute = 23,
			SoundVolume = 24,
			SoundSpeed = 25,
			SceneCall = 26,
			MessageDestroy = 27,
			ObjectBlink = 28,
			ObjectCharactorChange = 29,
			MessageWindowSize = 30,
			MessageLayer = 31,
			MessagePosition = 32,
			MessageLog = 33,
			MessagePositionAdd = 34,
			MessageAnchor = 35,
			MessageScale = 36,
			MessageDisplay = 37,
			ObjectScreenOut = 38,
			MessageFontSize = 39,
			MessageForcedDestroy = 40,
			MessageLineFeed = 41,
			MessagePlay = 42,
			MessageRelating = 43,
			MessageSkipBlock = 44,
			MessageWindowObjectChange = 45,
			MessageWindowPadding = 46,
			MessageWindowTextBoxOrigin = 47,
			ObjectFlip = 48,
			MessageColor = 49,
			MessageKeyWord = 50,
			ObjectCall_EX = 51,
			ObjectAnime_EX = 52,
			ObjectFocus = 53,
			ObjectFocusRelease = 54,
			ModalMask = 55,
			ModalMaskRelease = 56,
			ObjectRelating = 57,
			MessagePopUp = 58,
			ObjectMaskCancel = 59,
			ExtensionOther = 60,
			ObjectTouchJudgement = 61,
			ObjectTouchJudgementRelease = 62,
		}
	} // OtherObjectActionCore
} // BriveRel
