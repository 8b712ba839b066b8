/*
 * A Unity component that builds the program's core singletons in Awake, hands its inspector
 * settings to MainSystemCore, and afterwards forwards each frame and each application pause, quit
 * and destroy event to them. Awake keeps a fixed order: language, the Fade and MainSystem
 * instances, the HTTP URL, clearing the relation manager and extension commands, the NGUI root,
 * then every setter. Only after those setters run does it call initialize and mark the core as
 * initialized. It then adjusts which AudioListeners are enabled, and Update drives MainSystemCore
 * before RelatingObjectMGR on every frame.
 */
using UnityEngine;

using System;

using BriveRel;

public class Main : MonoBehaviour {
	/// <summary>
	///プロジェクトに環境に合わせて要調整 
	/// </summary>
	public int frameRate = 30;
	public float screenAspect = 1.77778f;
	/// <summary>
	///プロジェクトに環境に合わせて要調整 
	/// </summary>
	public bool fUIRootInit = true;
	/// <summary>
	///制御トレースプリントのデフォルトの投影状態を強制的に有効にするかどうか 
	/// </summary>
	public bool fForcedDefaultProjection = true;
	public string companyName = string.Empty;
	public string productName = string.Empty;
	/// <summary>
	///ロード演出のセッティン状態
	/// </summary>
	public bool fLoadingViewSetting = false;
	/// <summary>
	///ロード演出オブジェクト
	/// </summary>
	public GameObject loadingView;
	/// <summary>
	///ローディングバーオブジェクト
	/// </summary>
	public GameObject loadingBar;
	public LoadingViewType loadingViewType;
	/// <summary>
	///ロゴ画像のセッティング状態
	/// </summary>
	public bool fSplash = false;
	/// <summary>
	///スプラッシュ画像の数
	/// </summary>
	public int splashCount = 0;
	/// <summary>
	///ロゴ画像オブジェクト
	/// </summary>
	public GameObject[] splash;

	/// <summary>
	///初期ロードのセッティング状態
	/// </summary>
	public bool firstLoading = false;
	/// <summary>
	///初期ロードするオブジェクトの数
	/// </summary>
	public int firstLoadingObjectCount = 0;
	/// <summary>
	///初期ロードするオブジェクト
	/// </summary>
	public GameObject[] firstLoadingObject;
	/// <summary>
	///初期ロードのファイル名
	/// </summary>
	public string[] firstLoadingObjectPath;
	/// <summary>
	///動的割り当ての登録状態
	/// </summary>
	public bool dataMap = false;
	public int dataMapObjectCount = 0;
	public GameObject[] dataMapObject;
	/// <summary>
	///登録する名前
	/// </summary>
	public string[] dataMapObjectName;
	/// <summary>
	///テンポラリのオンオフ状態
	/// </summary>
	public bool[] fDataMapObjectTemp;

	/// <summary>
	///バッテリーチェックのセッティング状態
	/// </summary>
	public bool batteryCheckSetting = false;
	/// <summary>
	///チェックの間隔[sec]
	/// </summary>
	public float batteryCheckInterval = 2f;

	/// <summary>
	///制限バッテリーレベル[%]
	/// </summary>
	public float limitBatteryLevel = 10f;
	/// <summary>
	///制限温度[c°]
	/// </summary>
	public float limitTemperature = 50f;

	
	/// <summary>
	/// オーディオポートのセッティング状態
	/// </summary>
	public bool fAudioPortSetting = false;
	/// <summary>
	/// BGMポートの数
	/// </summary>
	public int bgmPortCount = 1;
	/// <summary>
	/// SEポートの数
	/// </summary>
	public int sePortCount = 4;
	/// <summary>
	/// ボイスポートの数
	/// </summary>
	public int voicePortCount = 4;

	private void OnApplicationFocus(bool focusStatus) {

	}
	
	private void OnApplicationPause(bool pauseStatus) {
		// The core keeps the pause state, so the paused and resumed cases both pass through here;
		// only resuming is logged.
		MainSystemCore.Instance.isPause = pauseStatus;
		if(pauseStatus == false) {
			MainSystemCore.debugPrint("main resume");
		}
	}
	
	private void OnApplicationQuit() {
		MainSystemCore.debugPrint("Quit App");
	}
	
	private void initializeNGUI() {
		MainSystemCore.Instance.setNGUI(true);
		GameObject ngui = MainSystemCore.Instance.getNGUIObject;
		if(ngui != null) {
			if(fUIRootInit == true) {
				// The NGUI root is moved 3000 units down and its scale reset. UIRoot is then
				// switched to fixed-size scaling with a manual height of 720.
				ngui.transform.localPosition = new Vector3(0f, -3000f, 0f);
				ngui.transform.localScale = new Vector3(1f, 1f, 1f);
				
				UIRoot uiRoot = ngui.GetComponent<UIRoot>();
				if(uiRoot != null) {
					uiRoot.scalingStyle = UIRoot.Scaling.FixedSize;
					if(uiRoot.manualHeight != 720) {
						uiRoot.manualHeight = 720;
					}
				}
			}
		}
	}
	
