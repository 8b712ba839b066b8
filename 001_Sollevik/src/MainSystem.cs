/*
 * Implements MainSystemCore as a singleton. It covers NGUI camera discovery and lookup, and it
 * forwards file, load, language, message and fade calls to FileSystem, OtherObjectActionCore and
 * FadeCore. It also provides a path language over trees of Dictionary<string, object>,
 * List<object> and primitive arrays. setNGUI and cameraCheck share forcedDefaultProjection: after
 * any setNGUI call, cameraCheck no longer searches for a replacement NGUI camera. getJsonValue and
 * setJsonValue address nodes with keys like "a.b[2].c". setReferenceObject writes through "*J(",
 * "*D(" or "*JL(" references using them, and convertReferenceText expands such references and time
 * markers inside text, then evaluates simple left-to-right arithmetic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using BriveRel;

/// <summary>
/// Concrete MainSystemCore in which each override either works on NGUI scene objects directly or
/// forwards to a singleton such as FileSystem.Instance or FadeCore.Instance, so most behaviour and
/// state live in those singletons rather than here.
/// </summary>
public class MainSystem : MainSystemCore
{
	/// <summary>
	/// Creates the singleton at most once: while MainSystemCore.instance is set, a further call
	/// returns without logging or replacing it.
	/// </summary>
	public static void createInstance()
	{
		if (MainSystemCore.instance != null) return;
		
		MainSystemCore.debugPrint ("MainSystem:createInstance");

		MainSystemCore.instance = new MainSystem ();
	}

	/// <summary>
	/// Empties the singleton slot, so the next createInstance builds a fresh MainSystem with its
	/// fields back at their initial values.
	/// </summary>
	public static void clear()
	{
		MainSystemCore.instance = null;
	}

	public static object jsonDeserialize(string str)
	{
		return null;
	}

	public static string jsonSerialize(object obj)
	{
		return null;
	}


	/// <summary>
	/// Set to true by every setNGUI call whatever its flag; this class never sets it back, so from
	/// then on cameraCheck stops after the base check.
	/// </summary>
	bool forcedDefaultProjection = false; //NGUI初期設定を強制する

	/// <summary>
	/// Records fNGUI and, only when flag is true, wires up the scene object named NGUIProjection;
	/// with flag false nothing else changes.
	/// </summary>
	public override void setNGUI(bool flag)
	{
		forcedDefaultProjection = true;

		fNGUI = flag;
		if (fNGUI)
		{
			// A missing NGUIProjection object skips both setNGUIObject and the camera
			// registration, leaving InputSystem untouched.
			GameObject obj = GameObject.Find("NGUIProjection");
			if (obj != null)
			{
				setNGUIObject(obj);
				// Transform.FindChild with a plain name only looks at direct children, so the
				// Camera must sit immediately under NGUIProjection to be registered as the NGUI
				// camera.
				if (obj.transform.FindChild("Camera") != null)
				{
					InputSystem.Instance.setNguiCamera(obj.transform.FindChild("Camera").gameObject.GetComponent<Camera>());
				}
			}
		}
	}

	/// <summary>
	/// Seconds of frame time accumulated towards the next camera scan; starting at 1 makes the
	/// first call that finds no usable NGUI camera scan at once instead of waiting a second.
	/// </summary>
	float checkTime = 1;
	/// <summary>
	/// After the base check, and unless setNGUI has run, replaces a missing or inactive NGUI camera
	/// by scanning the scene, throttled through checkTime to roughly one scan per second of
	/// accumulated frame time.
	/// </summary>
	public override void cameraCheck()
	{
		//カメラチェックを実行
		base.cameraCheck();

		if (forcedDefaultProjection)
		{
			//初期設定を強制
			return;
		}

		if (InputSystem.Instance.getNguiCamera == null || !InputSystem.Instance.getNguiCamera.gameObject.activeInHierarchy)
		{
			// Only time spent without a usable camera counts: at 60 frames per second, a failed
			// scan is followed by about 60 calls before the next FindObjectsOfType.
			checkTime += Time.deltaTime;
			if (checkTime >= 1)
			{
				checkTime = 0;

				// FindObjectsOfType returns the active cameras in the scene; the first one in the
				// array that carries a UICamera is taken, and the loop stops there.
				Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
				if (cameras != null)
				{
					for (int i=0; i<cameras.Length; ++i)
					{
						UICamera ui = cameras[i].GetComponent<UICamera>();
						if (ui == null)
						{
							//NGUIカメラでない
							continue;
						}
		
						//カメラが有効か？
						Camera cameraObj = cameras[i].GetComponent<Camera>();
						if (cameraObj != null)
						{
							//NGUIカメラを変更
							debugPrint ("Change NguiCamera:" + cameras[i].name);
							InputSystem.Instance.setNguiCamera(cameraObj);

							// The fade object is moved onto the layer of the camera now registered
							// for NGUI, keeping the fade overlay on the same layer as the new NGUI
							// camera.
							if (getFadeObject != null)
							{
								//フェードのNGUIレイヤーを変更
								getFadeObject.layer = cameras[i].gameObject.layer;
							}
							// Setting checkTime back to 1 means that if this camera later becomes
							// inactive, the very next call scans again instead of waiting.
							checkTime = 1;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Walks up the parent chain to the first object carrying a UIRoot. That first UIRoot decides
	/// the result: if its object is inactive in the hierarchy, null is returned without checking
	/// higher ancestors. A null object, or reaching the top without any UIRoot, also gives null;
	/// the result is typed object, so callers cast it back to UIRoot.
	/// </summary>
	public override object getUIRoot(GameObject obj)
	{
		if (obj == null)
		{
			return null;
		}

		//UIRootがついている
		if (obj.GetComponent<UIRoot>() != null)
		{
			//オブジェクトが有効か？
			if (!(obj.GetComponent<UIRoot>().gameObject.activeInHierarchy))
			{
				return null; //無効
			}

			return obj.GetComponent<UIRoot>();
		}

		//親を検索する
		if (obj.transform.parent == null)
		{
			//親がいない
			return null;
		}
		return getUIRoot(obj.transform.parent.gameObject);
	}
	
	/// <summary>
	/// Depth-first search downwards from obj, children in index order, for the first active
	/// UICamera. An inactive UICamera ends the search on its branch, including its own children,
	/// and the search carries on with the next sibling.
	/// </summary>
	public UICamera getUICamera(GameObject obj)
	{
		if (obj == null)
		{
			return null;
		}
		
		//UICameraがついている
		if (obj.GetComponent<UICamera>() != null)
		{
			//オブジェクトが有効か？
			if (!(obj.GetComponent<UICamera>().gameObject.activeInHierarchy))
			{
				return null;
			}
			
			return obj.GetComponent<UICamera>();
		}
		
		//子を検索する
		if (obj.transform.childCount == 0)
		{
			//子がいない
			return null;
		}
		
		for (int i=0; i<obj.transform.childCount; ++i)
		{
			UICamera result = getUICamera(obj.transform.GetChild(i).gameObject);
			if (result != null)
			{
				//見つかったのでそれを返す
				return result;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Combines both searches: up from obj to its UIRoot, then down from that root's object to an
	/// active UICamera, whose cachedCamera is returned. Null when either step finds nothing.
	/// </summary>
	public override Camera getObjectProjectionCameraNGUI(GameObject obj)
	{
		UIRoot obj_root = getUIRoot(obj) as UIRoot;
		if (obj_root == null)
		{
			//UIRootがついていない
			return null;
		}

		UICamera obj_ui_camera = getUICamera(obj_root.gameObject);
		if (obj_ui_camera == null)
		{
			return null;
		}
		return obj_ui_camera.cachedCamera;
	}
	
	public override bool isNGUICamera(Camera camera)
	{
		// True only when the camera's own object also carries a UICamera; a null camera gives
		// false.
		if ((camera != null) && (camera.gameObject.GetComponent<UICamera>()) != null)
		{
			return true;
		}
		return false;
	}

	//Projectionするカメラを取得する
	public override Camera getObjectProjectionCamera(GameObject obj)
	{
		// Priority order is the NGUI camera, then getObjectProjectionCameraUI, then the main
		// camera for objects that GameObjectMGR reports as having a solid model; the first
		// non-null answer wins, and null means none applies.
		Camera cam = null;
		
		//NGUI
		cam = getObjectProjectionCameraNGUI(obj);
		if (cam != null)
		{
			return cam;
		}
		
		//UI
		cam = getObjectProjectionCameraUI(obj);
		if (cam != null)
		{
			return cam;
		}

		//ソリッドモデルがある
		if (GameObjectMGR.Instance.hasSolidModelObject(obj))
		{
			return MainCameraMGR.Instance.getObject().GetComponent<Camera>();
		}		
		return null;
	}

	/// <summary>
	/// From here down to executeFade the members forward their arguments and results to FileSystem,
	/// OtherObjectActionCore or FadeCore without further checks, so their behaviour on missing
	/// files, bad paths and similar cases is that of the targets.
	/// </summary>
	public override bool isObjectLoad()
	{
		return FileSystem.Instance.isObjectLoad();
	}

	public override float getObjectLoadProgress()
	{
		return FileSystem.Instance.getObjectLoadProgress();
	}

	public override void setObjectLoad(GameObject obj, int fPosref, Transform traref, GameObject caller = null)
	{
		FileSystem.Instance.setObjectLoad(obj, fPosref, traref, caller);
	}

	public override void setObjectLoad(GameObject[] obj, int fPosref, Transform traref, GameObject caller = null)
	{
		FileSystem.Instance.setObjectLoad(obj, fPosref, traref, caller);
	}

	public override void initializeObjectLoad()
	{
		FileSystem.Instance.initializeObjectLoad();
	}

	public override IEnumerator executeObjectLoad ()
	{
		// Yields whatever App.Util.CoroutineWrapper.BeginCoroutine returns for FileSystem's load
		// coroutine started with main; this coroutine ends after that single yield resumes.
		yield return  App.Util.CoroutineWrapper.BeginCoroutine(FileSystem.Instance.executeObjectLoad (), main);
	}

	public override string getLibraryFolderName()
	{
		return FileSystem.Instance.getLibraryFolderName();
	}

	public override string getFilePath(string fileName, PathType type)
	{
		return FileSystem.Instance.getFilePath(fileName, type);
	}

	public override string[] getFilesPath(PathType type, string extension = "", string folder = "")
	{
		return FileSystem.Instance.getFilesPath(type, extension, folder);
	}

	public override string[] getFilesPath(string path, string extension = "", string folder = "")
	{
		return FileSystem.Instance.getFilesPath(path, extension, folder);
	}

	public override bool hasFile(string fileName, PathType pathType = PathType.ExtStorage)
	{
		return FileSystem.Instance.hasFile(fileName, pathType);
	}

	public override bool hasDirectory(string dirName, PathType pathType = PathType.ExtStorage)
	{
		return FileSystem.Instance.hasDirectory(dirName, pathType);
	}

	public override void writeFile(string fileName, byte[] buff, PathType pathType = PathType.ExtStorage)
	{
		FileSystem.Instance.writeFile(fileName, buff, pathType);
	}

	public override void writeFile(string fileName, byte[] buff, int offset, int size, PathType pathType = PathType.ExtStorage)
	{
		FileSystem.Instance.writeFile(fileName, buff, offset, size, pathType);
	}

	public override byte[] readFile(string fileName, PathType pathType = PathType.ExtStorage)
	{
		return FileSystem.Instance.readFile(fileName, pathType);
	}

	public override void setLanguage(int label)
	{
		// The int is cast straight to LanguageNameLabel, so callers pass that enum's underlying
		// value.
		FileSystem.Instance.setLanguage((LanguageNameLabel)label);
	}

	//指定キーフレーズが含まれているか
	public override bool checkLanguageKeyWord(string fileName)
	{
		return FileSystem.Instance.checkLanguageKeyWord(fileName);
	}

	//指定キーフレーズが含まれているか(位置を返す)
	public override int checkWord(string str, string[] word)
	{
		return FileSystem.Instance.checkWord(str, word);
	}

	public override void deleteFile(string fileName, PathType pathType = PathType.ExtStorage)
	{
		FileSystem.Instance.deleteFile(fileName, pathType);
	}

	public override void initalizeMessageCommand()
	{
		OtherObjectActionCore.initalizeMessageCommand();
	}

	public override void execxuteMessageCommand()
	{
		OtherObjectActionCore.execxuteMessageCommand();
	}

	public override void setFadeObject(GameObject obj)
	{
		FadeCore.Instance.setObject(obj);
	}

	/// <summary>
	/// cameraCheck reads this to move the fade overlay onto a newly found NGUI camera's layer.
	/// </summary>
	public override GameObject getFadeObject
	{
		get{return FadeCore.Instance.getObject;}
	}

	public override void setFadeColor(Color color)
	{
		FadeCore.Instance.setColor(color);
	}

	public override void clearFadeColor()
	{
		FadeCore.Instance.clearColor();
	}

	public override void setFadeSpeed(float speed)
	{
		FadeCore.Instance.setSpeed(speed);
	}

	public override void startFade(FadeMode mode)
	{
		FadeCore.Instance.start(mode);
	}

	public override void setFadeSceneChangeName(string name)
	{
		FadeCore.Instance.setSceneChangeName(name);
	}

	public override FadeMode getFadeStatus
	{
		get{return FadeCore.Instance.getStatus;}
	}

	public override void setFadeQuit(bool flag)
	{
		FadeCore.Instance.setQuit(flag);
	}

	public override float getFadePow
	{
		get{return FadeCore.Instance.getPow;}
	}

	public override void cancelFade()
	{
		FadeCore.Instance.cancel();
	}

	public override void executeFade()
	{
		FadeCore.Instance.execute();
	}

	//配列なのかチェックする
	private bool getArrayType(System.Type type)
	{
		// True only for exact runtime matches of the seven array types listed; List<object>,
		// single values and derived types all give false. getJsonValue uses it to decide whether
		// an element is an array to descend into.
		if (type != typeof(Dictionary<string, object>[]) && 
		    type != typeof(string[])             && 
		    type != typeof(int[])                &&
		    type != typeof(long[])               &&
		    type != typeof(float[])              &&
		    type != typeof(double[])             &&
		    type != typeof(byte[]))
		{
			return false;
		}
		return true;
	}

	//引数のkey値で示される場所が書き換わる
	public override bool setJsonValue(System.Object obj, string key, System.Object objDst, string path = null)
	{
		// Writes objDst at the node named by key, a path of dictionary keys joined by '.' with
		// "[i]" for list or array elements, e.g. "player.items[2].count". path is the prefix
		// already consumed by outer recursion levels, and each level compares candidate paths such
		// as path + name or path + "[i]" against key. Returns true at the first write and false if
		// nothing matched; a null obj or an empty key returns false at once.
		if (obj == null || key == null || key.Length == 0)
		{
			return false;
		}
		
		if (path == null)
		{
			path = string.Empty;
		}
		
		// Each dictionary in the array gets the prefix "[i].", so key "[1].hp" reaches the "hp"
		// entry of element 1; the first element that accepts the write ends the loop.
		if (obj.GetType() == typeof(Dictionary<string, object>[]))
		{
			//配列入り辞書
			Dictionary<string, object>[] objArray = (Dictionary<string, object>[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (setJsonValue(objArray[i], key, objDst, path + "["+i+"]."))
				{
					return true;
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(int[]) && objDst.GetType() == typeof(int[]))
		{
			obj = objDst;
			return true;
		}
		else if (obj.GetType() == typeof(int[]) && objDst.GetType() == typeof(int))
		{
			//配列
			int[] objArray = (int[])obj;
			// Bare arrays only match element paths path + "[i]". The new value passes through
			// ToString and int.Parse, and the long, float, double and string arrays below follow
			// the same pattern.
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					objArray[i] = int.Parse(objDst.ToString());
					return true;
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(long[]) && objDst.GetType() == typeof(long[]))
		{
			obj = objDst;
			return true;
		}
		else if (obj.GetType() == typeof(long[]) && objDst.GetType() == typeof(long))
		{
			//配列
			long[] objArray = (long[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					objArray[i] = long.Parse(objDst.ToString());
					return true;
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(float[]) && objDst.GetType() == typeof(float[]))
		{
			obj = objDst;
			return true;
		}
		else if (obj.GetType() == typeof(float[]) && objDst.GetType() == typeof(float))
		{
			//配列
			float[] objArray = (float[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					objArray[i] = float.Parse(objDst.ToString());
					return true;
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(double[]) && objDst.GetType() == typeof(double[]))
		{
			obj = objDst;
			return true;
		}
		else if (obj.GetType() == typeof(double[]) && objDst.GetType() == typeof(double))
		{
			//配列
			double[] objArray = (double[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					objArray[i] = double.Parse(objDst.ToString());
					return true;
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(string[]) && objDst.GetType() == typeof(string[]))
		{
			obj = objDst;
			return true;
		}
		else if (obj.GetType() == typeof(string[]) && objDst.GetType() == typeof(string))
		{
			//配列
			string[] objArray = (string[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					objArray[i] = objDst.ToString();
					return true;
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(List<object>))
		{
			//リスト
			List<object> list = (List<object>)obj;
			// Each element is replaced outright when key equals path + "[i]". A nested list
			// recurses with "[i]" and no dot, so its elements read as "[i][k]"; a nested
			// dictionary recurses with "[i]." so its keys read as "[i].name". The dictionary test
			// is a separate if, so a list element that found nothing also reaches the final else,
			// which only repeats the exact-match check.
			for (int i=0; i<list.Count; ++i)
			{
				if (list[i].GetType() == typeof(List<object>)) //リストタイプ
				{
					//追加対象か？
					if (key.Equals(path + "["+i+"]")) //path+p[k]
					{
						list[i] = objDst;
						return true;
					}
					
					if (setJsonValue(list[i], key, objDst, path+"["+i+"]")) //path+p[k]
					{
						return true;
					}
				}
				if (list[i].GetType() == typeof(Dictionary<string, object>)) //辞書タイプ
				{
					//追加対象か？
					if (key.Equals(path + "["+i+"]")) //path+p[k]
					{
						list[i] = objDst;
						return true;
					}
					
					if (setJsonValue(list[i], key, objDst, path+"["+i+"]."))  //path+p[k]
					{
						return true;
					}
				}
				else //それ以外
				{
					//追加対象か？
					if (key.Equals(path + "["+i+"]")) //path+p[k]
					{
						list[i] = objDst;
						return true;
					}
				}
			}
			return false;
		}
		else if (obj.GetType() == typeof(Dictionary<string, object>)) //辞書
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)obj;
			
			//キーを取得
			string[] p = new string[dict.Keys.Count];
			int k = 0;
			// Keys are copied into p first so that dict[p[j]] can be reassigned inside the loop
			// without a live enumerator over dict.Keys.
			foreach (string s in dict.Keys)
			{
				p[k] = s;
				++k;
			}
			
			//全てのキーで比較
			string save_path = path;
			// path is restored from save_path for every key because the list branches below extend
			// it in place; without the reset, a later key would be tested against the previous
			// key's prefix.
			for (int j=0; j<dict.Keys.Count; ++j)
			{
				path = save_path;
				// Only entries whose full path is a prefix of key are explored: for key
				// "stats.hp", "stats" passes and "level" is skipped. A shorter name like "stat"
				// also passes the prefix test, but the exact comparisons and the "stat." prefix
				// further down do not match it.
				if (!key.StartsWith(path + p[j]))
				{
					continue;
				}
				
				// A list value is replaced whole when key names it exactly; otherwise its elements
				// are matched as name + "[i]", recursing into nested lists and dictionaries as in
				// the top-level List branch, with list_path restoring path for each element.
				if (dict[p[j]].GetType() == typeof(List<object>)) //リストタイプ
				{
					//追加対象か？
					if (key.Equals(path + p[j]))
					{
						dict[p[j]] = objDst;
						return true;
					}
					
					//リスト
					List<object> list = (List<object>)dict[p[j]];
					string list_path = path;
					for (int i=0; i<list.Count; ++i)
					{
						path = list_path;
						if (list[i].GetType() == typeof(List<object>)) //リストタイプ
						{
							//追加対象か？
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
							{
								list[i] = objDst;
								return true;
							}
							
							path = path + p[j] + "["+i+"]";
							if (setJsonValue(list[i], key, objDst, path)) //path+p[k]
							{
								return true;
							}
						}
						else if (list[i].GetType() == typeof(Dictionary<string, object>)) //辞書タイプ
						{
							//追加対象か？
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
							{
								list[i] = objDst;
								return true;
							}
							
							path = path + p[j] + "["+i+"].";
							if (setJsonValue(list[i], key, objDst, path))  //path+p[k]
							{
								return true;
							}
						}
						else //それ以外
						{
							//追加対象か？
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
							{
								list[i] = objDst;
								return true;
							}
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(Dictionary<string, object>)) //辞書
				{
					// A dictionary objDst is written only when key names this entry exactly, and
					// it is not passed into the nested dictionary. Any other objDst recurses with
					// path + name + "." as the prefix, e.g. "stats." for the entry "stats".
					if (objDst.GetType() == typeof(Dictionary<string, object>))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
					else
					{
						if (setJsonValue(dict[p[j]], key, objDst, path + p[j] + ".")) //path+p[j]
						{
							return true;
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(Dictionary<string, object>[])) //配列辞書
				{
					// Whole-array replacement needs an exact key and a Dictionary<string,
					// object>[] objDst; otherwise each element is tried with prefix name + "[i].",
					// so "enemies[0].hp" reaches element 0.
					if (objDst.GetType() == typeof(Dictionary<string, object>[]))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = (Dictionary<string, object>[])objDst;
							return true;
						}
					}
					else
					{
						Dictionary<string, object>[] dictArray = (Dictionary<string, object>[])dict[p[j]];
						for (int i=0; i<dictArray.Length; ++i)
						{
							if (setJsonValue(dictArray[i], key, objDst, path + p[j] + "["+i+"].")) //path+p[j]
							{
								return true;
							}
						}			
					}
				}
				else if (dict[p[j]].GetType() == typeof(int))
				{
					// Scalars are replaced only when objDst has exactly the stored runtime type:
					// an int entry accepts a boxed int but ignores a long or a double, and the
					// method then reports false. The long, float, double and string entries below
					// keep the same rule.
					if (objDst.GetType() == typeof(int))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(int[]) )
				{
					// An int[] entry takes either a whole int[] at the exact key or one int at
					// name + "[i]", e.g. "scores[1]"; an index past the end matches nothing and
					// the write is dropped.
					if (objDst.GetType() == typeof(int[]))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
					else if (objDst.GetType() == typeof(int)) //値
					{
						int[] objArray = (int[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								objArray[i] = int.Parse(objDst.ToString());
								return true;
							}
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(long))
				{
					if (objDst.GetType() == typeof(long))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(long[]) )
				{
					if (objDst.GetType() == typeof(long[]))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
					else if (objDst.GetType() == typeof(long)) //値
					{
						long[] objArray = (long[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{							
								objArray[i] = long.Parse(objDst.ToString());
								return true;
							}
						}			
					}
				}
				else if (dict[p[j]].GetType() == typeof(float))
				{
					if (objDst.GetType() == typeof(float))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(float[]) )
				{
					if (objDst.GetType() == typeof(float[]))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
					else if (objDst.GetType() == typeof(float)) //値
					{
						float[] objArray = (float[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								objArray[i] = float.Parse(objDst.ToString());
								return true;
							}
						}			
					}
				}
				else if (dict[p[j]].GetType() == typeof(double))
				{
					if (objDst.GetType() == typeof(double))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(double[]) )
				{
					if (objDst.GetType() == typeof(double[]))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
					else if (objDst.GetType() == typeof(double)) //値
					{
						double[] objArray = (double[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								objArray[i] = double.Parse(objDst.ToString());
								return true;
							}
						}			
					}
				}
				else if (dict[p[j]].GetType() == typeof(string))
				{
					if (objDst.GetType() == typeof(string))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
				}
				else if (dict[p[j]].GetType() == typeof(string[]) )
				{
					if (objDst.GetType() == typeof(string[]))
					{
						if (key.Equals(path + p[j]))
						{
							dict[p[j]] = objDst;
							return true;
						}
					}
					else if (objDst.GetType() == typeof(string)) //値
					{
						string[] objArray = (string[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								objArray[i] = objDst.ToString();
								return true;
							}
						}			
					}
				}
			}
			return false;
		}
		return false;
	}

	//引数のkey値で示される場所を取得する
	public override object getJsonValue(System.Object obj, string key, string path = null)
	{
		// Reads the node named by key, using the same path syntax as setJsonValue, and returns it
		// boxed, or null when nothing matches. Because null means not found, an entry holding null
		// cannot be told apart from a missing one.
		if (obj == null || key == null || key.Length == 0)
		{
			return null;
		}
		
		if (path == null)
		{
			path = string.Empty;
		}

		// Holds the latest recursion result and is returned only when non-null, so the final
		// return of the dictionary branch yields null whenever no entry matched.
		object resultObject = null;
		
		// Bare primitive arrays only answer element paths path + "[i]", returning the element
		// boxed as int, long, float, double or string.
		if (obj.GetType() == typeof(int[]))
		{
			//配列
			int[] objArray = (int[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					return objArray[i];
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(long[]))
		{
			//配列
			long[] objArray = (long[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					return objArray[i];
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(float[]))
		{
			//配列
			float[] objArray = (float[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					return objArray[i];
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(double[]))
		{
			//配列
			double[] objArray = (double[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					return objArray[i];
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(string[]))
		{
			//配列
			string[] objArray = (string[])obj;
			for (int i=0; i<objArray.Length; ++i)
			{
				if (key.Equals(path + "["+i+"]"))
				{
					return objArray[i];
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(List<object>))
		{
			//リスト
			List<object> list = (List<object>)obj;
			// Follows the element rules of the List branch in setJsonValue, except that an exact
			// match returns the element itself, which may be a whole nested list or dictionary.
			for (int i=0; i<list.Count; ++i)
			{
				if (list[i].GetType() == typeof(List<object>)) //リストタイプ
				{
					//追加対象か？
					if (key.Equals(path + "["+i+"]")) //path+p[k]
					{
						return list[i];
					}
					
					resultObject = getJsonValue(list[i], key, path+"["+i+"]"); //path+p[k]
					if (resultObject != null)
					{
						return resultObject;
					}
				}
				if (list[i].GetType() == typeof(Dictionary<string, object>)) //辞書タイプ
				{
					//追加対象か？
					if (key.Equals(path + "["+i+"]")) //path+p[k]
					{
						return list[i];
					}
					
					resultObject = getJsonValue(list[i], key, path+"["+i+"]."); //path+p[k]
					if (resultObject != null)
					{
						return resultObject;
					}
				}
				else //それ以外
				{
					//追加対象か？
					if (key.Equals(path + "["+i+"]")) //path+p[k]
					{
						return list[i];
					}
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(Dictionary<string, object>[])) //配列Dictionary
		{
			//辞書
			Dictionary<string, object>[] dictArray = (Dictionary<string, object>[])obj;
			// Each element is returned whole for key "[j]", and longer keys are searched inside it
			// with the prefix "[j].".
			for (int j=0; j<dictArray.Length; ++j)
			{
				if (getArrayType(dictArray[j].GetType())) //配列タイプ
				{
					//追加対象か？
					if (key.Equals(path + "["+j+"]")) //path+p[k]
					{
						return dictArray[j];
					}
					
					resultObject = getJsonValue(dictArray[j], key, path+"["+j+"]"); //path+p[k]
					if (resultObject != null)
					{
						return resultObject;
					}
				}
				if (dictArray[j].GetType() == typeof(Dictionary<string, object>)) //辞書タイプ
				{
					//追加対象か？
					if (key.Equals(path + "["+j+"]")) //path+p[k]
					{
						return dictArray[j];
					}
					
					resultObject = getJsonValue(dictArray[j], key, path+"["+j+"]."); //path+p[k]
					if (resultObject != null)
					{
						return resultObject;
					}
				}
				else //それ以外
				{
					//追加対象か？
					if (key.Equals(path + "["+j+"]")) //path+p[k]
					{
						return dictArray[j];
					}
				}
			}
			return null;
		}
		else if (obj.GetType() == typeof(Dictionary<string, object>))
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)obj;
			
			//キーを取得
			string[] p = new string[dict.Keys.Count];
			int k = 0;
			foreach (string s in dict.Keys)
			{
				p[k] = s;
				++k;
			}
			
			//全てのキーで比較
			string save_path = path;
			for (int j=0; j<dict.Keys.Count; ++j)
			{
				path = save_path;
				// Null values and entries whose path is not a prefix of key are skipped, and the
				// null test keeps the GetType calls below away from null.
				if (dict[p[j]] == null || !key.StartsWith(path + p[j]))
				{
					continue;
				}
				
				// A nested dictionary is returned whole on an exact match and is otherwise
				// searched with prefix name + ".".
				if (dict[p[j]].GetType() == typeof(Dictionary<string, object>)) //辞書
				{
					if (key.Equals(path + p[j]))
					{
						return dict[p[j]];
					}
					
					path = path + p[j] + ".";
					resultObject = getJsonValue(dict[p[j]], key, path);
					if (resultObject != null)
					{
						return resultObject;
					}
				}
				else //配列データ
				{
					// List values and dictionary arrays are returned whole on an exact key;
					// otherwise their elements are tried as name + "[i]", recursing into nested
					// lists without a dot and into dictionaries with one.
					if (dict[p[j]].GetType() == typeof(List<object>)) //リストタイプ
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						//リスト
						List<object> list = (List<object>)dict[p[j]];
						string list_path = path;
						for (int i=0; i<list.Count; ++i)
						{
							path = list_path;
							if (list[i].GetType() == typeof(List<object>)) //リストタイプ
							{
								//追加対象か？
								if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
								{
									return list[i];
								}
								
								path = path + p[j] + "["+i+"]";
								resultObject = getJsonValue(list[i], key, path);
								if (resultObject != null)
								{
									return resultObject;
								}
							}
							else if (list[i].GetType() == typeof(Dictionary<string, object>)) //辞書タイプ
							{
								//追加対象か？
								if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
								{
									return list[i];
								}
								
								path = path + p[j] + "["+i+"].";
								resultObject = getJsonValue(list[i], key, path);
								if (resultObject != null)
								{
									return resultObject;
								}
							}
							else //それ以外
							{
								//追加対象か？
								if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
								{
									return list[i];
								}
							}
						}
					}
					else if (dict[p[j]].GetType() == typeof(Dictionary<string, object>[])) //配列Dictionary
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						//辞書
						Dictionary<string, object>[] dictArray = (Dictionary<string, object>[])dict[p[j]];
						string list_path = path;
						for (int i=0; i<dictArray.Length; ++i)
						{
							path = list_path;
							if (getArrayType(dictArray[i].GetType())) //配列タイプ
							{
								//追加対象か？
								if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
								{
									return dictArray[i];
								}
								
								path = path + p[j] + "["+i+"]";
								resultObject = getJsonValue(dictArray[i], key, path);
								if (resultObject != null)
								{
									return resultObject;
								}
							}
							if (dictArray[i].GetType() == typeof(Dictionary<string, object>)) //辞書タイプ
							{
								//追加対象か？
								if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
								{
									return dictArray[i];
								}
								
								path = path + p[j] + "["+i+"].";
								resultObject = getJsonValue(dictArray[i], key, path);
								if (resultObject != null)
								{
									return resultObject;
								}
							}
							else //それ以外
							{
								//追加対象か？
								if (key.Equals(path + p[j] + "["+i+"]")) //path+p[k]
								{
									return dictArray[i];
								}
							}
						}
					}
					else if (dict[p[j]].GetType() == typeof(int[]) )
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						// Primitive array entries return the whole array for "name" and one boxed
						// element for "name[i]", e.g. "scores[0]" on an entry scores holding {7,
						// 9} gives 7.
						int[] objArray = (int[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								return objArray[i];
							}
						}
					}
					else if (dict[p[j]].GetType() == typeof(long[]) )
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						long[] objArray = (long[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								return objArray[i];
							}
						}
					}
					else if (dict[p[j]].GetType() == typeof(float[]) )
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						float[] objArray = (float[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								return objArray[i];
							}
						}
					}
					else if (dict[p[j]].GetType() == typeof(double[]) )
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						double[] objArray = (double[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								return objArray[i];
							}
						}
					}
					else if (dict[p[j]].GetType() == typeof(string[]) )
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							return dict[p[j]];
						}
						
						string[] objArray = (string[])dict[p[j]];
						for (int i=0; i<objArray.Length; ++i)
						{
							if (key.Equals(path + p[j] + "["+i+"]")) //path+p[j]
							{
								return objArray[i];
							}
						}
					}
					else //今のところ不明
					{
						//追加対象か？
						if (key.Equals(path + p[j]))
						{
							// Every other value, including single int, long, float, double and
							// string values, is returned only on an exact key match.
							return dict[p[j]];
						}
					}
				}
			}			
			return resultObject;
		}
		return null;
	}

	//リファレンスデータを変換する
	public override void setReferenceObject(Dictionary<string, object> dict, string key, string value, bool fAdd=false)
	{
		// Treats key as a reference expression and writes value into the slot it names. Only the
		// earliest reference counts, and text around it is ignored. "*J(" names an entry handled
		// by getDictionaryKeyValue, "*D(" a hanger slot and "*JL(" a getJsonValue/setJsonValue
		// path. With fAdd the value is added, or appended for strings; otherwise it replaces the
		// current one. A null or empty key or a null value does nothing.
		if (key == null || key.Length == 0 || value == null)
		{
			return;
		}
		
		// first starts at 10000 as "no position yet", and the loop keeps the earliest marker
		// checkWord reports, so "*D(a)*J(b)" selects "*D(" at position 0 over "*J(" at 5. A marker
		// found only at position 10000 or later is never chosen.
		int first  = 10000;
		int selKey = -1;
		// The index into this array becomes the case number in the switch below.
		string[] selword = {"*J(", "*D(", "*JL("};
		for (int i=0; i<selword.Length; ++i)
		{
			int ret = checkWord(key, new string[]{selword[i]});
			if (ret == -1)
			{
				continue;
			}
			
			if (first > ret)
			{
				first = ret;
				selKey = i;
			}
		}
		if (selKey == -1)
		{
			return;
		}
		
		//括弧の場所を検索
		int second = -1;
		// Counts nesting from the very start of key: each marker's "(" opens a level and every ")"
		// closes one, and second becomes the ")" that brings the count back to 0. A plain "(" does
		// not count but its ")" does, and a ")" before any marker drives the count below 0 and
		// leaves second at -1.
		char[] s = key.ToCharArray();
		int count = 0;
		for (int i=0; i<s.Length; ++i)
		{
			//リファレンスチェック
			if (s[i] == '*')
			{
				// The "*J(" test cannot shadow "*JL(", since it needs "(" immediately after the J.
				if (s[i+1] == 'J' && s[i+2] == '(')
				{
					//括弧内に入る
					++count;
				}
				else if (s[i+1] == 'D' && s[i+2] == '(')
				{
					//括弧内に入る
					++count;
				}
				else if (s[i+1] == 'J' && s[i+2] == 'L' && s[i+3] == '(')
				{
					//括弧内に入る
					++count;
				}
			}
			
			if (s[i] == ')')
			{
				--count;
				if (count == 0)
				{
					second = i;
					break;
				}
				else if (count < 0)
				{
					//対応するカッコがない(文字列終了)
					break;
				}
			}
		}
		
		//括弧内のデータ取得
		if (second - first - selword[selKey].Length > 0)
		{
			// For "*J(score)" first is 0, the marker length 3 and second 8, giving a body of
			// length 5, "score". An empty body "*J()" or an unmatched marker, where second stays
			// -1, makes the length zero or negative and nothing is written.
			string objkey = key.Substring(first + selword[selKey].Length, second - first - selword[selKey].Length);
			// The body is expanded first, so any reference or arithmetic inside it is replaced by
			// its result before it is used as a key.
			objkey = convertReferenceText(dict, objkey);
			
			switch (selKey)
			{
			// Add mode keeps the whole type switch inside checkNumericalValueString, so a
			// non-numeric value changes nothing, even for a string entry. For example, an int 5
			// with value "3" becomes 8, and a string "ab" with value "3" becomes "ab3". In replace
			// mode, numeric entries keep their type and change only for a numeric value, string
			// entries always take value, and entries of other types are left alone.
			case 0: //dict
			{
				//データの加算
				object objData = getDictionaryKeyValue(dict, objkey);
				if (objData == null)
				{
					break;
				}
				if (fAdd)
				{
					if (checkNumericalValueString(value))
					{
						if (objData.GetType() == typeof(int))
						{
							setDictionaryKeyValue(dict, objkey, int.Parse(value)+(int)objData);
						}
						else if (objData.GetType() == typeof(long))
						{
							setDictionaryKeyValue(dict, objkey, long.Parse(value)+(long)objData);
						}
						else if (objData.GetType() == typeof(float))
						{
							setDictionaryKeyValue(dict, objkey, float.Parse(value)+(float)objData);
						}
						else if (objData.GetType() == typeof(double))
						{
							setDictionaryKeyValue(dict, objkey, double.Parse(value)+(double)objData);
						}
						else if (objData.GetType() == typeof(string))
						{
							setDictionaryKeyValue(dict, objkey, objData.ToString() + value);
						}
					}
				}
				else //置き換え
				{
					if (objData.GetType() == typeof(int))
					{
						if (checkNumericalValueString(value))
						{
							setDictionaryKeyValue(dict, objkey, int.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(long))
					{
						if (checkNumericalValueString(value))
						{
							setDictionaryKeyValue(dict, objkey, long.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(float))
					{
						if (checkNumericalValueString(value))
						{
							setDictionaryKeyValue(dict, objkey, float.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(double))
					{
						if (checkNumericalValueString(value))
						{
							setDictionaryKeyValue(dict, objkey, double.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(string))
					{
						setDictionaryKeyValue(dict, objkey, value);
					}
				}
			}
				break;
			case 1: //hanger
			{
				// getDataMapNumber turns the body into a pair of numbers, and the slot id is first
				// * 1000 + second, e.g. 3 and 25 give 3025; a null result or a -1 in either place
				// writes nothing. Only long, float and string slot values are handled, and numbers
				// again require a numeric value.
				int[] decodeNum = getDataMapNumber(objkey);
				if (decodeNum != null && decodeNum[0] != -1 && decodeNum[1] != -1)
				{
					//データの加算
					object objData = getHangerData(decodeNum[0]*1000+decodeNum[1]);
					if (fAdd)
					{
						if (objData.GetType() == typeof(long))
						{
							if (checkNumericalValueString(value))
							{
								setHangerData(decodeNum[0]*1000+decodeNum[1], long.Parse(value)+(long)objData);
							}
						}
						else if (objData.GetType() == typeof(float))
						{
							if (checkNumericalValueString(value))
							{
								setHangerData(decodeNum[0]*1000+decodeNum[1], float.Parse(value)+(float)objData);
							}
						}
						else if (objData.GetType() == typeof(string))
						{
							setHangerData(decodeNum[0]*1000+decodeNum[1], objData.ToString() + value);
						}
					}
					else //置き換え
					{
						if (objData.GetType() == typeof(long))
						{
							if (checkNumericalValueString(value))
							{
								setHangerData(decodeNum[0]*1000+decodeNum[1], long.Parse(value));
							}
						}
						else if (objData.GetType() == typeof(float))
						{
							if (checkNumericalValueString(value))
							{
								setHangerData(decodeNum[0]*1000+decodeNum[1], float.Parse(value));
							}
						}
						else if (objData.GetType() == typeof(string))
						{
							setHangerData(decodeNum[0]*1000+decodeNum[1], value);
						}
					}
				}
			}
				break;
			// The body is a setJsonValue-style path such as "stats.hp", read from dict and written
			// back with the same add and replace rules as for "*J(".
			case 2: //json
			{
				//データの加算
				object objData = getJsonValue(dict, objkey);
				if (objData == null)
				{
					break;
				}
				if (fAdd)
				{
					if (checkNumericalValueString(value))
					{
						if (objData.GetType() == typeof(int))
						{
							setJsonValue(dict, objkey, int.Parse(value)+(int)objData);
						}
						else if (objData.GetType() == typeof(long))
						{
							setJsonValue(dict, objkey, long.Parse(value)+(long)objData);
						}
						else if (objData.GetType() == typeof(float))
						{
							setJsonValue(dict, objkey, float.Parse(value)+(float)objData);
						}
						else if (objData.GetType() == typeof(double))
						{
							setJsonValue(dict, objkey, double.Parse(value)+(double)objData);
						}
						else if (objData.GetType() == typeof(string))
						{
							setJsonValue(dict, objkey, objData.ToString() + value);
						}
					}
				}
				else //置き換え
				{
					if (objData.GetType() == typeof(int))
					{
						if (checkNumericalValueString(value))
						{
							setJsonValue(dict, objkey, int.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(long))
					{
						if (checkNumericalValueString(value))
						{
							setJsonValue(dict, objkey, long.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(float))
					{
						if (checkNumericalValueString(value))
						{
							setJsonValue(dict, objkey, float.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(double))
					{
						if (checkNumericalValueString(value))
						{
							setJsonValue(dict, objkey, double.Parse(value));
						}
					}
					else if (objData.GetType() == typeof(string))
					{
						setJsonValue(dict, objkey, value);
					}
				}
			}
				break;
			default:
				break;
			}
		}
	}

	//リファレンスデータを変換して返す
	public override string convertReferenceText(Dictionary<string, object> dict, string key)
	{
		// Expands every reference in key, then evaluates the result as left-to-right arithmetic
		// and returns the new text, or null for a null or empty key. Each pass replaces the
		// earliest reference with the text of its value, or removes it when no value is found, and
		// then starts again on the new string. This stops when no marker is left or when the
		// earliest marker lacks a closing ")" or has an empty body; that marker and the rest of
		// the text then stay as they are.
		if (key == null || key.Length == 0)
		{
			return null;
		}
		
		//リファレンス表記の捜索＋変換
		for (; ;)
		{
			int first  = 10000;
			int selKey = -1;
			// Besides the three reference markers this recognises "UTC(", "UTH(" and "UTN("; the
			// index into this array is the case number in the switch below.
			string[] selword = {
				"*J(", 
				"*D(", 
				"*JL(",
				"UTC(", //Unix時間(UTC)
				"UTH(", //Unix時間(ハング)
				"UTN(", //Unix時間(ハング/階層)
			};
			
			for (int i=0; i<selword.Length; ++i)
			{
				int ret = checkWord(key, new string[]{selword[i]});
				if (ret == -1)
				{
					continue;
				}
				
				if (first > ret)
				{
					first = ret;
					selKey = i;
				}
			}
			if (selKey == -1)
			{
				break;
			}
			
			//括弧の場所を検索
			int second = -1;
			char[] s = key.ToCharArray();
			int count = 0;
			// Same nesting count as in setReferenceObject, with the three time markers also
			// opening a level.
			for (int i=0; i<s.Length; ++i)
			{
				//リファレンスチェック
				if (s[i] == 'U' && s[i+1] == 'T')
				{
					if (s[i+2] == 'C' && s[i+3] == '(')
					{
						//括弧内に入る
						++count;
					}
					else if (s[i+2] == 'H' && s[i+3] == '(')
					{
						//括弧内に入る
						++count;
					}
					else if (s[i+2] == 'N' && s[i+3] == '(')
					{
						//括弧内に入る
						++count;
					}
				}
				else if (s[i] == '*')
				{
					if (s[i+1] == 'J' && s[i+2] == '(')
					{
						//括弧内に入る
						++count;
					}
					else if (s[i+1] == 'D' && s[i+2] == '(')
					{
						//括弧内に入る
						++count;
					}
					else if (s[i+1] == 'J' && s[i+2] == 'L' && s[i+3] == '(')
					{
						//括弧内に入る
						++count;
					}
				}
				
				if (s[i] == ')')
				{
					--count;
					if (count == 0)
					{
						second = i;
						break;
					}
					else if (count < 0)
					{
						//対応するカッコがない(文字列終了)
						break;
					}
				}
			}
			
			//括弧内のデータ取得
			if (second - first - selword[selKey].Length > 0)
			{
				//括弧内を取得+変換
				string objkey = key.Substring(first + selword[selKey].Length, second - first - selword[selKey].Length);
				// Recursion resolves nested references innermost first, so the body is final
				// before it selects the value.
				objkey = convertReferenceText(dict, objkey);
				
				//変換前
				string front = key.Substring(0, first);
				
				//変換後
				string back  = key.Substring(second + 1);
				
				//整合したデータを取得
				object objData = null;
				// Picks objData by marker: a dictionary entry, a hanger slot, a JSON path, or a
				// time value. It stays null when nothing suitable is found.
				switch (selKey)
				{
				case 0: //dict
					objData = getDictionaryKeyValue(dict, objkey);
					break;
				case 1: //hanger
				{
					int[] decodeNum = getDataMapNumber(objkey);
					if (decodeNum != null && decodeNum[0] != -1 && decodeNum[1] != -1)
					{
						objData = getHangerData(decodeNum[0]*1000+decodeNum[1]);
						// A hanger value is used only when it is a float, long or string; anything
						// else, including null, counts as not found.
						if (objData != null && 
						    (
							 objData.GetType() == typeof(float) ||
							 objData.GetType() == typeof(long) ||
							 objData.GetType() == typeof(string)
							)
						   )
						{
							//正しいので処理を抜ける
						}
						else //正しくない
						{
							objData = null;
						}
					}
				}
					break;
				case 2: //json
					//Json階層参照
					objData = getJsonValue(dict, objkey);
					break;
				case 3:
					break;
				// For "UTH(" a numeric body n yields getUnixTime(DateTime.Now) - n: with a current
				// value of 1000, the body "400" gives 600. A non-numeric body leaves objData null.
				case 4:
					//Unix時間取得
					if (MainSystemCore.Instance.checkNumericalValueString(objkey))
					{
						//Unix時間(ハング)
						objData = getUnixTime(System.DateTime.Now) - long.Parse(objkey);
					}
					break;
				// For "UTN(" the body is ignored and the current getUnixTime(DateTime.Now) value
				// is inserted.
				case 5:
					//Unix時間
					objData = getUnixTime(System.DateTime.Now);
					break;
				}
				
				// Splices the value's ToString() between the text before the marker and the text
				// after its ")", or joins those two parts when nothing was found. For example,
				// "hp=*J(hp)!" with hp holding 12 becomes "hp=12!".
				if (objData != null)
				{
					key = front + objData.ToString() + back;
				}
				else
				{
					key = front + back;
				}
			}
			else
			{
				//対応するカッコがないのでループから抜ける
				break;
			}
		}
		
		
		//文字列計算
		string result = string.Empty;
		
		// '+', '-' and '*' each take their own slot, and every run of other characters takes one
		// slot. So "10+2" splits into "10", "+", "2". The array has one slot per character.
		string[] writestr = new string[key.Length];
		// calinum is the slot being filled. An operator first closes a pending run, then stores
		// itself and moves on. After the final run is closed below, calinum equals the token
		// count.
		int calinum = 0;
		char[] str = key.ToCharArray();
		bool calNum = false;
		for (int i=0; i<str.Length; ++i)
		{
			if (str[i] == '+' || str[i] == '-' || str[i] == '*') //'\'は、文字列変換で使われてしまうので制限
			{
				if (calNum)
				{
					++calinum;
				}
				writestr[calinum++] = string.Empty + str[i];
				calNum = false;
			}
			else
			{
				if (writestr[calinum] == null)
				{
					writestr[calinum] = string.Empty + str[i];
				}
				else
				{
					writestr[calinum] += str[i];
				}
				calNum = true;
			}
		}
		if (calNum)
		{
			++calinum;
		}
		
		// Evaluation state: flag says prevNum holds a number, arcala is the pending operator (-1
		// none, 0 '+', 1 '-', 2 '*', 3 '/'), and minus marks a sign for the next number. There is
		// no precedence: "2+3*4" gives (2+3)*4 = 20.
		bool flag = false;
		bool minus = false;
		int arcala = -1;
		double prevNum = 0;
		for (int i=0; i<calinum; ++i)
		{
			if (writestr[i].Equals("+"))
			{
				arcala = 0;
			}
			else if (writestr[i].Equals("-"))
			{
				// A '-' is a sign when an operator is already pending or no number precedes it,
				// and subtraction otherwise: "10*-2" gives -20 and "-5+1" gives -4.
				if (arcala != -1)
				{
					minus = true;
				}
				else if (!flag)
				{
					minus = true;
				}
				else
				{
					arcala = 1;
				}
			}
			else if (writestr[i].Equals("*"))
			{
				arcala = 2;
			}
			else if (writestr[i].Equals("/"))
			{
				// The splitter never isolates '/', so this matches only a run consisting of that
				// single character.
				arcala = 3;
			}
			else if (!checkNumericalValueString(writestr[i]))
			{
				//数値以外の場合
				if (flag)
				{
					// Text tokens flush the running number into result, copy themselves and reset
					// all state. Operator tokens are never copied, so "a+b" becomes "ab" and "x+1"
					// becomes "x1".
					result += prevNum;
				}
				result += writestr[i];
				flag = false;
				minus = false;
				arcala = -1;
			}
			else
			{
				//数値計算
				double currentNum = double.Parse(writestr[i]);
				// Numbers are parsed as double, and a sign recorded by a preceding '-' is applied
				// before combining.
				if (minus)
				{
					currentNum = -currentNum;
				}
				minus = false;

				if (flag)
				{
					if (arcala == 0) //+
					{
						prevNum += currentNum;
					}
					else if (arcala == 1) //-
					{
						prevNum -= currentNum;
					}
					else if (arcala == 2) //*
					{
						prevNum *= currentNum;
					}
					else if (arcala == 3) ///
					{
						prevNum /= currentNum;
					}
				}
				else
				{
					// First number after text or at the start: it is taken as is, and any operator
					// still pending from before it is discarded.
					prevNum = currentNum;
				}
				
				arcala = -1;
				flag = true;
			}
		}
		if (flag)
		{
			// Flushes the last number using double's ToString, so a key made only of arithmetic
			// returns just its value: 20.0 prints as "20" and fractions keep their decimals.
			result += prevNum;
		}
		
		return result;
	}

	///////////////////////////////////////////////////////////////////////////
	//データラベルの補完を行う
	public static void datalabelCompensation()
	{
	}

	///////////////////////////////////////////////////////////////////////////
	//リストからのデータの引き抜き
	//対象がリストでない場合は、nullを返す
	//要素数を指定した際に、要素数の使用データがない場合はnullを返す
	public static object pickUpData(List<object> list, int elementNum, string key)
	{
		// Searches a list tree for the value stored under key in a dictionary. elementNum -1 scans
		// the elements in order and stops at the first non-null value. Any other elementNum
		// selects one element, and an index outside the list gives null. Nested lists are searched
		// in full, dictionaries are checked for key, and other element types are ignored.
		if (list == null || key == null || key.Length == 0)
		{
			return null;
		}
		
		object data = null;
		if (elementNum != -1)
		{
			if (elementNum < 0 || elementNum >= list.Count)
			{
				return null;
			}
			
			//リスト内のデータを捜索
			if (list[elementNum].GetType() == typeof(List<object>))
			{
				// A list element is searched completely with -1, whatever elementNum was.
				data = pickUpData((List<object>)list[elementNum], -1, key);
			}
			else if (list[elementNum].GetType() == typeof(Dictionary<string, object>))
			{
				Dictionary<string, object> dict = (Dictionary<string, object>)list[elementNum];
				int findKey = -1;
				int count=0;
				// Compares key with each dictionary key using string.Equals and reads dict[key]
				// only after a match.
				foreach(string k in dict.Keys)
				{
					if (k.Equals(key))
					{
						findKey = count;
						break;
					}
					++count;
				}
				if (findKey != -1)
				{
					data = dict[key];
				}
			}
		}
		else
		{
			for (int i=0; i<list.Count; ++i)
			{
				// The test at the top of each pass ends the scan once an earlier element produced
				// a value; an entry that holds null does not count, so the scan goes on to later
				// elements.
				if (data != null)
				{
					break;
				}
				
				//リスト内のデータを捜索
				if (list[i].GetType() == typeof(List<object>))
				{
					data = pickUpData((List<object>)list[i], -1, key);
				}
				else if (list[i].GetType() == typeof(Dictionary<string, object>))
				{
					Dictionary<string, object> dict = (Dictionary<string, object>)list[i];
					int findKey = -1;
					int count=0;
					foreach(string k in dict.Keys)
					{
						if (k.Equals(key))
						{
							findKey = count;
							break;
						}
						++count;
					}
					if (findKey != -1)
					{
						data = dict[key];
					}
				}
			}
		}
		
		return data;
	}
}
