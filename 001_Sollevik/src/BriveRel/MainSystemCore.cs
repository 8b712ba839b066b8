/*
 * Holds a singleton that runs app start-up and the per-frame loop for a Unity scene. Setup callers
 * pass in the main object, frame rate, screen aspect, splash list and first loading list. Each of
 * those setters sets one bit of prepFlag, and initialize does its camera, fade, splash and loading
 * setup only once all five bits are set. After that, execute is called each frame: it plays the
 * splash objects one by one, then steps a small loading state machine, then updates the device,
 * camera, fade and input helpers. Scene changes are kept in a history array that backScene pops,
 * and the file, fade, loading and data-map behaviour depends on overrides of the virtual hooks,
 * whose base versions return false, -1, null or zero, or do nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Util;

using BattleServer.Shared.UnityWrap;

namespace BriveRel
{
    /// <summary>
    /// Used as one shared instance reached through Instance; the static members (getUnixTime, debug
    /// printing, sceneChageCount) work without it.
    /// </summary>
    public class MainSystemCore
    {
        public const string libraryName = "BriveRel";
		
        public const string SECURITY_KEY_FILE = "/Security/Resources/securityKey.bytes";
        public const string SECURITY_KEY_RES_FILE = "securityKey";

        /// <summary>
        /// Null until createInstanceCore runs. initialize and execute call some virtual hooks
        /// through Instance rather than through this object, so those calls reach whichever
        /// instance was created last.
        /// </summary>
        protected static MainSystemCore instance = null;

        public static MainSystemCore Instance {
            get { return instance; }
        }

        /// <summary>
        /// Each call replaces the previous instance outright, so its scene history, prepFlag and
        /// splash state are discarded with it.
        /// </summary>
        public static void createInstanceCore()
        {
            instance = new MainSystemCore();
        }

        private static System.DateTime UNIX_EPOCH = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        /// <summary>
        /// Converts to UTC first, so a local-kind time is shifted by the machine's offset, then
        /// counts seconds since the epoch. The long cast truncates toward zero: 90.9 seconds past
        /// the epoch gives 90, and 90.9 seconds before it gives -90.
        /// </summary>
        public static long getUnixTime(System.DateTime targetTime)
        {
            targetTime = targetTime.ToUniversalTime();
            TimeSpan elapsedTime = targetTime - UNIX_EPOCH;

            return (long)elapsedTime.TotalSeconds;
        }

        public bool fInitialize = false;

		private string title = "TEST";

        public bool getInitialize
        {
            get { return fInitialize; }
        }
        public void setInitialize(bool flag)
        {
            fInitialize = flag;
        }

        /// <summary>
        /// The base loader hooks report no list match, no load running and zero progress, and the
        /// load calls do nothing. setLoadingObject and execute read isObjectLoad and
        /// getObjectLoadProgress to drive loadingProcessNum, so with these defaults a started load
        /// leaves state 1 on its first frame there.
        /// </summary>
        public virtual bool checkListObject(GameObject obj)
        {
            return false;
        }

        public virtual bool isObjectLoad()
        {
            return false;
        }
        public virtual float getObjectLoadProgress()
        {
            return 0f;
        }
        public virtual void setObjectLoad(GameObject obj, int fPosref, Transform traref, GameObject caller = null)
        {

        }
        public virtual void setObjectLoad(GameObject[] obj, int fPosref, Transform traref, GameObject caller = null)
        {

        }
        public virtual void initializeObjectLoad()
        {

        }
        /// <summary>
        /// Started as a coroutine in execute state 0 through CoroutineWrapper, hosted by the main
        /// MonoBehaviour; the base version yields once and ends.
        /// </summary>
        public virtual IEnumerator executeObjectLoad()
        {
            yield return null;
        }

        /// <summary>
        /// initializeHttpURL builds its file paths from this value. The base returns null, which
        /// string concatenation treats as empty, so the path then begins with two slashes.
        /// </summary>
        public virtual string getLibraryFolderName()
        {
            return null;
        }

        public virtual string getFilePath(string fileName, PathType type)
        {
            return null;
        }
        public virtual string[] getFilesPath(PathType type, string extension = "", string folder = "")
        {
            return null;
        }
        public virtual string[] getFilesPath(string path, string extension = "", string folder = "")
        {
            return null;
        }
        /// <summary>
        /// The storage hooks default to ExtStorage. The base versions report no file, read null and
        /// write nothing, so initializeHttpURL finds no data unless readFile is overridden.
        /// </summary>
        public virtual bool hasFile(string fileName, PathType pathType = PathType.ExtStorage)
        {
            return false;
        }
		public virtual bool hasDirectory(string dirName, PathType pathType = PathType.ExtStorage)
        {
            return false;
        }
        public virtual void writeFile(string fileName, byte[] buff, PathType pathType = PathType.ExtStorage)
        {

        }
        public virtual void writeFile(string fileName, byte[] buff, int offset, int size, PathType pathType = PathType.ExtStorage)
        {

        }
        public virtual byte[] readFile(string fileName, PathType pathType = PathType.ExtStorage)
        {
            return null;
        }

        public virtual void setLanguage(int label)
        {

        }
        public virtual bool checkLanguageKeyWord(string fileName)
        {
            return false;
        }
        public virtual GameObject readResourceGameObject(string fileName)
        {
            return null;
        }
        public virtual int checkWord(string str, string[] word)
        {
            return -1;
        }

        public virtual void deleteFile(string fileName, PathType pathType = PathType.ExtStorage)
        {

        }

        /// <summary>
        /// Filled by initializeHttpURL. There are httpURLSize pairs, with the label and URL of a
        /// pair at the same index, and an entry is null where the file held NULL. usedNumber is
        /// read from a second file and is 0 when that file cannot be read.
        /// </summary>
        public int httpURLSize = 0;
        public string[] httpURL = null;
        public string[] httpURLlabel = null;
        public int usedNumber = 0;

        /// <summary>
        /// Reads a comma-separated text of label,URL pairs from InStorage and splits it character
        /// by character into the two parallel arrays, then reads usedNumber from a second file.
        /// </summary>
        public void initializeHttpURL()
        {
            // Runs once, because a non-zero size means the table is already built. If the file
            // yields no pairs the size stays 0, and the next call reads the file again.
            if (httpURLSize != 0)
            {
                return;
            }
            byte[] buff = readFile("/"+getLibraryFolderName()+"/Menu/Resources/httpURL.txt", PathType.InStorage);
            if(buff != null)
            {
                string str = System.Text.Encoding.UTF8.GetString(buff, 0, buff.Length);
                char[] ch = str.ToCharArray();
                int num = 0;

                // Each pair ends with one comma after the label and one after the URL, so the pair
                // count is commas / 2 in integer division. For "a,u1,b,u2," the 4 commas give 2
                // pairs; without the trailing comma, 3 commas give 1 pair and the second pair is
                // dropped.
                for(int i=0; i<ch.Length; i++)
                {
                    if(ch[i] == ',')
                    {
                        num++;
                    }
                }
                num /= 2;
                httpURLSize = num;
                httpURLlabel = new string[httpURLSize];
                httpURL = new string[httpURLSize];
                // num now counts fields: even values fill the label and odd values fill the URL of
                // pair num/2.
                num = 0;

                for (int i = 0; i < ch.Length; i++)
                {
                    // Stops once every counted pair is filled, so any text after the last counted
                    // comma is ignored.
                    if (num / 2 >= httpURLSize)
                    {
                        break;
                    }
                    if (ch[i] == ',')
                    {
                        // A comma closes the current field, and a field whose whole text is NULL
                        // is stored as null.
                        if ((num & 1) == 0)
                        {
                            if (httpURLlabel[num / 2].Equals("NULL"))
                            {
                                httpURLlabel[num / 2] = null;
                            }
                        }
                        else
                        {
                            if (httpURL[num / 2].Equals("NULL"))
                            {
                                httpURL[num / 2] = null;
                            }
                        }
                        num++;
                        continue;
                    }

                    // Appends one character at a time, and the first character starts the string
                    // from empty.
                    if ((num & 1) == 0)
                    {
                        if (httpURLlabel[num / 2] == null)
                        {
                            httpURLlabel[num / 2] = "";
                        }
                        httpURLlabel[num / 2] += ch[i];
                    }
                    else
                    {
                        if (httpURL[num / 2] == null)
                        {
                            httpURL[num / 2] = "";
                        }
                        httpURL[num / 2] += ch[i];
                    }
                }

                usedNumber = 0;

                // This file is read only when the URL file was read. int.Parse throws on text that
                // is not a plain integer, so the file must hold just the number.
                buff = readFile("/" + getLibraryFolderName() + "/Menu/Resources/httpURLUsed.txt", PathType.InStorage);
                if(buff != null)
                {
                    str = System.Text.Encoding.UTF8.GetString(buff, 0, buff.Length);
                    if(str != null)
                    {
                        usedNumber = int.Parse(str);
                    }
                }
            }
        }

        private int frameRate = 30;
        public float AutoPlaySpeedSec
        {
            get;
            set;
        }

        /// <summary>
        /// The base fade hooks do nothing and report no fade object, FadeMode.None and zero
        /// strength. initialize, execute and backScene call them to fade in, hold, fade out, quit
        /// or change scene, so those steps take effect only through an override.
        /// </summary>
        public virtual void setFadeObject(GameObject obj)
        {

        }
        public virtual GameObject getFadeObject
        {
            get { return null; }
        }
        public virtual void setFadeColor(Color color)
        {

        }
        public virtual void clearFadeColor()
        {

        }
        public virtual void setFadeSpeed(float speed)
        {

        }
        public virtual void startFade(FadeMode mode)
        {

        }
        public virtual void setFadeSceneChangeName(string name)
        {

        }
        public virtual FadeMode getFadeStatus
        {
            get { return FadeMode.None; }
        }
        public virtual void setFadeQuit(bool flag)
        {

        }
        public virtual float getFadePow
        {
            get { return 0f; }
        }
        public virtual void cancelFade()
        {

        }
        public virtual void executeFade()
        {

        }

        /// <summary>
        /// The base data-map hooks report nothing initialized, no match (-1), zero counts and null
        /// data, and the setters do nothing. initialize passes the arrays from setDataMapObject to
        /// initializeDataMapObjectHangar.
        /// </summary>
        public virtual bool isInitializeDataMapObjectHangar()
        {
            return false;
        }
        public virtual void initializeDataMapObjectHangar(string[] obj, bool[] flag)
        {

        }
        public virtual int hasDataMapObject(string name)
        {
            return -1;
        }
        public virtual int getDataMapObjectHangarCount()
        {
            return 0;
        }
        public virtual object getHangerData(int num)
        {
            return null;
        }
        public virtual void setHangerData(int num, object obj)
        {

        }
        public virtual void setTemporary(bool flag)
        {

        }
        public virtual void setInstanceOnAwake(bool flag)
        {

        }
        public virtual void setSceneDelivery(bool flag)
        {

        }
        public virtual void initializeDataMapObjectCreator(int dataCount = 0)
        {

        }
        public virtual void createDataMapObjectCreator(string objectName)
        {

        }
        public virtual int getDataMapObjectCount
        {
            get { return 0; }
        }

        public virtual void setNGUI(bool flag)
        {

        }

        protected bool fNGUI = false;
        public bool isNGUI
        {
            get { return fNGUI; }
        }

        private GameObject nguiObj = null;
        public GameObject getNGUIObject
        {
            get { return nguiObj; }
        }
        public void setNGUIObject(GameObject obj)
        {
            nguiObj = obj;
        }

        private int NGUIDifferenceWidth = 0;
        public void setNGUIDifferenceWidth(int w)
        {
            NGUIDifferenceWidth = w;
        }
        public int getNGUIDifferenceWidth {
            get { return NGUIDifferenceWidth; }
        }

        private GameObject nguiMessageObj = null;
        public GameObject getNGUIMessageObject
        {
            get { return nguiMessageObj; }
        }
        public void setNGUIMessageObject(GameObject obj)
        {
            nguiMessageObj = obj;
        }

        /// <summary>
        /// The MonoBehaviour that hosts the loading coroutine in execute state 0; set it through
        /// setMain before any load starts.
        /// </summary>
        protected MonoBehaviour main = null;
        private GameObject mainObject = null;

        /// <summary>
        /// Position of the Fade object found in initialize. Each splash is placed there with z
        /// lowered by 0.1 more than the one before, so a fade at z 0 puts the first splash at -0.1
        /// and the second at -0.2.
        /// </summary>
        private Vector3 fadeVec = new Vector3();

        /// <summary>
        /// Loading state: -1 idle, 0 load requested, 1 loading (the view shows after 0.5 s), 2
        /// finishing. isLoading is true for any value other than -1.
        /// </summary>
        private int loadingProcessNum = -1;

        /// <summary>
        /// execute skips the whole frame while this is false; getSecurityStatus reports it.
        /// </summary>
        private bool fSecurity = true;
        private bool fPause = false;
        private bool fGPGS = false;
        private bool fQuit = false;

        /// <summary>
        /// currentSplashCount is the index of the splash now showing. Once it reaches splashCount
        /// the splash phase is over, and execute moves on to loading.
        /// </summary>
        private int splashCount = 0;
        private int currentSplashCount = 0;
        private float screenAspect = 0.75f;

        private GameObject[] splash = null;
        private GameObject splashObj = null;

        private GameObject[] firstLoadingObject = null;

        private string[] dataMapObjectName;
        private bool[] fDataMapObjectTemp;

        /// <summary>
        /// AudioSources of the current splash; playback of the first one decides when that splash
        /// ends.
        /// </summary>
        private AudioSource[] sprashAudio = null;

        /// <summary>
        /// The view and the bar are each stored twice by their setters. execute works through the
        /// Obj copies and dispose leaves them set.
        /// </summary>
        private GameObject loadingView = null;
        private GameObject loadingViewObj = null;

        private GameObject loadingBar = null;
        private GameObject loadingBarObj = null;

        public string UI_CAMERA_NAME = "UICamera";

        private string companyName = string.Empty;
        public string getTitle {
            get { return title; }
        }

        private string productName = string.Empty;

        private int bgmPortCount = 1;
        private int sePortCount = 4;
        private int voicePortCount = 4;

        private LoadingViewType loadingViewType;

        /// <summary>
        /// Setup bits: 0x01 main object named Main, 0x02 frame rate, 0x04 aspect, 0x08 splash list,
        /// 0x10 first loading list. initialize proceeds only when the value is 0x1F.
        /// </summary>
        private int prepFlag = 0;

        /// <summary>
        /// Seconds spent in loading state 1, counted from state 0; the loading view appears once
        /// this passes 0.5.
        /// </summary>
        private float loadingWaitCurrentTime = 0f;
        private bool fadeCancel;

        /// <summary>
        /// Scratch state for the loading text animation. WorkCount is its step (0 captures the
        /// text, 1 animates), WorkStr holds the original text, WorkTime is the time since the last
        /// dot, and WorkVal[0] is the dot count or the last shown progress.
        /// </summary>
        private int loadingViewWorkCount = 0;
        private string loadingViewWorkStr = null;
        private float loadingViewWorkTime = 0f;
        private float[] loadingViewWorkVal = new float[10];

        /// <summary>
        /// Size of the last decoded image before padding; getCreateTextureNativeSize hands it out
        /// once and then zeroes it.
        /// </summary>
        private Vector2 textureNativeSize = new Vector2(0, 0);

        /// <summary>
        /// Set by activeModalDialog and cleared at the end of each execute, so it covers only one
        /// frame.
        /// </summary>
        private bool fActiveModalDialog = false;

        /// <summary>
        /// entrySceneName is the scene active at the first initialize. beforeSceneName is a stack
        /// of scenes left behind, with beforeSceneNameCount entries and room for 100.
        /// </summary>
        private string entrySceneName = null;
        private string[] beforeSceneName = new string[100];
        /// <summary>
        /// Counts scene changes made by sceneChange. It is static, so it survives dispose and a new
        /// instance. initialize fades in only when this is non-zero, so the very first scene does
        /// not fade in.
        /// </summary>
        public static int sceneChageCount = 0;
        private int beforeSceneNameCount = 0;

        private static bool fDebugMessage = false;

        /// <summary>
        /// Starting at 1 makes the search run on the first frame the main camera is missing or
        /// inactive.
        /// </summary>
        private float checkTime = 1f;
        /// <summary>
        /// While the main camera is missing or inactive, searches at most about once per second for
        /// the first non-orthographic camera and hands it to MainCameraMGR.
        /// </summary>
        public virtual void cameraCheck()
        {
            if (MainCameraMGR.Instance.getObject() == null || !MainCameraMGR.Instance.getObject().activeInHierarchy)
            {
                checkTime += Time.deltaTime;
                if (checkTime >= 1f)
                {
                    checkTime = 0f;
                    Camera[] camera = MonoBehaviour.FindObjectsOfType<Camera>();
                    if (camera != null)
                    {
                        for (int i = 0; i < camera.Length; i++)
                        {
                            if (camera[i].orthographic)
                            {
                                continue;
                            }
                            MainCameraMGR.Instance.initialize(camera[i].gameObject);
                            // Resetting to 1 after a hit means the next loss of the camera is
                            // handled on its first frame instead of after a one-second wait.
                            checkTime = 1f;
                            break;
                        }
                    }
                }
            }
        }

        public virtual object getUIRoot(GameObject obj)
        {
            return null;
        }

        public virtual Camera getObjectProjectionCameraNGUI(GameObject obj)
        {
            return null;
        }

        /// <summary>
        /// Walks up the parent chain from obj, checking obj itself first, and returns the first
        /// Camera component found. Returns null when obj is null or no object in the chain has a
        /// camera.
        /// </summary>
        public Camera getObjectProjectionCameraUI(GameObject obj)
        {
            if(obj == null)
            {
                return null;
            }
            Camera camera = obj.GetComponent<Camera>();
            if(camera != null)
            {
                return camera;
            }
            if(obj.transform.parent == null)
            {
                return null;
            }
            return getObjectProjectionCameraUI(obj.transform.parent.gameObject);
        }

        public virtual Camera getObjectProjectionCamera(GameObject obj)
        {
            return null;
        }

        public virtual bool isNGUICamera(Camera camera)
        {
            return false;
        }

        public float getScreenAspect
        {
            get { return screenAspect; }
        }

        public bool isPause
        {
            get { return fPause; }
            set { fPause = value; }
        }

        public bool isGPGS
        {
            get { return fGPGS; }
        }

        public bool isQuit
        {
            get { return fQuit; }
        }

        /// <summary>
        /// Only raises fQuit. execute quits the application on its next frame unless GPGS mode is
        /// on; in that mode the flag stays set and execute does not act on it.
        /// </summary>
        public void demandQuit()
        {
            if (fQuit)
            {
                return;
            }
            fQuit = true;
        }

        public void setLoadingViewType(LoadingViewType type)
        {
            loadingViewType = type;
        }

        public bool getSecurityStatus()
        {
            return fSecurity;
        }

        public void setCompanyName(string name)
        {
            companyName = name;
        }

        public void setProductName(string name)
        {
            productName = name;
        }

        /// <summary>
        /// Bit 0x01 is set only when the object is non-null and named exactly Main. Any other
        /// object clears the bit, which stops initialize from doing its full setup.
        /// </summary>
        public void setMainObject(GameObject obj)
        {
            mainObject = obj;
            if (mainObject != null && mainObject.name.Equals("Main"))
            {
                prepFlag |= 0x01;
            }
            else
            {
                prepFlag &= ~0x01;
            }
        }

        /// <summary>
        /// Clamped to 15..60, so 10 becomes 15 and 120 becomes 60.
        /// </summary>
        public void setFrameRate(int val)
        {
            frameRate = val;

            if (frameRate < 15)
            {
                frameRate = 15;
            }
            if (frameRate > 60)
            {
                frameRate = 60;
            }

            prepFlag |= 0x02;
        }

        /// <summary>
        /// Values outside (0, 2] fall back to 0.75: 2.0 is kept, while 0 or 2.5 become 0.75.
        /// initialize passes the result to DeviceInfo as the standard aspect.
        /// </summary>
        public void setScreenAspect(float val)
        {
            screenAspect = val;

            if (screenAspect <= 0f || screenAspect>2f)
            {
                screenAspect = 0.75f;
            }

            prepFlag |= 0x04;
        }

        /// <summary>
        /// A null array still sets the bit but leaves splashCount at its old value.
        /// </summary>
        public void setSplashObject(GameObject[] obj)
        {
            splash = obj;
            if(splash != null)
            {
                splashCount = splash.Length;
            }
            prepFlag |= 0x08;
        }

        /// <summary>
        /// The bit is set even for a null or empty array; initialize then starts no load.
        /// </summary>
        public void setFirstLoadingObject(GameObject[] obj)
        {
            firstLoadingObject = obj;
            prepFlag |= 0x10;
        }

        /// <summary>
        /// Stored for initialize, which passes both arrays on; this setter sets no prepFlag bit.
        /// </summary>
        public void setDataMapObject(string[] obj, bool[] flag)
        {
            dataMapObjectName = obj;
            fDataMapObjectTemp = flag;
        }

        public void setLoadingObjectView(GameObject obj)
        {
            loadingView = obj;
            loadingViewObj = obj;
        }

        public void setLoadingBarObject(GameObject obj)
        {
            loadingBar = obj;
            loadingBarObj = obj;
        }

        public void setMain(MonoBehaviour obj)
        {
            main = obj;
        }

        /// <summary>
        /// Clears the helper managers and resets the start-up state, including prepFlag, so all
        /// five setters must run again before initialize does its full setup. Scene history,
        /// entrySceneName, currentSplashCount and the loading view objects are kept.
        /// </summary>
        public void dispose()
        {
            // GameObjectMGR is cleared under the current device name, so this must run before the
            // name is nulled two lines below.
            GameObjectMGR.Instance.clear(DeviceInfo.Instance.getDeviceName);
            MainCameraMGR.Instance.clear();
            DeviceInfo.Instance.setDeviceName(null);

            mainObject = null;
            frameRate = 30;
            screenAspect = 0.75f;
            splashCount = 0;
            splash = null;
            splashObj = null;
            firstLoadingObject = null;
            fadeVec = new Vector3();
            sprashAudio = null;

            prepFlag = 0;
            loadingProcessNum = -1;
        }

        public void activeModalDialog()
        {
            fActiveModalDialog = true;
        }
        public string getEntrySceneName {
            get { return entrySceneName; }
        }

        /// <summary>
        /// Loads a scene and keeps a back history. An empty or null name, or the name of the scene
        /// already active, is ignored and leaves the history untouched.
        /// </summary>
        public void sceneChange(string name)
        {
            if (name == null || name.Length == 0)
            {
                return;
            }
            if (Application.loadedLevelName.Equals(name))
            {
                return;
            }

            // Going to the entry scene empties the history, and going to the scene on top of the
            // history pops it, so moving back and forth does not grow the stack. Example: with
            // entry A, A to B pushes A; B to C pushes B; C to B pops B and then pushes C, leaving
            // A, C.
            if (entrySceneName != null && entrySceneName.Equals(name))
            {
                beforeSceneNameCount = 0;
            }
            else
            {
                if (beforeSceneNameCount > 0 && name.Equals(beforeSceneName[beforeSceneNameCount - 1]))
                {
                    beforeSceneNameCount--;
                }
            }

            // Pushes the scene being left.
            beforeSceneName[beforeSceneNameCount] = Application.loadedLevelName;
            beforeSceneNameCount++;

			// Uses the async loader only when HasProLicense is true, and the blocking one
			// otherwise. Either way the count below rises before the new scene has loaded.
			if (Application.HasProLicense ()) {
				Application.LoadLevelAsync (name);
			} else {
				Application.LoadLevel (name);
			}

            sceneChageCount++;
        }

        /// <summary>
        /// Always starts a fade out first. With no usable history, no entry scene, or while on the
        /// entry scene, it asks the fade to quit. Otherwise it pops the last scene and hands its
        /// name to setFadeSceneChangeName; it does not call sceneChange, so nothing is pushed here.
        /// </summary>
        public void backScene()
        {
            startFade(FadeMode.Out);

            if (beforeSceneNameCount <= 0 || beforeSceneName[beforeSceneNameCount - 1] == null || entrySceneName==null || Application.loadedLevelName.Equals(entrySceneName))
            {
                setFadeQuit(true);
            }
            else
            {
                beforeSceneNameCount--;
                setFadeSceneChangeName(beforeSceneName[beforeSceneNameCount]);
            }
        }

        /// <summary>
        /// Hands obj to the loader hook, then reads the progress. A progress of 0 puts loading in
        /// state 0 and resets the wait timer, so execute starts the load next frame; 1 or more
        /// marks loading idle; anything between leaves the current state alone.
        /// </summary>
        public void setLoadingObject(GameObject[] obj, int fPosref, Transform traref, GameObject caller = null)
        {
            if (obj == null || obj.Length == 0)
            {
                return;
            }

            setObjectLoad(obj, fPosref, traref, caller);

            if (getObjectLoadProgress() == 0f)
            {
                loadingWaitCurrentTime = 0f;
                loadingProcessNum = 0;
            }
            else
            {
                if (getObjectLoadProgress() >= 1f)
                {
                    loadingProcessNum = -1;
                }
            }
        }

        /// <summary>
        /// Only null is filtered here; the overload it calls rejects an empty array.
        /// </summary>
        public void setLoadingObject(GameObject[] obj, GameObject caller = null)
        {
            if(obj == null)
            {
                return;
            }
            setLoadingObject(obj, 0, null, caller);
        }

        public bool isLoading() {
            if (loadingProcessNum == -1)
            {
                return false;
            }
            return true;
        }

        public void setFadeCancel(bool flag)
        {
            fadeCancel = flag;
        }

        /// <summary>
        /// Returns the native size from the last createTexture and zeroes it, so a second call
        /// returns 0,0.
        /// </summary>
        public Vector2 getCreateTextureNativeSize()
        {
            Vector2 val = textureNativeSize;

            textureNativeSize.x = 0;
            textureNativeSize.y = 0;

            return val;
        }

        /// <summary>
        /// Decodes image bytes and pads the result to power-of-two sizes of at least 16.
        /// Example: 300x100 becomes 512x128. Null or empty input gives null and a zero native size.
        /// </summary>
        public Texture2D createTexture(byte[] buff)
        {
            textureNativeSize.x = 0;
            textureNativeSize.y = 0;

            if (buff == null || buff.Length == 0)
            {
                return null;
            }

            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(buff);

            // An 8x8 decoded result returns null; the native size is set only after this check, so
            // it stays 0,0.
            if (texture.width == 8 && texture.height == 8)
            {
                return null;
            }

            textureNativeSize.x = texture.width;
            textureNativeSize.y = texture.height;

            // NextPowerOfTwo is the fallback for sizes above 2048, where the loops below find no
            // match, so a width of 3000 becomes 4096.
            int w = Mathf.NextPowerOfTwo(texture.width);
            int h = Mathf.NextPowerOfTwo(texture.height);

            // Picks the smallest of 16, 32, ..., 2048 that holds the size, so small images are
            // padded up too: a width of 10 becomes 16.
            for (int i = 4; i < 12; i++)
            {
                if (texture.width <= (1 << i))
                {
                    w = (1 << i);
                    break;
                }
            }
            for (int i = 4; i < 12; i++)
            {
                if (texture.height <= (1 << i))
                {
                    h = (1 << i);
                    break;
                }
            }

            // Only images whose size changed are copied, so a 256x256 image is returned as
            // decoded. The copy reads the source at each target pixel, and Apply then uploads the
            // result.
            if (w != texture.width || h != texture.height)
            {
                Texture2D orgTexture = new Texture2D(w, h);
                for (int y = 0; y < orgTexture.height; y++)
                {
                    for (int x = 0; x < orgTexture.width; x++)
                    {
                        orgTexture.SetPixel(x, y, texture.GetPixel(x,y));
                    }
                }
                orgTexture.Apply();
                texture = orgTexture;
            }

            return texture;
        }

        /// <summary>
        /// Runs once per scene after the setters. gpgs selects whether execute may quit the
        /// application.
        /// </summary>
        public void initialize(bool gpgs=false) {
            // Runs before the prepFlag check, so the loader hook is reset and the entry scene
            // recorded even when setup is incomplete.
            initializeObjectLoad();

            fGPGS = gpgs;

            // Only the first call records the entry scene; later scenes keep the first one.
            if (entrySceneName == null)
            {
                entrySceneName = Application.loadedLevelName;
            }

            // Needs all five setup bits. If any one is missing, the method returns here and leaves
            // cameras, fade, splash and loading untouched.
            if (prepFlag != 0x1F)
            {
                return;
            }

            DeviceInfo.Instance.updateChangeScreen();
            DeviceInfo.Instance.setStandardScreenAspect(screenAspect);
            DeviceInfo.Instance.updateScreenAspect();

            DeviceInfo.Instance.setDeviceName(Application.loadedLevelName);

            // The UI camera is the child of the main object named UI_CAMERA_NAME; UICameraMGR gets
            // null when there is no such child.
            Transform tra = mainObject.transform.FindChild(UI_CAMERA_NAME);
            if (tra != null)
            {
                UICameraMGR.Instance.initialize(tra.gameObject);
            }
            else
            {
                UICameraMGR.Instance.initialize(null);
            }

            GameObject mainCamera = null;
            // The main camera is the first non-orthographic camera that FindObjectsOfType returns,
            // with Camera.main as the fallback if it is not orthographic. The result may still be
            // null.
            Camera[] camera = MonoBehaviour.FindObjectsOfType<Camera>();
            if (camera != null)
            {
                for (int i = 0; i < camera.Length; i++)
                {
                    if (camera[i].orthographic)
                    {
                        continue;
                    }
                    mainCamera = camera[i].gameObject;
                    break;
                }
            }
            if (mainCamera == null)
            {
                if (Camera.main != null)
                {
                    if (!Camera.main.orthographic)
                    {
                        mainCamera = Camera.main.gameObject;
                    }
                }
            }
            MainCameraMGR.Instance.initialize(mainCamera);

            GameObject tmp;
            // Fade setup needs an object named FadeNGUI with a child named Fade, and that child's
            // position becomes the base for splash placement.
            tmp = GameObject.Find("FadeNGUI");
            if (tmp != null)
            {
                if (Instance.getNGUIObject != null)
                {
                    tra = Instance.getNGUIObject.transform;
                }
                else
                {
                    tra = mainObject.transform.FindChild(UI_CAMERA_NAME);
                }
                tmp = tmp.transform.FindChild("Fade").gameObject;
                fadeVec = tmp.transform.position;
                setFadeObject(tmp);
                if (sceneChageCount != 0)
                {
                    startFade(FadeMode.In);
                }
            }

            // Shows the first splash only when none has been shown yet. A null first entry skips
            // the whole splash list.
            if (currentSplashCount == 0 && splashCount > 0)
            {
                if (splash[currentSplashCount] != null)
                {
                    // Holds the fade in Wait while the splash plays; the splash is parented under
                    // the UI camera when that child exists.
                    startFade(FadeMode.Wait);
                    splashObj = GameObjectMGR.Instance.createGameObject(splash[currentSplashCount]);
                    sprashAudio = splashObj.GetComponents<AudioSource>();
                    fadeVec.z -= 0.1f;
                    splashObj.transform.position = fadeVec;
                    tra = mainObject.transform.FindChild(UI_CAMERA_NAME);
                    if (tra != null)
                    {
                        GameObjectMGR.Instance.setParentObject(splashObj, tra.gameObject);
                    }
                }
                else
                {
                    currentSplashCount = splashCount;
                }
            }
            // Called through Instance, so the data map goes to the singleton. initializeObjectLoad
            // runs a second time to reset the loader just before the first loading list is handed
            // over.
            Instance.initializeDataMapObjectHangar(dataMapObjectName, fDataMapObjectTemp);
            initializeObjectLoad();
            setLoadingObject(firstLoadingObject);

            // A load that was just started holds the fade in Wait until loading state 2 fades in.
            // Calling setFadeCancel(true) before this method replaces that with None, once.
            if (loadingProcessNum == 0)
            {
                startFade(FadeMode.Wait);
            }
            if (fadeCancel)
            {
                startFade(FadeMode.None);
                fadeCancel = false;
            }

            Instance.initalizeMessageCommand();
        }

        public virtual void execxuteMessageCommand()
        {

        }
        public virtual void initalizeMessageCommand()
        {

        }

        /// <summary>
        /// Per-frame driver: runs the splash phase until every splash has ended, then the loading
        /// states, then the shared updates.
        /// </summary>
        public void execute()
        {
            // A paused or unsecured frame skips everything below, including input and camera
            // updates.
            if (fSecurity == false || fPause)
            {
                return;
            }
            // Quit is handled here only outside GPGS mode. The flag is cleared after
            // Application.Quit, which has no effect in the editor.
            if (!fGPGS && fQuit)
            {
                debugPrint("QUIT");
                Application.Quit();
                fQuit = false;
                return;
            }

            cameraCheck();

            // Splash phase: a splash ends when the first AudioSource on it stops playing. With no
            // AudioSource on the splash, execute stays in this phase.
            if (currentSplashCount < splashCount)
            {
                if (sprashAudio != null && sprashAudio.Length > 0)
                {
                    if (!sprashAudio[0].isPlaying)
                    {
                        if (splashObj != null)
                        {
                            GameObjectMGR.Instance.disposeGameObject(splashObj);
                            splashObj = null;
                        }

                        // Moves to the next splash, and a null entry ends the list early. When the
                        // list ends with no first loading list, the fade goes in here, because no
                        // loading state 2 will do it.
                        currentSplashCount++;

                        if (currentSplashCount < splashCount)
                        {
                            if (splash[currentSplashCount] != null)
                            {
                                splashObj = GameObjectMGR.Instance.createGameObject(splash[currentSplashCount]);
                                sprashAudio = splashObj.GetComponents<AudioSource>();
                                fadeVec.z -= 0.1f;
                                splashObj.transform.position = fadeVec;
                                Transform tra = mainObject.transform.FindChild(UI_CAMERA_NAME);
                                if (tra != null)
                                {
                                    GameObjectMGR.Instance.setParentObject(splashObj, tra.gameObject);
                                }
                            }
                            else
                            {
                                currentSplashCount = splashCount;
                                if (firstLoadingObject == null || firstLoadingObject.Length == 0)
                                {
                                    startFade(FadeMode.In);
                                }
                            }
                        }
                        else
                        {
                            if (firstLoadingObject == null || firstLoadingObject.Length == 0)
                            {
                                startFade(FadeMode.In);
                            }
                        }
                    }
                }
            }
            else
            {
                // Loading steps run only after all splashes are done, so a load set up during the
                // splashes waits for them.
                switch (loadingProcessNum)
                {
                    // Resets the text animation, starts executeObjectLoad as a coroutine on main,
                    // and moves straight to state 1 for the next frame.
                    case 0:
                        loadingViewWorkCount = 0;
                        loadingViewWorkStr = null;
                        loadingViewWorkTime = 0f;
                        loadingWaitCurrentTime = Time.deltaTime;
                        CoroutineWrapper.BeginCoroutine(executeObjectLoad(), main);
                        loadingProcessNum++;
                        break;
                    case 1:
                        loadingWaitCurrentTime += Time.deltaTime;
                        // The loading view appears only after more than 0.5 s in this state, so
                        // short loads never show it.
                        if (loadingWaitCurrentTime > 0.5f && loadingViewObj != null)
                        {
                            loadingViewObj.SetActive(true);

                            if (loadingBarObj != null)
                            {
                                // Each frame the bar is looked up through GameObjectMGR and
                                // ProgressControl and given the loader progress.
                                ProgressControl.Instance.setProgress(ProgressControl.Instance.hasObject(
                                    GameObjectMGR.Instance.getObjectHandle(GameObjectMGR.Instance.hasGameObject(loadingBarObj, GameObjectKind.None))),
                                    getObjectLoadProgress());
                            }

                            switch (loadingViewType)
                            {
                                // Step 0 stores the text of the first TextMesh found among the
                                // view's children. Step 1 adds a dot every 0.6 s and on the fifth
                                // tick restores the stored text, so Loading runs through Loading.
                                // up to Loading.... and then back to Loading.
                                case LoadingViewType.DotLoop:
                                    switch (loadingViewWorkCount)
                                    {
                                        case 0:
                                            loadingViewWorkStr = null;
                                            for (int i = 0; i < loadingViewObj.transform.childCount; i++)
                                            {
                                                GameObject obj = loadingViewObj.transform.GetChild(i).gameObject;
                                                if (obj != null)
                                                {
                                                    bool fEnd = false;
                                                    TextMesh[] tm = obj.GetComponents<TextMesh>();
                                                    foreach (TextMesh mesh in tm)
                                                    {
                                                        loadingViewWorkStr = mesh.text;
                                                        fEnd = true;
                                                        break;
                                                    }
                                                    if (fEnd)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            loadingViewWorkTime = 0f;
                                            loadingViewWorkVal[0] = 0f;
                                            loadingViewWorkCount++;
                                            break;
                                        case 1:
                                            // When step 0 found no TextMesh, the animation does
                                            // nothing.
                                            if (loadingViewWorkStr == null)
                                            {
                                                break;
                                            }

                                            loadingViewWorkTime += Time.deltaTime;
                                            if (loadingViewWorkTime < 0.6f)
                                            {
                                                break;
                                            }

                                            loadingViewWorkVal[0]++;
                                            for (int i = 0; i < loadingViewObj.transform.childCount; i++)
                                            {
                                                GameObject obj = loadingViewObj.transform.GetChild(i).gameObject;
                                                if (obj != null)
                                                {
                                                    bool fEnd = false;
                                                    TextMesh[] tm = obj.GetComponents<TextMesh>();
                                                    foreach (TextMesh mesh in tm)
                                                    {
                                                        if (loadingViewWorkVal[0] == 5)
                                                        {
                                                            mesh.text = loadingViewWorkStr;
                                                            loadingViewWorkVal[0] = 0f;
                                                        }
                                                        else
                                                        {
                                                            mesh.text += ".";
                                                        }
                                                        fEnd = true;
                                                        break;
                                                    }
                                                    if (fEnd)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            loadingViewWorkTime = 0f;

                                            break;
                                    }
                                    break;
                                // Step 0 stores the text and shows it with 0%. Step 1 redraws only
                                // when the progress changes and truncates to a whole percent, so a
                                // progress of 0.456 shows Loading 45%.
                                case LoadingViewType.ProgressValue:
                                    switch (loadingViewWorkCount)
                                    {
                                        case 0:
                                            loadingViewWorkStr = null;
                                            for (int i = 0; i < loadingViewObj.transform.childCount; i++)
                                            {
                                                GameObject obj = loadingViewObj.transform.GetChild(i).gameObject;
                                                if (obj != null)
                                                {
                                                    bool fEnd = false;
                                                    TextMesh[] tm = obj.GetComponents<TextMesh>();
                                                    foreach (TextMesh mesh in tm)
                                                    {
                                                        loadingViewWorkStr = mesh.text;
                                                        mesh.text += " 0%";
                                                        fEnd = true;
                                                        break;
                                                    }
                                                    if (fEnd)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            loadingViewWorkTime = 0f;
                                            loadingViewWorkVal[0] = 0f;
                                            loadingViewWorkCount++;
                                            break;
                                        case 1:
                                            if (loadingViewWorkStr == null)
                                            {
                                                break;
                                            }

                                            if (loadingViewWorkVal[0] == getObjectLoadProgress())
                                            {
                                                break;
                                            }
                                            loadingViewWorkVal[0] = getObjectLoadProgress();

                                            for (int i = 0; i < loadingViewObj.transform.childCount; i++)
                                            {
                                                GameObject obj = loadingViewObj.transform.GetChild(i).gameObject;
                                                if (obj != null)
                                                {
                                                    bool fEnd = false;
                                                    TextMesh[] tm = obj.GetComponents<TextMesh>();
                                                    foreach (TextMesh mesh in tm)
                                                    {
                                                        mesh.text = loadingViewWorkStr + " "+(int)(loadingViewWorkVal[0]*100)+"%";
                                                        fEnd = true;
                                                        break;
                                                    }
                                                    if (fEnd)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                        // Leaves state 1 once the loader reports no load running; this check runs
                        // every frame whether or not the view is shown.
                        if (isObjectLoad() == false)
                        {
                            loadingProcessNum++;
                        }
                        break;
                    // Hides the view and ends the Wait fade started in initialize with a fade in.
                    case 2:
                        if (loadingViewObj != null)
                        {
                            loadingViewObj.SetActive(false);
                        }
                        if (getFadeStatus == FadeMode.Wait)
                        {
                            startFade(FadeMode.In);
                        }
                        loadingProcessNum = -1;
                        break;
                }
            }

            // These updates run on every unpaused frame, in the splash and loading phases alike.
            DeviceInfo.Instance.updateChangeScreen();
            DeviceInfo.Instance.updateScreenAspect();
            UICameraMGR.Instance.update();
            executeFade();
            MainCameraMGR.Instance.updateCameraCtrl();
            if (InputSystem.Instance.isEscapeKey && !fActiveModalDialog)
            {
            }
            // Cleared every frame, so activeModalDialog has to be called again on each frame the
            // dialog stays open.
            fActiveModalDialog = false;
            InputSystem.Instance.update();
            MainCameraMGR.Instance.update();

            // Called through Instance, like initalizeMessageCommand in initialize.
            Instance.execxuteMessageCommand();
        }

        public static void showDebugMessage(bool flag)
        {
            fDebugMessage = flag;
        }
        /// <summary>
        /// Prints only after showDebugMessage(true). The flag is static, so it applies to every
        /// instance.
        /// </summary>
        public static void debugPrint(string str)
        {
            if (!fDebugMessage)
            {
                return;
            }
            BattleServer.Shared.UnityWrap.DebugWrap.Log(str);
        }
        public virtual int[] getDataMapNumber(string key)
        {
            return null;
        }

        /// <summary>
        /// Accepts digits with at most one '-', which must come before any digit, and at most one
        /// '.', which must come after a digit; at least one digit is required. "-1.5" and "1."
        /// pass, while ".5", "1-", "--1", "-" and "1.2.3" fail.
        /// </summary>
        public bool checkNumericalValueString(string str)
        {
            if(str==null || str.Length == 0)
            {
                return false;
            }
            char[] ch = str.ToCharArray();

            int c0=0, c1=0;
            bool fNumber = false;
            for (int i = 0; i < ch.Length; i++)
            {
                if((ch[i]>='0' && ch[i]<='9') || ch[i]=='.' || ch[i]=='-')
                {
                    if (ch[i] >= '0' && ch[i] <= '9')
                    {
                        fNumber = true;
                    }
                    if (ch[i] == '.')
                    {
                        c0++;
                        if(c0>1 || !fNumber)
                        {
                            return false;
                        }
                    }
                    if (ch[i] == '-')
                    {
                        c1++;
                        if (c1 > 1 || fNumber)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            if (!fNumber)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Ignores a null or empty key, a null value or a null dictionary; an existing key is
        /// overwritten.
        /// </summary>
        public void setDictionaryKeyValue(Dictionary<string, object> dict, string key, object obj)
        {
            if (key == null || key.Length == 0 || obj == null || dict == null)
            {
                return;
            }

            dict[key] = obj;
        }

        /// <summary>
        /// Scans the keys with Equals instead of doing a direct lookup, so the cost grows with the
        /// dictionary size. A missing key gives null, the same result as a bad argument.
        /// </summary>
        public object getDictionaryKeyValue(Dictionary<string, object> dict, string key)
        {
            if (key == null || key.Length == 0 || dict == null)
            {
                return null;
            }

            foreach (string mem in dict.Keys)
            {
                if (mem.Equals(key)) {
                    return dict[key];
                }
            }
            return null;
        }

        /// <summary>
        /// The base JSON and reference hooks report failure or null, or do nothing.
        /// </summary>
        public virtual bool setJsonValue(object obj, string key, object objDst, string path=null)
        {
            return false;
        }

        public virtual object getJsonValue(object obj, string key, string path=null)
        {
            return null;
        }

        public virtual void setReferenceObject(Dictionary<string, object> dict, string str, string value, bool fAdd=false)
        {

        }

        public virtual string convertReferenceText(Dictionary<string, object> dict, string str)
        {
            return null;
        }
    }
}