	private void Awake() {
		FileSystem.Instance.initializeLanguage();
		
		Fade.createInstance();
		
		MainSystem.createInstance();
		BriveRel.MainSystemCore.Instance.initializeHttpURL();
		
		RelatingObjectMGR.Instance.clear();

		OtherObjectActionCore.clearExtensionCommand();

		initializeNGUI();
				
		MainSystemCore.Instance.setMain(this);
		MainSystemCore.Instance.setMainObject(gameObject);
		MainSystemCore.Instance.setCompanyName(companyName);
		MainSystemCore.Instance.setProductName(productName);
		
		// On the Windows Phone 8 player the inspector value is overridden, so the core always gets
		// 30 there.
		if(Application.platform == RuntimePlatform.WP8Player) {
			frameRate = 30;
		}
		MainSystemCore.Instance.setFrameRate(frameRate);
		MainSystemCore.Instance.setScreenAspect(screenAspect);

		MainSystemCore.Instance.setSplashObject(splash);

		MainSystemCore.Instance.setFirstLoadingObject(firstLoadingObject);
		MainSystemCore.Instance.setDataMapObject(dataMapObjectName, fDataMapObjectTemp);

		MainSystemCore.Instance.setLoadingObjectView(loadingView);
		MainSystemCore.Instance.setLoadingViewType(loadingViewType);
		MainSystemCore.Instance.setLoadingBarObject(loadingBar);

		// Called after all the setters above so that the splash, loading and data-map objects are
		// already handed over when initialization runs.
		MainSystemCore.Instance.initialize(false);
		
		MainSystemCore.Instance.setInitialize(true);
		
		// オーディオリスナーが無い場合や複数有効な場合に一つだけ有効にする
		AudioListener[] listeners = FindObjectsOfType<AudioListener>();
		if(listeners != null) {
			// With no listener found, the first direct child named "Audio2D" that carries an
			// AudioListener is activated and that listener is enabled. Earlier children with that
			// name but no listener are still activated.
			if(listeners.Length == 0) {
				int idx;
				for(idx = 0; idx < transform.childCount; idx++) {
					GameObject childObject = transform.GetChild(idx).gameObject;
					if(childObject == null) {
						continue;
					}
					if(childObject.name.Equals("Audio2D") == false) {
						continue;
					}
					childObject.SetActive(true);
					AudioListener listener = childObject.GetComponent<AudioListener>();
					if(listener != null) {
						listener.enabled = true;
						break;
					}
				}
			} else {
				int enableCount = 0;
				int idx;
				for(idx = 0; idx < listeners.Length; idx++) {
					if(listeners[idx].enabled == false) {
						continue;
					}
					enableCount++;
				}		
				// This is false only when there is a single listener and it is enabled; every
				// other mix is rewritten below.
				if(enableCount == 0 || enableCount > 1 || (enableCount == 1 && listeners.Length > 1)) {
					bool fHit = false;
					// Worked case: listeners "Audio2D" (enabled) and "Cam" (disabled) give
					// enableCount 1 with Length 2. "Audio2D" is disabled and "Cam" becomes the one
					// enabled listener.
					for(idx = 0; idx < listeners.Length; idx++) {
						if(listeners[idx].name.Equals("Audio2D") == true) {
							listeners[idx].enabled = false;
							// A lone "Audio2D" listener is switched off and straight back on, so
							// it stays the active listener.
							if(listeners.Length == 1) {
								listeners[idx].enabled = true;
							}
							continue;
						}
						// The first listener in array order not named "Audio2D" stays enabled, and
						// every later one is turned off.
						if(fHit == false) {
							fHit = true;
							listeners[idx].enabled = true;
							continue;
						}
						listeners[idx].enabled = false;
					}
				}
			}
		}
	}
	
	private void Start() {
		// The input system is ended at the very start of the scene.
		InputSystem.Instance.end();
		
		if(Application.isMobilePlatform == false) {
			string part = FileSystem.Instance.getDevelopDataScenarioFolderPath;
			
			part = FileSystem.Instance.getDevelopDataMacroFolderPath;
			
			part = FileSystem.Instance.getDevelopDataListFolderPath;
			
			part = FileSystem.Instance.getDevelopDataPictureFolderPath;
			part += "";
		}
	}
	
	private void OnDestroy() {
		// Releases the core when this object goes away, so the core is not disposed of while this
		// component still exists.
		MainSystemCore.Instance.dispose();
	}
	
	private void Update() {
		// The core runs before the relation manager within each frame.
		MainSystemCore.Instance.execute();
		RelatingObjectMGR.Instance.execute();
	}
}
