/*
 * Holds the state of a Unity component that drives on-screen objects. Inspector-set fields cover
 * pop-up, text box, gauge, touch, animation, camera and command behavior, and a group of parallel
 * per-trigger arrays describes action triggers: their type, condition and action. addParam and
 * addActionTrigger enlarge the extension parameters and the trigger arrays by reallocating and
 * copying, and return the index of the last slot so the caller can fill in the new entries. A
 * class-wide queue of fixed capacity lets this class post friend-data requests; a consumer peeks
 * at the oldest one through the static getters and removes it with subFaceBookDemand. The static
 * lists and the two command tables are one copy shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
namespace BriveRel
{
    public partial class OtherObjectActionCore : MonoBehaviour
    {
        public const float PIXEL_TO_UNIT = 100.0f;
        public const float FONT_PIXEL_TO_UNIT = 50.0f;
        private const int ICON_ADD_LAYER = 5;
        /// <summary>
        /// Capacity of the static request queue below: setFaceBookDemand drops any new request
        /// while ten are already pending.
        /// </summary>
        private const int DEMAND_COUNT = 10;
        public const int MESSAGE_COMMAND_MAX = 60;
        /// <summary>
        /// Sets the length of pressMultiTouchNumber, so at most ten touch indices can be recorded
        /// there.
        /// </summary>
        private const int TOUCH_POINT_MAX = 10;
        /// <summary>
        /// Sets the length of the work array used in the modal section.
        /// </summary>
        public const int SINGLE_WORK_NUM = 30;
        public const int UI_CAMERA_SCALE = 20;
        public const float MOVE_INOUT_SPEED = 0.25f;     // 0.01～1.00で指定。大きいほど移動速度が速い
        public const float POPUP_MIN_SCALE = 0.0001f;       // ポップアップ処理での最小スケール	
        /// <summary>
        /// Starting value of groundY for every new component.
        /// </summary>
        public const float INIT_GROUND_Y = 10000.0f;

		/// <summary>
		/// Public fields of this MonoBehaviour are serialized by Unity, so values saved on a
		/// component in a scene or prefab replace the initializers written in this class.
		/// </summary>
		public GameObjectKind objectKind;												// ゲームオブジェクトの種類

        public bool debugControl;                                    // デバッグ情報-----------------

        public bool popupInfo;                   // スケール変更による拡大縮小処理

		public string popupAnimSequence           = "";				// アニメシーケンス
		/// <summary>
		/// Defaults to MOVE_INOUT_SPEED, 0.25, unless the inspector sets another value.
		/// </summary>
		public float popupSpeed					  = MOVE_INOUT_SPEED;	// ポップアップ処理速度（0.01～1.00で指定。大きいほど変化速度が速い）
		public ExecutePopUpAction objectPopUp;
		private int[] popupAnimSequenceNumber;
		private int popupAnimSequenceCurrent;
		public bool fPopUpFromCaller;           // 呼び出し元から表示制御
		public GameObject callerObject;         // 表示制御する呼び出し元オブジェクト
		/// <summary>
		/// Set to true only by setCallerObject, together with fPopUpFromCaller, at the moment a
		/// caller is first attached.
		/// </summary>
		private bool fAutoCaller;               // 呼び出し元オブジェクト有り
		private bool fNGUICaller;               // 呼び出し元オブジェクトがNGUIである
		
		public bool fDisplayDataLink;                              // 他のクラスのデータを表示させる
		public ActionTriggerDataType displayDataLinkType;          // 他のオブジェクトの持つスカラーデータを表示にリアルタイム反映（テキストへの反映）
		public ActionTriggerDispType displayDataDispType = ActionTriggerDispType.None;		// 他のオブジェクトの表示用のデータ
		public float digit = 1.0f;											// 情報表示の為の表示桁数（1.0なら整数。0.1なら小数第一位の完了し等）
		public int displayParamData;
		public int displayDataLinkCore = -1;
		public string compensationKeyWord = "";
		
		public bool modalDialog;				// ダイアログとしての配置

		//---------------------------------------------------------------------------
		// アクショントリガー-------------------------------------------------------
		public bool fActionTrigger;                 // アクショントリガーの有無
		/// <summary>
		/// Logical trigger count. Every per-trigger array below must hold at least this many
		/// entries, because addActionTrigger copies indices 0 to actionTriggerSize-1 out of each
		/// one and initializeActionTrigger allocates its two arrays at exactly this length.
		/// </summary>
		public int actionTriggerSize;               // アクション・トリガーの数
		/// <summary>
		/// The arrays from here through actionTriggerActionVector are parallel: index i in each of
		/// them describes trigger i, so they have to be resized together, which addActionTrigger
		/// does for eighteen of them.
		/// </summary>
		public ActionTrigger[] actionTrigger;       // アクショントリガー
		public GameObject[] actionTriggerObject;		// 呼び出すオブジェクト（自分にかかわるもののみ指定。設定なしの場合は自身を対象とする）
		public ActionTriggerType[] actionTriggerType;		// トリガー種類
		public bool[] actionTriggerTailingCheck;	// コンディションで条件を満たしたかチェック
		public float[] actionTriggerTime;			// トリガー経過時間
		/// <summary>
		/// Not among the arrays addActionTrigger grows; initializeActionTrigger replaces it with a
		/// new array of actionTriggerSize zeros.
		/// </summary>
		public float[] actionTriggerTimePool;			// トリガー経過保存時間
		//　コンディション  ----------------------------------------------
		public ActionTriggerDataType[] actionTriggerConditionsDataType;		// コンディションデータタイプ
		public int[] actionTriggerConditionsDataLabelCore;		// コンディションデータラベル
		public int[] actionTriggerConditionsParam;				// コンディションパラメータ
		public ActionTriggerConditions[] actionTriggerConditions;	// コンディション種類
		public float[] actionTriggerConditionsValue;			// コンディション確認値
		
		// アクション ------------------------------------------
		public ActionTriggerDataType[] actionTriggerActionDataType;		// アクションデータタイプ
		public int[] actionTriggerActionDataLabelCore;		// アクションデータラベル
		public int[] actionTriggerActionParam;				// アクションパラメータ
		public ActionTriggerAction[] actionTriggerAction;	// コンディション種類
		public float[] actionTriggerActionValue;			// コンディション確認値

		public string[] actionTriggerActionText;			// コンディション確認文字列
		public int[] actionTriggerActionDataLabelDstCore;		// アクションデータラベル転送先指定
		public Vector3[] actionTriggerActionVector;			// 3次元値

		/// <summary>
		/// Like actionTriggerTimePool, this is sized only by initializeActionTrigger, not by
		/// addActionTrigger.
		/// </summary>
		public bool[] fActionTriggerStop;                       // アクショントリガーチェック一時停止（このクラス内で管理。アクション側がリセットする）
		
		public bool positionClear;
		
		// コマンドトリガー操作行列 ------------------------------
		
		private static string[] commTbl =
		{
			"allFADE",		// with画面フェードインアウト
			"allSHAKE",		// with画面振動
			"allBLINK",		// with画面点滅
			"allWAIT",      // with移動終了待ち
			"allPAUSE",     // with一時停止
			"allTOUCH",     // with指タッチ受付制御
			"objCALL",		// objにオブジェクト呼び出し
			"objDELETE",	// objにオブジェクト破棄
			"objMOVE",		// objにオブジェクト移動
			"objDMOV",		// objにオブジェクト相対移動
			"objSCALE",		// objにオブジェクト拡縮
			"objROT",		// objにオブジェクト回転
			"objCOLOR",		// objにオブジェクト色変更
			"objFADE",		// objにオブジェクトフェード
			"objSHAKE",		// objにオブジェクト振動
			"objLAYER",		// objにオブジェクトレイヤー変更
			"objDISPLAY",	// objにオブジェクト表示切り替え
			"objANIME",		// objにオブジェクトアニメーション
			"objINS",		// objにオブジェクト内容変更
			"mesSPEED",		// with指定オブジェクトメッセージ送り速度
			"mesAUTO",		// with指定オブジェクトメッセージ自動送り行設定
			"mesSKIP",		// with指定オブジェクトメッセージスキップ設定
			"sndCTRL",		// with指定オブジェクト効果音制御
			"sndMUTE",		// with指定オブジェクト効果音OnOff
			"sndVOLUME",	// with指定オブジェクト効果音ボリューム再設定
			"sndSPEED",		// with指定オブジェクト効果音スピード再設定
			"sceCALL",		// withシーン呼び出し
			"mesDEST",		// 指定オブジェクトメッセージ破棄
			"objBLINK",		// objに点滅
			"objCCHG",		// objにキャラクター変更
			"mesWS",		// with指定オブジェクトメッセージウィンドウサイズ
			"mesLAYER",		// with指定オブジェクトメッセージウィンドウレイヤー
			"mesPOS",		// with指定オブジェクトメッセージウィンドウ移動（絶対座標）
			"mesLOG",		// with指定オブジェクトメッセージウィンドウをログ化
			"mesPOSA",		// with指定オブジェクトメッセージウィンドウ移動（相対座標）
			"mesANC",		// with指定オブジェクトメッセージウィンドウをアンカー設定
			"mesSCALE",		// with指定オブジェクトメッセージウィンドウを拡縮
			"mesDISPLAY",	// with指定オブジェクトメッセージウィンドウを表示
			"objSOUT",		// objキャラクタスクリーンアウト
			"mesFS",        // 指定オブジェクトメッセージフォントサイズ
			"mesFDEST",     // 指定オブジェクトメッセージ強制終了（文字足しなし）
			"mesLF",        // with指定オブジェクトメッセージ改ページ待ち禁止
			"mesPLAY",      // with指定オブジェクトメッセージ再生・停止
			"mesREL",       // with指定オブジェクトメッセージウィンドウと指定オブジェクトを関連つけを解除
			"mesBLOCK",     // with指定オブジェクトメッセージウィンドウスキップブロック。ブロック中のスキップは思考停止、ブロック解除で通常に戻る
			"mesWCHG",      // with指定オブジェクトメッセージウィンドウオブジェクト変更
			"mesPAD",       // with指定オブジェクトメッセージウィンドウパディング
			"mesTBO",       // with指定オブジェクトテキストの起点変更
			"objFLIP",       // objオブジェクトテクスチャフリップ
			"mesCOLOR",       // objオブジェクト色
			"mesKWORD",       // with指定オブジェクトメッセージに表示するキーワードの設定
			"objCALL_EX",	// objにオブジェクト呼び出し（拡張形式）
			"objANIME_EX",	// objにオブジェクトアニメーション（拡張形式）
			"objFOCUS",		// objにフォーカス（跳ね上がりと下のオブジェクトへの感度を下げる）
			"objFOCUS_REL",	// objにフォーカスの解除（跳ね上がり、感度を元に戻す）
			"modalMASK",		// モーダル用のマスクを配置
			"modalMASK_REL",	// モーダル用のマスクを削除
			"objREL",			// objに関連つける
			"mesPOPUP",			// objにポップアップ制御を与える
			"objMASK",			// 指定名称の前に出現した際のasMaskを無効化
			"extOTHER",			// その他拡張機能
			"objTOUCH_JUD",		// オブジェクトにタッチ判定を追加する
			"objTOUCH_JUD_REL"	// オブジェクトのタッチ判定を解除する
		};
		/// <summary>
		/// Display titles, one for each keyword in commTbl at the same index; both tables hold 63
		/// strings.
		/// </summary>
		private static string[] commTitleTbl =
		{
			"画面フェードインアウト",
			"画面振動",
			"画面点滅",
			"画面待機",
			"画面停止",
			"タッチ禁止",
			"オブジェクト呼び出し",
			"オブジェクト破棄",
			"オブジェクト移動(絶対座標)",
			"オブジェクト移動(相対座標)",
			"オブジェクト拡縮",
			"オブジェクト回転",
			"オブジェクト色変更",
			"オブジェクトフェード",
			"オブジェクト振動",
			"オブジェクトレイヤー変更",
			"オブジェクト表示切り替え",
			"オブジェクトアニメーション指定",
			"オブジェクトテキスト変更",
			"メッセージスピード変更",
			"メッセージ改ページ自動設定",
			"メッセージスキップ設定",
			"サウンド設定",
			"サウンドミュート設定",
			"サウンド音量変更",
			"サウンドスピード変更",
			"シーン変更",
			"メッセージオブジェクト破棄予約",
			"オブジェクト点滅",
			"オブジェクトキャラクタ変更",
			"メッセージウィンドウサイズ変更",
			"メッセージウィンドウレイヤー変更",
			"メッセージウィンドウ移動(絶対座標)",
			"メッセージウィンドウ ログ化",
			"メッセージウィンドウ移動(相対座標)",
			"メッセージウィンドウアンカー",
			"メッセージウィンドウ拡縮",
			"メッセージウィンドウ表示切り替え",
			"オブジェクトキャラクタスクリーンアウト",
			"メッセージフォントサイズ変更",
			"メッセージ強制終了",
			"メッセージ改ページ禁止",
			"メッセージ再生・停止設定",
			"メッセージウィンドウのオブジェクト関連付け",
			"メッセージスキップブロック設定",
			"メッセージウィンドウオブジェクト変更",
			"メッセージウィンドウパディング設定",
			"メッセージ表示起点設定",
			"オブジェクトフリップ設定",
			"メッセージカラー指定",
			"メッセージキーワード設定",
			"オブジェクト呼び出し(拡張)",
			"オブジェクトアニメーション指定(拡張)",
			"フォーカス",
			"フォーカス解除",
			"モーダル用マスク配置",
			"モーダル用マスク削除",
			"オブジェクトの別オブジェクト関連付け",
			"メッセージウィンドウポップアップ制御",
			"フォーカス時のマスク処理キャンセル",
			"その他拡張機能",
			"オブジェクトにタッチ判定機能を追加",
			"オブジェクトに追加したタッチ判定機能を削除"
		};
		
		/// <summary>
		/// Number of pending requests, from 0 to DEMAND_COUNT. Posting appends at this index and
		/// removal shifts everything down, so slot 0 of the four arrays below is always the oldest
		/// pending request.
		/// </summary>
		private static int faceBookDemandCount = 0;
		/// <summary>
		/// The four faceBookDemand arrays are the parallel slots of one queue shared by every
		/// instance; entry i in each of them belongs to the same request.
		/// </summary>
		private static OtherObjectActionCore[] faceBookDemandObj = new OtherObjectActionCore[DEMAND_COUNT];	// 要求するオブジェクト
		private static ActionTriggerAction[] faceBookDemandAction = new ActionTriggerAction[DEMAND_COUNT];	// 要求する操作
		/// <summary>
		/// The rows are not allocated here. Each slot keeps the array reference passed to
		/// setFaceBookDemand, so later changes the caller makes to that array show through when the
		/// request is read.
		/// </summary>
		private static int[][] faceBookDemandParam = new int[DEMAND_COUNT][];												// パラメータ値
		private static string[] faceBookDemandParamStr = new string[DEMAND_COUNT];														// パラメータ文字列
		
		/// <summary>
		/// These static lists exist once for the whole type, so entries added by one component are
		/// visible to every other and stay until something removes them.
		/// </summary>
		private static List<Dictionary<string, object>> demandAvatarList = new List<Dictionary<string, object>>();			// フレンドアバター要求リスト
		private static List<Dictionary<string, object>> avatarObjectList = new List<Dictionary<string, object>>();			// フレンドアバター管理リスト
		private static List<GameObject> modalObjList = new List<GameObject>();																		// モーダル時の表示要求オブジェクトリスト
		private static List<Dictionary<string, object>> extensionCommandList = new List<Dictionary<string, object>>();	// 拡張コマンドリスト
		/// <summary>
		/// Starts as null, unlike the lists above, so code reading it has to handle the unassigned
		/// case.
		/// </summary>
		private static List<MessageCommand> messComm = null;
		
		//-------------------------------------------------------------
		// オブジェクト呼び出し＝＞行動規範に関わる相手オブジェクトを設定するメソッド
        public void setCallerObject(GameObject obj)
        {
            // Only the first caller is kept: once callerObject holds an object, later calls return
            // without changing it or either flag.
            if (callerObject != null)
            {
                return;
            }
            // A null obj passes the check whenever no caller is set yet, which leaves callerObject
            // null while fAutoCaller and fPopUpFromCaller both become true.
            callerObject = obj;
            fAutoCaller    = true;
            fPopUpFromCaller = true;
        }
		//-------------------------------------------------------------
		// NGUIコンポーネントチェック
		public virtual bool isNGUIComponent
		{
			// The base answer is false. The property is virtual so that a subclass wrapping an
			// NGUI widget can report true; the four per-type checks below follow the same pattern.
			get
			{
				return false;
			}
		}
		//-------------------------------------------------------------
		// 各NGUIコンポーネント毎のチェック
		public virtual bool isNGUISprite
		{
			get
			{
				return false;
			}
		}
		public virtual bool isNGUISprite2D
		{
			get
			{
				return false;
			}
		}
		public virtual bool isNGUITexture
		{
			get
			{
				return false;
			}
		}
		public virtual bool isNGUIText
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Does nothing in this class, so a subclass has to override it for any text to change.
		/// </summary>
		public virtual void setNGUIText(string text)
		{
		}
		//-------------------------------------------------------------
		// オブジェクト呼び出し＝＞主に跳ね上がり等で、前回アップしたコーラーオブジェクトを対象にしたい場合の実質設定
		public void setChangeTargetObject(GameObject obj)
		{
			// Replaces whatever target was stored before; null is accepted and simply clears it.
			changeTargetObject = obj;
		}
		//-------------------------------------------------------------
		// アクションのトリガークラスの初期化
		private void initializeActionTrigger()
		{
			// With no triggers the method returns before allocating, so actionTriggerTimePool and
			// fActionTriggerStop keep whatever they held, which may be null.
			if (actionTriggerSize <= 0)
				return;
			
			// Both arrays are recreated at the current count and earlier contents are discarded,
			// so call this once the trigger count is final. Later growth through addActionTrigger
			// leaves these two at the old length.
			actionTriggerTimePool = new float[actionTriggerSize];
			fActionTriggerStop = new bool[actionTriggerSize];
			
			for (int i=0; i<actionTriggerSize; i++)
			{
				actionTriggerTimePool[i] = 0.0f;
				fActionTriggerStop[i] = false;
			}
		}
		
		//-------------------------------------------------------------
		// フレンド情報---------------------------------------------------
		private GameObject changeTargetObject;
		/// <summary>
		/// Holds the dictionary reference handed to setFriendDataPack; getFriendDataPack returns
		/// that same object, so changes made through either side are shared.
		/// </summary>
		private Dictionary<string, object> friendData;
		public Dictionary<string, object> getFriendDataPack
		{
			get
			{
				return friendData;
			}
		}
		public void setFriendDataPack(Dictionary<string, object> data)
		{
			friendData = data;
		}
		
		//-------------------------------------------------------------
		// フレンド情報（他の外部オブジェクトによる要求設定）-------------
		private static void setFaceBookDemand(OtherObjectActionCore obj, ActionTriggerAction action, int[] param1, string param2)
		{
			// 要求が規定数以上の場合は処理を実行しない
			if (faceBookDemandCount >= DEMAND_COUNT)
				return;

			faceBookDemandObj[faceBookDemandCount] = obj;
			faceBookDemandAction[faceBookDemandCount] = action;
			faceBookDemandParam[faceBookDemandCount] = param1;
			faceBookDemandParamStr[faceBookDemandCount] = param2;
			
			// 要求件数UP
			faceBookDemandCount ++;
		}
		/// <summary>
		/// Peeks at the head (oldest) request without removing it, and returns null when the queue
		/// is empty. A consumer reads the head through these four getters and then calls
		/// subFaceBookDemand to move on to the next request.
		/// </summary>
		public static OtherObjectActionCore getFaceBookDemandObject()
		{
			if(faceBookDemandCount <= 0)
				return null;
			
			return faceBookDemandObj[0];
		}
		public static ActionTriggerAction getFaceBookDemandAction()
		{
			// An empty queue yields ActionTriggerAction.None instead of a stale slot value.
			if(faceBookDemandCount <= 0)
				return ActionTriggerAction.None;
			
			return faceBookDemandAction[0];
		}
		public static int[] getFaceBookDemandParam()
		{
			// The parameter getters return null on an empty queue, so null can mean either an
			// empty queue or a request posted with a null argument.
			if(faceBookDemandCount <= 0)
				return null;
			
			return faceBookDemandParam[0];
		}
		public static string getFaceBookDemandParamStr()
		{
			if(faceBookDemandCount <= 0)
				return null;
			
			return faceBookDemandParamStr[0];
		}
		/// <summary>
		/// Removes the head by shifting entries 1 through count-1 down one slot. Example: with
		/// count 3 holding requests A, B, C, the slots become B, C, C and the count drops to 2, so
		/// the extra C lies outside the live range until the next post overwrites it. An empty
		/// queue is left as it is.
		/// </summary>
		public static void subFaceBookDemand()
		{
			if(faceBookDemandCount <= 0)
				return;
			
			for(int i=0; i<faceBookDemandCount-1; i++)
			{
				faceBookDemandObj[i] = faceBookDemandObj[i+1];
				faceBookDemandAction[i] = faceBookDemandAction[i+1];
				faceBookDemandParam[i] = faceBookDemandParam[i+1];
				faceBookDemandParamStr[i] = faceBookDemandParamStr[i+1];
			}
			
			// 要求件数DOWN	
			faceBookDemandCount --;
		}
		
	    //---------------------------------------------------
	    // パラメータ追加
		public int addParam(int addCount)
		{
			if(addCount <= 0)
				return -1;
			
			double[] bakP = null;
			int bakPsize = paramSize;
			
			// The fresh-allocation branch runs when paramSize is not positive or param is null. If
			// paramSize is positive but param is null, the new length is the old count plus
			// addCount. Example: paramSize 0 and addCount 2 give a length-2 array of zeros and a
			// return value of 1.
			if(paramSize > 0 && param != null)
			{
				bakP = param;
			}
			else
			{
				// 新規
				paramSize += addCount;
				param = new double[paramSize];
				for (int i = 0; i < paramSize; i++)
				{
					param[i] = 0.0f;
				}
				return (paramSize-1);
			}
			
			// 既存
			paramSize += addCount;
			param = new double[paramSize];
	        // Zeroing starts at bakPsize-1, a slot the copy loop overwrites next; the copy has to
	        // run after this loop so the old last value is kept.
	        for (int i = (bakPsize-1); i < paramSize; i++)
	        {
	            param[i] = 0.0f;
	        }
	        // bakP still refers to the old array because param was reassigned above. That old
	        // array must hold at least bakPsize entries, or this loop throws.
	        for (int i = 0; i < bakPsize; i++)
	        {
	            param[i] = bakP[i];
	        }
			
			return (paramSize-1);
		}
		//-------------------------------------------------------------
		// アクショントリガー追加（拡張が必要な場合はオーバーライドをおこなうように拡張設定する事）
		public virtual int addActionTrigger(int addCount)
		{
			if(addCount <= 0)
				return -1;
			
			ActionTrigger[] bakAT = null;
			GameObject[] bakATO = null;
			ActionTriggerType[] bakATT = null;
			bool[] bakATTC= null;
			float[] bakATTM = null;
			int[] bakATCL = null;
			ActionTriggerDataType[] bakACDT = null;
			int[] bakACP = null;
			ActionTriggerConditions[] bakAC = null;
			float[] bakACV = null;
			int[] bakAADCL = null;
			ActionTriggerDataType[] bakAADT = null;
			int[] bakAP= null;
			ActionTriggerAction[] bakAA = null;
			float[] bakAAV = null;
			string[] bakAATXT = null;
			Vector3[] bakAAVEC = null;
			int[] bakAACDest = null;
			// The old count is saved before actionTriggerSize grows, because it bounds the copy
			// loop further down.
			int bakATsize = actionTriggerSize;
			
			// With no triggers yet, every array is allocated fresh and any array already assigned
			// is dropped, even one that holds data while the count is 0. Example: a count of 0 and
			// addCount 1 give length-1 arrays and return 0.
			if(actionTriggerSize > 0)
			{
				bakAT	= actionTrigger;			// アクショントリガー
				bakATO = actionTriggerObject;	// 呼び出すオブジェクト
				bakATT	= actionTriggerType;		// トリガー種類
				bakATTC = actionTriggerTailingCheck;	// コンディションで条件を満たしたかチェック
				bakATTM = actionTriggerTime;			// トリガー経過時間
				bakATCL = actionTriggerConditionsDataLabelCore;			// コンディションデータラベル
				bakACDT = actionTriggerConditionsDataType;		// コンディションデータタイプ
				bakACP  = actionTriggerConditionsParam;				// コンディションパラメータ
				bakAC = actionTriggerConditions;	// コンディション種類
				bakACV = actionTriggerConditionsValue;			// コンディション確認値
				bakAADCL = actionTriggerActionDataLabelCore;				// アクションデータラベル
				bakAADT = actionTriggerActionDataType;		// アクションデータタイプ
				bakAP   = actionTriggerActionParam;				// アクションパラメータ
				bakAA = actionTriggerAction;	// コンディション種類
				bakAAV = actionTriggerActionValue;			// コンディション確認値
				bakAATXT = actionTriggerActionText;
				bakAAVEC = actionTriggerActionVector;
				bakAACDest = actionTriggerActionDataLabelDstCore;
			}
			else
			{
				// 新規
				actionTriggerSize += addCount;
				actionTrigger = new ActionTrigger[actionTriggerSize];	// アクショントリガー
				actionTriggerObject = new GameObject[actionTriggerSize];	// 呼び出すオブジェクト
				actionTriggerType = new ActionTriggerType[actionTriggerSize];		// トリガー種類
				actionTriggerTailingCheck = new bool[actionTriggerSize];	// コンディションで条件を満たしたかチェック
				actionTriggerTime = new float[actionTriggerSize];			// トリガー経過時間
				actionTriggerConditionsDataLabelCore = new int[actionTriggerSize];			// コンディションデータラベル
				actionTriggerConditionsDataType = new ActionTriggerDataType[actionTriggerSize];		// コンディションデータタイプ
				actionTriggerConditionsParam = new int[actionTriggerSize];				// コンディションパラメータ
				actionTriggerConditions = new ActionTriggerConditions[actionTriggerSize];	// コンディション種類
				actionTriggerConditionsValue = new float[actionTriggerSize];			// コンディション確認値
				actionTriggerActionDataLabelCore = new int[actionTriggerSize];				// アクションデータラベル
				actionTriggerActionDataType = new ActionTriggerDataType[actionTriggerSize];		// アクションデータタイプ
				actionTriggerActionParam = new int[actionTriggerSize];				// アクションパラメータ
				actionTriggerAction = new ActionTriggerAction[actionTriggerSize];	// コンディション種類
				actionTriggerActionValue = new float[actionTriggerSize];			// コンディション確認値
				actionTriggerActionText = new string[actionTriggerSize];
				actionTriggerActionVector = new Vector3[actionTriggerSize];
				actionTriggerActionDataLabelDstCore = new int[actionTriggerSize];
				
				return (actionTriggerSize - 1);
			}
			
			// 既存
			actionTriggerSize += addCount;
			actionTrigger = new ActionTrigger[actionTriggerSize];	// アクショントリガー
			actionTriggerObject = new GameObject[actionTriggerSize];	// 呼び出すオブジェクト
			actionTriggerType = new ActionTriggerType[actionTriggerSize];		// トリガー種類
			actionTriggerTailingCheck = new bool[actionTriggerSize];	// コンディションで条件を満たしたかチェック
			actionTriggerTime = new float[actionTriggerSize];			// トリガー経過時間
			actionTriggerConditionsDataLabelCore = new int[actionTriggerSize];			// コンディションデータラベル
			actionTriggerConditionsDataType = new ActionTriggerDataType[actionTriggerSize];		// コンディションデータタイプ
			actionTriggerConditionsParam = new int[actionTriggerSize];				// コンディションパラメータ
			actionTriggerConditions = new ActionTriggerConditions[actionTriggerSize];	// コンディション種類
			actionTriggerConditionsValue = new float[actionTriggerSize];			// コンディション確認値
			actionTriggerActionDataLabelCore = new int[actionTriggerSize];				// アクションデータラベル
			actionTriggerActionDataType = new ActionTriggerDataType[actionTriggerSize];		// アクションデータタイプ
			actionTriggerActionParam = new int[actionTriggerSize];				// アクションパラメータ
			actionTriggerAction = new ActionTriggerAction[actionTriggerSize];	// コンディション種類
			actionTriggerActionValue = new float[actionTriggerSize];			// コンディション確認値
			actionTriggerActionText = new string[actionTriggerSize];
			actionTriggerActionVector = new Vector3[actionTriggerSize];
			actionTriggerActionDataLabelDstCore = new int[actionTriggerSize];

	        // Each old array must hold at least bakATsize entries; otherwise this loop throws
	        // after every field has already been replaced by a larger array, and entries not yet
	        // copied are lost. Example: a count of 2 and addCount 3 give length-5 arrays, copy
	        // entries 0 and 1, leave 2 to 4 at defaults and return 4.
	        for (int i = 0; i < bakATsize; i++)
	        {
	            actionTrigger[i] = bakAT[i];				// アクショントリガー
	            actionTriggerObject[i] = bakATO[i];			// 呼び出すオブジェクト
	            actionTriggerType[i] = bakATT[i];				// トリガー種類
	            actionTriggerTailingCheck[i] = bakATTC[i];		// コンディションで条件を満たしたかチェック
	            actionTriggerTime[i] = bakATTM[i];				// トリガー経過時間
	            actionTriggerConditionsDataLabelCore[i] = bakATCL[i];	// コンディションデータラベル
	            actionTriggerConditionsDataType[i] = bakACDT[i];			// コンディションデータタイプ
	            actionTriggerConditionsParam[i] = bakACP[i];					// コンディションパラメータ
	            actionTriggerConditions[i] = bakAC[i];			// コンディション種類
	            actionTriggerConditionsValue[i] = bakACV[i];					// コンディション確認値
	            actionTriggerActionDataLabelCore[i] = bakAADCL[i];		// アクションデータラベル
	            actionTriggerActionDataType[i] = bakAADT[i];				// アクションデータタイプ
	            actionTriggerActionParam[i] = bakAP[i];						// アクションパラメータ
	            actionTriggerAction[i] = bakAA[i];				// コンディション種類
	            actionTriggerActionValue[i] = bakAAV[i];						// コンディション確認値
	            actionTriggerActionText[i] = bakAATXT[i];
	            actionTriggerActionVector[i] = bakAAVEC[i];
	            actionTriggerActionDataLabelDstCore[i] = bakAACDest[i];
			}
	     
			return (actionTriggerSize-1);
		}
		
		//-------------------------------------------------------------
		// ポップアップ設定
		public float objectPopUpWaitTime = 0.0f;			// ポップアップ待ち時間
		/// <summary>
		/// Separate from objectPopUpWaitTime, which stays as configured, so the two can differ
		/// while a wait is counting.
		/// </summary>
		public float currentPopUpWaitTime = 0.0f;			// ポップアップ待ち時間
		public bool fPopUpWait = false;
		private int fPopUp;
		
		//-------------------------------------------------------------
		// ゲージ設定
		public GaugeType gaugeType;
		public GaugeHolizontalAnchor gaugeHAnchor;
		public GaugeVertivcalAnchor gaugeVAnchor;
		public float gaugeProgress = 0.0f;
		private Vector3 gaugeProgressScale = new Vector3();
		private Vector3 gaugeProgressPos = new Vector3();
		private float gaugeProgressBak = 0.0f;
		private bool fGaugeProgressChange = false;
		/// <summary>
		/// Starts at -1 rather than at a valid index such as 0.
		/// </summary>
		private int gaugeObjNumber = -1;
        
        // ゲーム状態情報--------------------
        public bool fSoundFade;		// 音設定

		//-------------------------------------------------------------
		// テキスト書き出し
		public bool fTextBox;
		public TextBoxType textBoxType;
		public string firstTextBoxString= "";
		public Vector2 textPos = new Vector2 (0.0f, 0.0f);        // テキスト座標
		public float textSpeed = 1.0f;							// テキスト表示速度
		public int fontSize = 32;								// フォントサイズ
		public int lineCount = 1;								// 行数
		public Color fontColor = Color.black;					// フォント色（基本は黒）
		public ScreenAnchor fontAnchor;	// テキスト書き出しに関する画面中央からのオフセット
		public int fontMaxLength = 8;				// フォント最大文字数
		private int fontScrChangeCount = -1;			// 画面理レイアウトの再計算が必要かどうかを制御
		
		/// <summary>
		/// Fields written without an access modifier, like this one and the touch and work fields
		/// further down, are private by C# default and are not serialized by Unity.
		/// </summary>
		TextBox textBox;
		private bool fMessageStop = false;
		private bool fUnlockPopUpWait = false;
		private bool fLog = false;
		public bool fMessageBoot;
		protected string colorStr;
		protected float textWaitTime;
		protected char[] textBoxStr;
		protected int textBoxStrCount;
		protected int textBoxOffset;
		protected string textBoxMessBak;
		protected TextBoxSatus fTextStatus = TextBoxSatus.Run;
		private int resultOffset = -1;
            
        //-------------------------------------------------------------
        // 行動規範マルチタッチ制御
		public bool multiTouchInfo;					// マルチタッチ制御
		public int multiTouch = 0;
		public bool multiTouchScaleX = true;		// マルチタッチ制御の拡縮方向
		public bool multiTouchScaleY = true;		// マルチタッチ制御の拡縮方向
		public bool multiTouchFulcrumCompensation;	// マルチタッチの回転・拡縮における支点補正を実行するかどうかを保持する

		/// <summary>
		/// Public, so Unity serializes these labels with each component, and inspector edits
		/// override the two defaults listed here.
		/// </summary>
		public string[] multiTouchCheckNames =
        {
            "Pinch Scaling",
            "Rotation"
        };

        // 行動規範マルチタッチダイレクト制御--------------------
        int pressMultiTouchCount = 0;
        int pressMultiTouchCountBak = 0;
        /// <summary>
        /// Sized by TOUCH_POINT_MAX, ten entries, while multiTouchPos below holds exactly two
        /// points.
        /// </summary>
        int[] pressMultiTouchNumber = new int[TOUCH_POINT_MAX];
        Vector2[] multiTouchPos = new Vector2[2];        // マルチタッチの座標保存テーブル

        float multiTouchLen = 0;                            // マルチタッチダイレクト制御用の距離計算
        float multiTouchStartScale;
        float multiTouchStartAngle = 0;
        Vector3 multiTouchOffset = new Vector3();

		//-------------------------------------------------------------
		// 行動規範タッチ制御
		
		public bool singleTouchInfo;               // タッチ制御情報
		public int touchCheck;                     // タッチオプション
		/// <summary>
		/// Eight labels in this order; like multiTouchCheckNames, a saved component's serialized
		/// copy takes precedence over this initializer.
		/// </summary>
		public string[] touchCheckNames =
        {
            "TAP",
            "DOUBLE TAP",
            "DRAG ",
            "FLICK",
            "SRIDE",
            "PRESS",
            "RELESE",
            "NGUI_PRESS"
        };
		
        //-------------------------------------------------------------
        // 行動規範タッチ制御（ダイレクト制御用基本）--------------------
        public int fDrag = -1;
        private int touchStatus = -1;
        public int touchCount = -1;
        private int touchStatusNum = -1;
        private int touchInfoNumber = -1;
        private int pressTouchNumber = -1;
        private Vector3 touchOffset = new Vector3();
        public Vector2 touchPos;
        private Vector3 touchCamPos = new Vector3();
        public Vector3 touchScreenPos;
        public TouchControl touchControl = TouchControl.InfoOnly;
        public TouchControlOption touchControlOption;
        public bool fObjectOperation;                    // スクラッチ制御に画面位置依存の操作を併用する
        public CameraControlTypeLite fCamCtrl;           // 行動規範「タッチ制御」、カメラ移動
        public GameObject camTarget;                     // カメラ移動での目標
        public bool camPosYPublic;               // カメラ移動パラメータ
        public float camAttenuation;              // カメラ移動パラメータ  
		public Vector3 camParam = new Vector3 (0.0f, 0.0f, 0.0f);
		public bool timeFixed = true;
		public float camCtrlSpeed = 1.0f;
		public bool camScrPublic = true;
		public bool camAnglePublic = true;
		public float camDistance = 3.0f;
		
        //-------------------------------------------------------------
        // モーダル基本設定--------------------------------------------
        int workProcessNumber = -1;
        /// <summary>
        /// A fixed block of SINGLE_WORK_NUM (30) floats, allocated once per component.
        /// </summary>
        float[] work = new float[SINGLE_WORK_NUM];

        //  ゲームオブジェクト---------------
        protected Vector3 basePos = new Vector3();

        //-------------------------------------------------------------
        // 行動規範 アニメーション動作制御+アニメーションパターン--------
		public int animatorIdleNumber;		// アニメーターを使用するオブジェクトの場合のインデックス
		public bool fAnimatorParamControl;	// アニメーター送りキー制御設定
		public string animatorParamControlLabel = "status";
		public int animatorStateLabelSize;					// アニメーションステート情報記録数
		public bool fAnimatorStateLabel;					// アニメーションステート処理を行うかどうか
		public string[] animatorStateLabel;					// アニメーションステート名
		public bool[] animatorForcedState;					// 強制的にアニメできる＝クロスフェードをキャンセルするか
		public bool fPlayBaseAnime;							// 通常のオブジェクトのアニメーション処理を行うか(行動規範「表示画面制御」)（falseの場合は基本的に静止オブジェクト）
		public bool fAnimatorMotionCancel;					// trueならモーション停止強制処理
		
		/// <summary>
		/// A jagged array left unallocated here, so each row needs its own allocation before it is
		/// indexed.
		/// </summary>
		public int[][] animatorStateLabelHash;				// アニメーション設定
        
        float animTimer = 0.0f;                        
        float animTime = 0.0f;
		
		private AnimatorPlayer animPlayer;							// アニメーター制御
		private AnimationPlayer animationPlayer;					// アニメーション制御

        //-------------------------------------------------------------
        // スケール制御要素
        private int spriteRenderWidth = 0;
        private int spriteRenderHeight = 0;
        
        //-------------------------------------------------------------
        // 行動規範アクションコマンド通用型-----------------------------
        public bool fExecuteCommand;		// コマンド実行可
        public ExecuteCauseAction executeCauseAction;	// コマンド
        public ExecuteCommand executeCommand;	// コマンド
        public GameObject executeObject1;      // オブジェクト参照1
        public GameObject executeObject2;      // オブジェクト参照2
		public GameObject executeObject3;		// オブジェクト参照3
        public string executeSceneName;        // シーン名称
        
        public bool fFadeSetting;                       // フェードインアウト設定
        public float fadeSpeed = 0.3f;					// フェード速度
		public Color fadeColor = Color.white;			// フェード色

        //-------------------------------------------------------------
        // カメラ位置でバックグラウンドの映像の位置が左右するようにする
        protected float scrBaseX = 0.0f;
        private int scrChangeCount = -1;
		
        //-------------------------------------------------------------
        // オートオブジェクトにするステータス
        private int collisionStatus = -1;
		
        //-------------------------------------------------------------
        // オブジェクトの落下制御
        private float groundY = INIT_GROUND_Y;

        //-------------------------------------------------------------
        // ポップアップ用スケール動作のスケール保持
        private float popUpScale = 1.0f;
        /// <summary>
        /// A struct, so until assigned it holds Vector3.zero, unlike popUpScale above, which starts
        /// at 1.
        /// </summary>
        private Vector3 baseScale;

        /// <summary>
        /// Public, so its value is also saved on the component and can be changed in the inspector.
        /// </summary>
        public Vector3 scaleTemp = Vector3.zero;

        //-------------------------------------------------------------
        // ドラッグによるポップアップ指定
        public float dragTime;
        public bool dragPopUp;
        private int dragPopUpProc;
        private int dragPopUpProc2 = -1;
        /// <summary>
        /// Defaults to 1, while dragPopUpWaitTime below defaults to 0.05.
        /// </summary>
        public float dragScale = 1.0f;
        private Vector3 dragPopUpScale;
        private float dragPopUpTime;
        public float dragPopUpWaitTime = 0.05f;

        //-------------------------------------------------------------
        // アイコンの移動セット
        public bool fIconMoveAndSet;
        public IconMoveAndSetType iconType;
        private float iconTime;
        public float iconMoveTime = 0.1f;
        private int iconMoveProc;
        public float iconSlotDistance = 1.0f;
        private Vector3 iconMovePos;
        private Vector3 iconMovePosBase;
        public bool fIconReturnMove;
        private float iconMoveTimePool;
        private bool iconSlotSet;
        public GameObject iconSourceObject;
        private GameObject iconSettingSlot;
        public bool iconSourceDisable;
        private Vector3 iconTouchPosTemp;
        private Vector3 iconSlotScaleTemp;
        public string iconSourceName;
        public string iconSlotName;
		
        //-------------------------------------------------------------
        // サウンド
        private AudioSource playSESound;
		/// <summary>
		/// An array that is not allocated here; it stays null until something assigns it.
		/// </summary>
		private AudioSource[] audioSource;
		
		//-------------------------------------------------------------
		// シーンの呼び出し
		private string sceneChangeName;
		
		//-------------------------------------------------------------
		// 当たり判定用フラグ
		private bool fAppQuit;
		
		//-------------------------------------------------------------
		// ターゲット追尾
		private GameObject tailingTarget;
		private GameObject tailingTargetCurrent;
		private bool fTailingTargetCancel;
		
		//-------------------------------------------------------------
		// 拡張パラメータ
		public bool fParam;                                     // 拡張パラメータの有無
		public int paramSize;                                   // 拡張パラメータ数
		/// <summary>
		/// Sized by addParam, which keeps paramSize equal to the length of the array it allocates.
		/// </summary>
		public double[] param;                                   // 拡張パラメータ値
		
		//-------------------------------------------------------------
		// 親オブジェクト指定
		public GameObject parentObject;		// 表示上の親オブジェクト
		
		//-------------------------------------------------------------
		private GameObject pressTouchGameObj = null;
		
		//-------------------------------------------------------------
		// アルファー値保存用
        private Color baseColor;
        private float alphaMagni = 1.0f;
		/// <summary>
		/// The two jagged alpha tables and objAlpha start null.
		/// </summary>
		private float[][] spriteAlpha;
		private float[][] textAlpha;
		private float[] objAlpha;

        //-------------------------------------------------------------
        // スプライトかテキストかを判定
		private SpriteRenderer[] spriteSource;
		private TextMesh[] textSource;
		
        //-------------------------------------------------------------
        // 関連付けオブジェクトの取得
		private int contactCount = 0;
		private GameObject contactObject;
		
        //-------------------------------------------------------------
        // カメラ行動規範
		private CameraControl camCtrl;
        
        //-------------------------------------------------------------
        // ＮＧＵＩオブジェクト制御
        protected bool fNGUIButton;
		private bool fNGUITrigger;
		protected Vector2 nguiScreenSize = new Vector2(0,0);
		private Vector3 nguiPos = Vector3.zero;
		private Vector3 addVec = Vector3.zero;
		
		//-------------------------------------------------------------
		// 制御音データ
		private AudioSource bgmSound;
		private float bgmVolume;
		
		//-------------------------------------------------------------
		// 任意の位置にオブジェクトの配置
        private Vector3 startPos = new Vector3(-10000.0f, -10000.0f, -10000.0f);
        public ScreenAnchor scrAnchor = ScreenAnchor.Center;

		//-------------------------------------------------------------
		// 行動規範アニメーション動作制御+アニメーションパターン--------
		public AudioClip touchSound;
		public bool fAnimRandomSequence;					// シーケンスのランダム制御	
		public string animSequence = "";            // アニメシーケンス
		private int[] animSequenceNumber;					// アニメーションのシーケンス番号		
		private bool[] animSequenceRandomFlag;				// アニメーションのランダムフラグ
        private int animSequenceCurrent;
		
		private AudioSource touchSoundSource;
		
		//-------------------------------------------------------------
		// 当たり判定対象記録ゲームオブジェクト
		private GameObject collisionTargetObject;
		
		/// <summary>
		/// Starts false for every new component; nothing in this code sets it.
		/// </summary>
		private bool fInitialize = false;

		/// <summary>
		/// Not allocated here, so it stays null until assigned.
		/// </summary>
		private GameObject[] callObject;
		
		//-------------------------------------------------------------
		// NGUIは消しオブジェクト判定操作を行うかどうか
		public bool fNGUIMaskTarget;
		// NGUIはパーティクルマスクキャンセル状態かどうか
		public bool fNGUIMaskCancel;
		//-------------------------------------------------------------
		// UIオブジェクトを参照する際にUIオブジェクトが深くに配置されている場合などにポジション参照ルートとする
		// 行動規範が強制的に変更される可能性がある為に注意しなければならない
		private int fPosRef;
		private Transform	traref;
		
    }
}
