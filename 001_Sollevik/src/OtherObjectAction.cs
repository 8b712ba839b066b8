/*
 * Lets NGUI widgets on the same GameObject (label, sprite, 2D sprite or texture) take over the
 * base object-action behaviour for texture, color, depth, screen size and text-box output. When
 * none of the four is present, each override falls through to the base implementation.
 * initializeData looks the four components up once and caches them, and most members branch on
 * those cached references in a fixed order: label, sprite, 2D sprite, texture. Text output is
 * driven in three steps: setTextBoxMessage loads a char buffer and either drains it at once or
 * sets Run, executeTextOutput reveals characters frame by frame, and demandNoWait drains whatever
 * remains. addActionTrigger grows a family of parallel per-trigger arrays that all share
 * actionTriggerSize.
 */
using UnityEngine;
using System;
using System.IO;

using AppDataType = System.Int32;

/// <summary>
/// 画像オブジェクト用機能拡張
/// </summary>
public class OtherObjectAction : BriveRel.OtherObjectActionCore
{
	/// <summary>
	/// Cached by initializeData and null until then, or when the component is absent. A null field
	/// makes every method skip that widget's branch.
	/// </summary>
	private UILabel textlabel = null;
	private UISprite nguiSpr = null;
	private UI2DSprite nguiSpr2d = null;
	private UITexture nguiTex = null;
	/// <summary>
	/// Filled lazily by convertNGUIAnchor only. envNGUIScreen uses a local variable of the same
	/// name, so it never fills this cache.
	/// </summary>
	private UIRoot uiRoot = null;

	/// <summary>
	/// アクショントリガーの領域を追加する
	/// </summary>
	public override int addActionTrigger( int addCount )
	{
	    // A zero or negative count allocates nothing and returns -1.
	    if( addCount <= 0 ){
	        return -1;
	    }

		BriveRel.ActionTrigger[] tmp_actionTrigger = null;
		GameObject[] tmp_actionTriggerObject = null;
		BriveRel.ActionTriggerType[] tmp_actionTriggerType = null;
		bool[] tmp_actionTriggerTailingCheck = null;
		float[] tmp_actionTriggerTime = null;
		int[] tmp_actionTriggerConditionsDataLabel = null;
		BriveRel.ActionTriggerDataType[] tmp_actionTriggerConditionsDataType = null;
		int[] tmp_actionTriggerConditionsParam = null;
		BriveRel.ActionTriggerConditions[] tmp_actionTriggerConditions = null;
		float[] tmp_actionTriggerConditionsValue = null;
		int[] tmp_actionTriggerActionDataLabel = null;
		BriveRel.ActionTriggerDataType[] tmp_actionTriggerActionDataType = null;
		int[] tmp_actionTriggerActionParam = null;
		BriveRel.ActionTriggerAction[] tmp_actionTriggerAction = null;
		float[] tmp_actionTriggerActionValue = null;
		string[] tmp_actionTriggerActionText = null;
		Vector3[] tmp_actionTriggerActionVector = null;
		int[] tmp_actionTriggerActionDataLabelDst = null;

		// Keeps the old length so the copy loop reads only the slots that existed before growth.
		int bakSize = actionTriggerSize;

		// Holds references to the old arrays before they are replaced, because these are the only
		// handles left to the existing values.
		if( actionTriggerSize > 0 ){

		    tmp_actionTrigger = actionTrigger;
		    tmp_actionTriggerObject = actionTriggerObject;
		    tmp_actionTriggerType = actionTriggerType;
		    tmp_actionTriggerTailingCheck = actionTriggerTailingCheck;
		    tmp_actionTriggerTime = actionTriggerTime;
		    tmp_actionTriggerConditionsDataLabel = actionTriggerConditionsDataLabelCore;
		    tmp_actionTriggerConditionsDataType = actionTriggerConditionsDataType;
		    tmp_actionTriggerConditionsParam = actionTriggerConditionsParam;
		    tmp_actionTriggerConditions = actionTriggerConditions;
		    tmp_actionTriggerConditionsValue = actionTriggerConditionsValue;
		    tmp_actionTriggerActionDataLabel = actionTriggerActionDataLabelCore;
		    tmp_actionTriggerActionDataType = actionTriggerActionDataType;
		    tmp_actionTriggerActionParam = actionTriggerActionParam;
		    tmp_actionTriggerAction = actionTriggerAction;
		    tmp_actionTriggerActionValue = actionTriggerActionValue;
		    tmp_actionTriggerActionText = actionTriggerActionText;
		    tmp_actionTriggerActionVector = actionTriggerActionVector;
		    tmp_actionTriggerActionDataLabelDst = actionTriggerActionDataLabelDstCore;

		}else{

		    // First allocation has nothing to copy, so the arrays are created at addCount length.
		    // For example, addCount 4 gives size 4 and returns 3.
		    actionTriggerSize += addCount;

		    actionTrigger = new BriveRel.ActionTrigger[ actionTriggerSize ];
		    actionTriggerObject = new GameObject[ actionTriggerSize ];
		    actionTriggerType = new BriveRel.ActionTriggerType[ actionTriggerSize ];
		    actionTriggerTailingCheck = new bool[ actionTriggerSize ];
		    actionTriggerTime = new float[ actionTriggerSize ];
		    actionTriggerConditionsDataLabelCore = new int[ actionTriggerSize ];
		    actionTriggerConditionsDataType = new BriveRel.ActionTriggerDataType[ actionTriggerSize ];
		    actionTriggerConditionsParam = new int[ actionTriggerSize ];
		    actionTriggerConditions = new BriveRel.ActionTriggerConditions[ actionTriggerSize ];
		    actionTriggerConditionsValue = new float[ actionTriggerSize ];
		    actionTriggerActionDataLabelCore = new int[ actionTriggerSize ];
		    actionTriggerActionDataType = new BriveRel.ActionTriggerDataType[ actionTriggerSize ];
		    actionTriggerActionParam = new int[ actionTriggerSize ];
		    actionTriggerAction = new BriveRel.ActionTriggerAction[ actionTriggerSize ];
		    actionTriggerActionValue = new float[ actionTriggerSize ];
		    actionTriggerActionText = new string[ actionTriggerSize ];
		    actionTriggerActionVector = new Vector3[ actionTriggerSize ];
		    actionTriggerActionDataLabelDstCore = new int[ actionTriggerSize ];

		    return actionTriggerSize-1;
		}

		//再確保
		actionTriggerSize += addCount;

		// Every array is replaced by one of the grown length, and new slots hold default values.
		// For example, size 2 plus addCount 3 gives 5 slots, with indices 2 to 4 new and a return
		// value of 4.
		actionTrigger = new BriveRel.ActionTrigger[ actionTriggerSize ];
		actionTriggerObject = new GameObject[ actionTriggerSize ];
		actionTriggerType = new BriveRel.ActionTriggerType[ actionTriggerSize ];
		actionTriggerTime = new float[ actionTriggerSize ];
		actionTriggerConditionsDataLabelCore = new int[ actionTriggerSize ];
		actionTriggerConditionsDataType = new BriveRel.ActionTriggerDataType[ actionTriggerSize ];
		actionTriggerConditionsParam = new int[ actionTriggerSize ];
		actionTriggerConditions = new BriveRel.ActionTriggerConditions[ actionTriggerSize ];
		actionTriggerConditionsValue = new float[ actionTriggerSize ];
		actionTriggerActionDataLabelCore = new int[ actionTriggerSize ];
		actionTriggerActionDataType = new BriveRel.ActionTriggerDataType[ actionTriggerSize ];
		actionTriggerActionParam = new int[ actionTriggerSize ];
		actionTriggerAction = new BriveRel.ActionTriggerAction[ actionTriggerSize ];
		actionTriggerActionValue = new float[ actionTriggerSize ];
		actionTriggerActionText = new string[ actionTriggerSize ];
		actionTriggerActionVector = new Vector3[ actionTriggerSize ];
		actionTriggerActionDataLabelDstCore = new int[ actionTriggerSize ];
        // Allocated last, but it must still exist before the loop below, which writes into it.
        actionTriggerTailingCheck = new bool[ actionTriggerSize ];

		//値をコピー
		for( int i=0; i<bakSize; i++ ){
		    // Element-wise copy of the first bakSize entries. GameObject and string entries keep
		    // referring to the same objects as before.
		    actionTrigger[i] = tmp_actionTrigger[i];
		    actionTriggerObject[i] = tmp_actionTriggerObject[i];
		    actionTriggerType[i] = tmp_actionTriggerType[i];
		    actionTriggerTailingCheck[i] = tmp_actionTriggerTailingCheck[i];
		    actionTriggerTime[i] = tmp_actionTriggerTime[i];
		    actionTriggerConditionsDataLabelCore[i] = tmp_actionTriggerConditionsDataLabel[i];
		    actionTriggerConditionsDataType[i] = tmp_actionTriggerConditionsDataType[i];
		    actionTriggerConditionsParam[i] = tmp_actionTriggerConditionsParam[i];
		    actionTriggerConditions[i] = tmp_actionTriggerConditions[i];
		    actionTriggerConditionsValue[i] = tmp_actionTriggerConditionsValue[i];
		    actionTriggerActionDataLabelCore[i] = tmp_actionTriggerActionDataLabel[i];
		    actionTriggerActionDataType[i] = tmp_actionTriggerActionDataType[i];
		    actionTriggerActionParam[i] = tmp_actionTriggerActionParam[i];
		    actionTriggerAction[i] = tmp_actionTriggerAction[i];
		    actionTriggerActionValue[i] = tmp_actionTriggerActionValue[i];
		    actionTriggerActionText[i] = tmp_actionTriggerActionText[i];
		    actionTriggerActionVector[i] = tmp_actionTriggerActionVector[i];
		    actionTriggerActionDataLabelDstCore[i] = tmp_actionTriggerActionDataLabelDst[i];
		}

	    // Returns the index of the last slot, not the first slot added.
	    return actionTriggerSize-1;
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	public override void initializeData()
	{
		//メインクラスのインスタンスがなければ確保する。
		MainSystem.createInstance();

		// The lookups must run before envNGUIScreen, because isNGUIComponent reads these fields.
		// Components added to the object later are not seen unless this runs again.
		this.textlabel = this.gameObject.GetComponent<UILabel>();
		this.nguiSpr = this.gameObject.GetComponent<UISprite>();
		this.nguiSpr2d = this.gameObject.GetComponent<UI2DSprite>();
		this.nguiTex = this.gameObject.GetComponent<UITexture>();
		envNGUIScreen();
	}

	//NGUIのボタンのデリゲートを作成する
	public void setButtonDelegate( UIButton button )
	{
		if( button == null ){
			return;
		}

		// Hooks onNGUIButton to the button's onClick list, which is how clicks on this object are
		// delivered.
		EventDelegate.Add( button.onClick , this.onNGUIButton );
	}

	/// <summary>
	/// スマホ対応のためのNGUIの画面サイズを計算して初期化する
	/// </summary>
	public override void envNGUIScreen()
	{
		// Objects without any cached NGUI widget are left unchanged.
		if( isNGUIComponent == false ){
			return;
		}

		if( BriveRel.MainSystemCore.Instance.getNGUIObject != null ){

			// This local shadows the uiRoot field.
			UIRoot uiRoot = BriveRel.MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();

			if( uiRoot != null ){

				float aspect = SafeScreen.aspect;
				// Width follows the root's manual height times the current aspect, and the cast
				// truncates. For example, 720 × 16/9 gives 1280.
				int maxWidth = (int)( uiRoot.manualHeight * aspect );

				this.setNGUIScreenSize( maxWidth, uiRoot.manualHeight );
			}
		}
	}

	/// <summary>
	/// 自分の画像サイズを取得する
	/// </summary>
	public override Vector2 getTextureSize()
	{
		Vector2 size = new Vector2( 0,0 );

		// A label has no texture, so the result is (0,0) and the base is not consulted.
		if( textlabel != null ){
			return size;
		}
		if( nguiSpr != null ){
			// The size reported is that of the whole atlas texture, not the individual sprite's
			// rectangle.
			if( nguiSpr.atlas == null || nguiSpr.atlas.spriteMaterial == null || nguiSpr.atlas.spriteMaterial.mainTexture == null ){
				return size;
			}
			size.Set( nguiSpr.atlas.spriteMaterial.mainTexture.width, nguiSpr.atlas.spriteMaterial.mainTexture.height );

			return size;
		}
		if( nguiSpr2d != null ){
			if( nguiSpr2d.sprite2D == null || nguiSpr2d.sprite2D.texture == null ){
				return size;
			}
			size.Set( nguiSpr2d.sprite2D.texture.width, nguiSpr2d.sprite2D.texture.height );
			return size;
		}
		if( nguiTex != null ){
			if( nguiTex.mainTexture == null ){
				return size;
			}
			size.Set( nguiTex.mainTexture.width, nguiTex.mainTexture.height );
			return size;
		}

		// Reached only when none of the four widgets is cached.
		return base.getTextureSize();
	}

	/// <summary>
	/// 自分の画像ファイル名を取得する
	/// </summary>
	public override string getTextureName()
	{
		// Same priority order as getTextureSize. A label yields null without asking the base.
		if( textlabel != null ){
			return null;
		}
		if( nguiSpr != null ){
			if( nguiSpr.atlas == null || nguiSpr.atlas.spriteMaterial == null || nguiSpr.atlas.spriteMaterial.mainTexture == null ){
				return null;
			}
			// Returns the atlas texture's name, shared by every sprite in that atlas.
			return nguiSpr.atlas.spriteMaterial.mainTexture.name;
		}
		if( nguiSpr2d != null ){
			if( nguiSpr2d.sprite2D == null || nguiSpr2d.sprite2D.texture == null ){
				return null;
			}
			return nguiSpr2d.sprite2D.texture.name;
		}
		if( nguiTex != null ){
			if( nguiTex.mainTexture == null ){
				return null;
			}
			return nguiTex.mainTexture.name;
		}

		return base.getTextureName();
	}

	/// <summary>
	/// テクスチャを変更する
	/// </summary>
	public override void changeTexture( Texture2D tex )
	{
		// A null texture is ignored on every path.
		if( tex == null ){
			return;
		}

		if( textlabel != null ){
			return;
		}
		if( nguiSpr != null ){
			// Assigns to the main texture of the atlas's material rather than to this widget.
			nguiSpr.atlas.spriteMaterial.mainTexture = tex;
			return;
		}
		if( nguiSpr2d != null ){
			if( nguiSpr2d.sprite2D != null ){

				// A new Sprite is built over tex, using the native size configured in the main
				// system. If either dimension is 0, the texture's own size is used instead. For
				// example, a configured size of (0,512) with a 1024×768 texture gives a 1024×768
				// rect. The pivot is the centre, at 100 pixels per unit. When sprite2D is null
				// nothing changes, and the base is not called either.
				Vector2 ngui2DSize = BriveRel.MainSystemCore.Instance.getCreateTextureNativeSize();

				//サイズが未設定の場合はテクスチャのサイズを使う
		        if( ngui2DSize.x == 0 || ngui2DSize.y == 0 ){
		        	ngui2DSize.x = tex.width;
		        	ngui2DSize.y = tex.height;
		        }

				nguiSpr2d.sprite2D = Sprite.Create( tex, new Rect(0, 0, ngui2DSize.x, ngui2DSize.y), new Vector2( 0.5f , 0.5f ), 100 );
			}
			return;
		}
		// A texture widget is updated only when it already has a texture. Otherwise control falls
		// through to the base.
		if( nguiTex != null && nguiTex.mainTexture != null ){
			nguiTex.mainTexture = tex;
			return;
		}

		base.changeTexture( tex );
	}

	/// <summary>
	/// NGUI領域の重ね合わせを行う場合の奥行補正
	/// </summary>
	public override void intializeNGUILayerPosition( GameObject obj )
	{
		if( obj == null ){
			return;
		}

		// Adds depth × -0.001 to z, so depth 50 moves the object by -0.05. The offset is added to
		// the current local position, not assigned, so each call shifts z again.
		Vector3 pos = new Vector3( 0,0,0 );

		// Reads the components of the given object directly, not the cached ones. The first widget
		// found in the order label, sprite, 2D sprite, texture decides.
		UILabel nguiLabel = obj.GetComponent<UILabel>();
		if( nguiLabel != null ){
			pos.z = nguiLabel.depth * -0.001f;
			obj.transform.localPosition += pos;
			return;
		}
		UISprite nguiSpr = obj.GetComponent<UISprite>();
		if( nguiSpr != null ){
			pos.z = nguiSpr.depth * -0.001f;
			obj.transform.localPosition += pos;
			return;
		}
		UI2DSprite nguiSpr2d = obj.GetComponent<UI2DSprite>();
		if( nguiSpr2d != null ){
			pos.z = nguiSpr2d.depth * -0.001f;
			obj.transform.localPosition += pos;
			return;
		}
		UITexture nguiTex = obj.GetComponent<UITexture>();
		if( nguiTex != null ){
			pos.z = nguiTex.depth * -0.001f;
			obj.transform.localPosition += pos;
			return;
		}
	}

	/// <summary>
	/// NGUI関連のレイヤ番号を取得する
	/// </summary>
	public override int getObjectLayer( GameObject obj )
	{
		// A null object yields -1. An object with no NGUI widget is answered by the base.
		if( obj == null ){
			return -1;
		}

		UILabel nguiLabel = obj.GetComponent<UILabel>();
		if( nguiLabel != null ){
			return nguiLabel.depth;
		}
		UISprite nguiSpr = obj.GetComponent<UISprite>();
		if( nguiSpr != null ){
			return nguiSpr.depth;
		}
		UI2DSprite nguiSpr2d = obj.GetComponent<UI2DSprite>();
		if( nguiSpr2d != null ){
			return nguiSpr2d.depth;
		}
		UITexture nguiTex = obj.GetComponent<UITexture>();
		if( nguiTex != null ){
			return nguiTex.depth;
		}
		return base.getObjectLayer( obj );
	}

	/// <summary>
	/// NGUI関連のレイヤ番号を設定する
	/// </summary>
	public override bool setObjectLayer( GameObject obj , int layer )
	{
		if( obj == null ){
			return false;
		}

		// Sets the depth and then applies the matching z offset. Calling this again with the same
		// layer still adds another offset. Returns true when an NGUI widget handled the call.
		UILabel nguiLabel = obj.GetComponent<UILabel>();
		if( nguiLabel != null ){
			nguiLabel.depth = layer;
			intializeNGUILayerPosition( obj );
			return true;
		}
		UISprite nguiSpr = obj.GetComponent<UISprite>();
		if( nguiSpr != null ){
			nguiSpr.depth = layer;
			intializeNGUILayerPosition( obj );
			return true;
		}
		UI2DSprite nguiSpr2d = obj.GetComponent<UI2DSprite>();
		if( nguiSpr2d != null ){
			nguiSpr2d.depth = layer;
			intializeNGUILayerPosition( obj );
			return true;
		}
		UITexture nguiTex = obj.GetComponent<UITexture>();
		if( nguiTex != null ){
			nguiTex.depth = layer;
			intializeNGUILayerPosition( obj );
			return true;
		}
		return base.setObjectLayer( obj , layer );
	}

	/// <summary>
	/// NGUIのテキストを定義しているかどうか
	/// </summary>
	public override bool isNGUIText
	{
		get {
			// True exactly when initializeData found a UILabel. This flag selects the NGUI text
			// path in the text-box methods.
			if( textlabel == null ){
				return false;
			}else{
				return true;
			}
		}
	}

	/// <summary>
	/// Raw accessors for the cached components. Each returns null before initializeData or when
	/// that component is absent.
	/// </summary>
	public UILabel getNGUITextlabel
	{
		get {
			return textlabel;
		}
	}

	/// <summary>
	/// NGUITex用のテキスト
	/// </summary>
	public override void setNGUIText( string text )
	{
		// Silently ignored on objects without a label.
		if( textlabel == null ){
			return;
		}

		textlabel.text = text;
	}

	/// <summary>
	/// NGUISpriteを定義しているかどうか
	/// </summary>
	public override bool isNGUISprite
	{
		get {
			if( nguiSpr == null ){
				return false;
			}else{
				return true;
			}
		}
	}

	public UISprite getNGUISprite
	{
		get {
			return nguiSpr;
		}
	}

	/// <summary>
	/// NGUISprite2Dを定義しているかどうか
	/// </summary>
	public override bool isNGUISprite2D
	{
		get {
			if( nguiSpr2d == null ){
				return false;
			}else{
				return true;
			}
		}
	}

	public UI2DSprite getNGUISprite2D
	{
		get {
			return nguiSpr2d;
		}
	}

	/// <summary>
	/// NGUITextureを定義しているかどうか
	/// </summary>
	public override bool isNGUITexture
	{
		get {
			if( nguiTex == null ){
				return false;
			}else{
				return true;
			}
		}
	}

	public UITexture getNGUITexture
	{
		get {
			return nguiTex;
		}
	}

	/// <summary>
	/// NGUIを利用したコンポーネントを定義しているかどうか
	/// </summary>
	public override bool isNGUIComponent
	{
		get {
			// True when any of the four widgets is cached. envNGUIScreen uses it as a gate.
			if( nguiSpr != null || textlabel != null || nguiSpr2d != null || nguiTex != null ){
				return true;
			}else{
				return false;
			}
		}
	}

	//テキストボックス用メッセージの設定
	public override bool setTextBoxMessage( char[] mess , int offset , bool noWait = false )
	{
		//NGUIのText領域の場合の処理

		if( isNGUIText ){

			// Rejects a null buffer, and any object that is not an output text box.
			if( mess == null ){
				return false;
			}

			if( objectKind != BriveRel.GameObjectKind.TextBox || textBoxType != BriveRel.TextBoxType.Output ){
				return false;
			}

		    //初期設定
			if( offset < 0 || offset >= mess.Length ){
			    // An out-of-range offset restarts from 0. For example, offset 10 on a 5-character
			    // buffer starts at 0.
			    this.textBoxOffset = 0;
			}else{
			    this.textBoxOffset = offset;
			}
			// The buffer is kept by reference. The read position is always textBoxOffset +
			// textBoxStrCount, and textBoxStrCount counts characters consumed since the offset.
			this.textBoxStr = mess;

			this.textBoxStrCount = 0;

			// The label is reset to a fixed color-markup prefix. The existing comment says text
			// must not end with ']'.
			textlabel.text = "[2d1e0a]";	//文章が']'で終わると問題が起こる

		    //待ち時間なし
		    if( noWait ){

		        //一括で終了させる場合は停止しているかどうかは無視して進める。

			        this.fTextStatus = BriveRel.TextBoxSatus.End;

			        // Immediate mode reveals characters until the first page or line pause, or
			        // until the end of the buffer. Status starts as End and is overwritten when a
			        // pause is hit.
			        if( textBoxStr != null ){

			            while( textBoxOffset + textBoxStrCount < textBoxStr.Length ){

			                //'\n' 改行 'P' ファハファハの値の場合は表示しないように変換する
			                if( textBoxStr[ textBoxOffset + textBoxStrCount ] == '\f' ){

						        // A form feed pauses with PfWait and is consumed. At the buffer
						        // end the status becomes End instead. If a newline follows and the
						        // message system uses the CR_LF form-feed type, that newline is
						        // consumed too, so the next resume starts after it.
						        this.fTextStatus = BriveRel.TextBoxSatus.PfWait;

			                    textBoxStrCount++;

			                    if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
			                        this.fTextStatus = BriveRel.TextBoxSatus.End;
			                    }else if( textBoxOffset + textBoxStrCount < textBoxStr.Length && textBoxStr[textBoxOffset + textBoxStrCount] == '\n' ){
			                    	//コレは改行文字ですので、落とします。
			                    	MessageSystem targetSystem = getMessageSystemHandle( this.gameObject );
									if( targetSystem != null ){
				                    	if( targetSystem.formFeed == MessageSystem.FormFeedType.CR_LF ){
					                    	textBoxStrCount++;
					                    }
					                }
			                    }

			                    break;
			                }else if( textBoxStr[ textBoxOffset + textBoxStrCount ] == '\n' ){
		                    	// When checkLineText rejects the newline, it is skipped without
		                    	// pausing and the loop continues.
		                    	if( checkLineText( textBoxStr , textBoxOffset + textBoxStrCount ) == false ){
		                        	textBoxStrCount++;
		                        	continue;
		                    	}

						        // Otherwise the newline pauses with LfWait and is consumed.
						        this.fTextStatus = BriveRel.TextBoxSatus.LfWait;

			                    textBoxStrCount++;

			                    if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
			                        this.fTextStatus = BriveRel.TextBoxSatus.End;
			                    }

			                    break;
			                }else{

			                    // This branch does not advance textBoxStrCount itself. The loop
			                    // can only move forward through checkCommand's handling of the
			                    // position.
			                    char ret = checkCommand( textBoxStr );

			                	//本来、表示しない文字はコマンドのスキップなどで、
			                	//あらかじめ表示対象の文字を残すように変更している
			                    if( ret == '\u0002' ){

			                		//ここはスルーする。
			                		//do nothing.

			                    }else if( ret == '\f' || ret == '\n' || ret == '\0' ){

			                		//2019/7/2 設計原則に則って改修
			                		//行送り+文字追加を同時に行ったら文字が途中で止まるため、
			                		//コマンド実行の中で実行するべき動作が、ここがリトライに
			                		//返ししてしまったため、おかしな動作になっていた

			                		//待ち状態はすぐに終わらせる
			                        if( fTextStatus == BriveRel.TextBoxSatus.SkipBlockEnd || fTextStatus == BriveRel.TextBoxSatus.WaitCommand ){
			                            // While checkCommand leaves a skip-block or wait-command
			                            // status, setup stops here. This is the only path where
			                            // the method returns true.
			                            textWaitTime = 0.07f;
			                            return true;
			                        }

			                        // Pending color markup is flushed into the label when a
			                        // control value comes back.
			                        if( colorStr != null ){
			                        	textlabel.text += colorStr;
			                        	colorStr = null;
			                        }

			                    }else{

			                        // effect_flag is fixed to false, so every returned character
			                        // is appended.
			                        bool effect_flag = false;	//エフェクトは出力しない

			                        if( effect_flag == false ){
				                        textlabel.text += ret;
			                        }

			                        // Once the buffer is consumed, the status becomes End.
			                        if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
				                        this.fTextStatus = BriveRel.TextBoxSatus.End;
			                        }
			                    }
			                }
			            }
			        }
		    }else{
		        // Timed mode: executeTextOutput reveals the text frame by frame.
		        this.fTextStatus = BriveRel.TextBoxSatus.Run;
		    }

		    // Primes the timer so the first tick can already emit. For example, with speed 0.05
		    // and a frame time of 0.016, the total 0.086 emits one character and leaves 0.036.
		    textWaitTime = 0.07f;

		}else{
			// Objects without a label use the base text box.
			return base.setTextBoxMessage( mess , offset , noWait );
		}

		// Both modes return false after setup.
		return false;
	}

	//テキストボックス用メッセージの設定
	public override void executeTextOutput()
	{
		//NGUIのText領域の場合の処理

		if( isNGUIText ){

			//今のところ、メッセージを表示するモードの時しか動作しない。
			switch( this.fTextStatus )
			{
			    // Only Run reveals characters. The pause and End statuses do nothing here.
			    case BriveRel.TextBoxSatus.Run:

				    // A stop flag, or a resource load in progress, breaks before time is added.
				    // Paused time therefore does not accumulate, and no burst of characters
				    // follows the pause.
				    if( isMessageStop == true ){
				        break;
				    }

			        //負荷を下げるために、リソースのロード中は
			        //テキストメッセージを停止する。
			        //これは、音楽のフェードインの時に停止させるための処理。
			        if( Sy.Util.SyResources.IsLoading == true ){
			            break;
			        }

			        //1文字毎に時間を置く
			        textWaitTime += Time.deltaTime;

			        // A per-line speed greater than 0 overrides the object's own speed.
			        float speed = textSpeed;
			        
			        //行別設定値があれば使う
			        float line_speed = getMessageSpeed;
			        if( line_speed > 0 ){
			        	speed = line_speed;
			        }

			        // Each pass emits at most one character and then subtracts speed. For example,
			        // speed 0.05 with 0.16 accumulated gives up to three characters and leaves
			        // 0.01, unless a pause stops the loop first.
			        while( textWaitTime >= speed ){

				        // An empty buffer, or one fully consumed, ends the output.
				        if( textBoxStr != null && textBoxOffset + textBoxStrCount < textBoxStr.Length ){

					        //'\n' 改行 'P' ファハファハの値の場合は表示しないように変換する
					        if( textBoxStr[ textBoxOffset + textBoxStrCount ] == '\f' ){

						        this.fTextStatus = BriveRel.TextBoxSatus.PfWait;

						        textBoxStrCount++;

						        if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
						            this.fTextStatus = BriveRel.TextBoxSatus.End;
						        }else if( textBoxOffset + textBoxStrCount < textBoxStr.Length && textBoxStr[textBoxOffset + textBoxStrCount] == '\n' ){
			                    	//コレは改行文字ですので、落とします。
			                    	MessageSystem targetSystem = getMessageSystemHandle( this.gameObject );
									if( targetSystem != null ){
				                    	if( targetSystem.formFeed == MessageSystem.FormFeedType.CR_LF ){
					                    	textBoxStrCount++;
					                    }
					                }
						        }
					        }else if( textBoxStr[ textBoxOffset + textBoxStrCount ] == '\n' ){
						    	// A rejected newline is skipped. An accepted one sets LfWait.
						    	// Either way the newline is consumed, and the status check below
						    	// ends this frame.
						    	if( checkLineText( textBoxStr , textBoxOffset + textBoxStrCount ) == false ){
					            	textBoxStrCount++;
						    	}else{
							        this.fTextStatus = BriveRel.TextBoxSatus.LfWait;
							        textBoxStrCount++;
						    	}
					        }else{

					            char ret = checkCommand( textBoxStr );

					            //2バイト以上の文字を読み取ったときに、次の行に移動する
					            if( ret == '\u0002' ){
					                // Breaks without subtracting speed, so the accumulated time
					                // carries over to the next frame.
					                break;
					            }

					        	// Pending color markup is flushed before any non-skip result,
					        	// including control values.
					        	if( colorStr != null ){
					        		textlabel.text += colorStr;
					        		colorStr = null;
					        	}

				                //本来、表示しない文字はコマンドのスキップなどで、
			                	//あらかじめ表示対象の文字を残すように変更している
					            if( ret != '\f' && ret != '\n' && ret != '\0' ){

					                bool effect_flag = false;	//エフェクトは出力しない

					                if( effect_flag == false ){
						                textlabel.text += ret;
					                }
					            }
					        }

					        // End takes effect as soon as the last character is consumed, even
					        // when it was just emitted.
					        if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
					            this.fTextStatus = BriveRel.TextBoxSatus.End;
					        }

				            //文字毎の待ち時間と表示タイミングを取る
				            textWaitTime-= speed;

					    }else{
						    //通常終了の場合もあるので、ステータスを変更して終了する。
						    this.fTextStatus = BriveRel.TextBoxSatus.End;
					    }

					    //表示モード？なら抜ける
					    if( this.fTextStatus != BriveRel.TextBoxSatus.Run && this.fTextStatus != BriveRel.TextBoxSatus.SkipBlockEnd ){
						    // Output continues within a frame only while the status is Run or
						    // SkipBlockEnd. Any pause or End stops it.
						    break;
					    }
				    }
			        break;

			    case BriveRel.TextBoxSatus.LfWait:
			    break;

			    case BriveRel.TextBoxSatus.PfWait:
			    break;

			    case BriveRel.TextBoxSatus.End:
			    break;

			    case BriveRel.TextBoxSatus.WaitCommand:
			    break;
			}
		}else{
			base.executeTextOutput();
		}
	}

	/// <summary>
	/// テキストボックスのクリック（ボタン押下)
	/// 基本的にコピーだが、NGUIボタンをマルチタッチで実行する場合は、
	/// Buffer+Reset の形でチャンスを一つにする
	/// </summary>
	public override bool isNGUIButtonPress
	{
		get {

			if( isNGUIText == false ){
				//比較対象ではない場合は無条件にfalse
				return false;
			}

			// Read-and-clear: a set flag is reported once, then reset, so only the first reader
			// sees the press. Objects without a label always get false, and the flag is left
			// untouched.
			bool ret = fNGUIButton;
			fNGUIButton = false;

			return ret;
		}
	}

	//更新停止（強制終了）
	public override void demandNoWait()
	{
		//NGUIのText領域の場合の処理

		if( isNGUIText ){
			
				//強制的に即時出力を行うために追加
				this.fTextStatus = BriveRel.TextBoxSatus.End;

				// Drains like the immediate mode of setTextBoxMessage, continuing from the current
				// position without resetting the label. It stops at the first page or line pause.
				if( textBoxStr != null ){

					while( textBoxOffset + textBoxStrCount < textBoxStr.Length ){

						//'\n' 改行 'P' ファハファハの値の場合は表示しないように変換する
						if( textBoxStr[ textBoxOffset + textBoxStrCount ] == '\f' ){

							this.fTextStatus = BriveRel.TextBoxSatus.PfWait;

							textBoxStrCount++;

							if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
								this.fTextStatus = BriveRel.TextBoxSatus.End;
							}else if( textBoxOffset + textBoxStrCount < textBoxStr.Length && textBoxStr[textBoxOffset + textBoxStrCount] == '\n' ){
								//コレは改行文字ですので、落とします。
								MessageSystem targetSystem = getMessageSystemHandle( this.gameObject );
								if( targetSystem != null ){
			                    	if( targetSystem.formFeed == MessageSystem.FormFeedType.CR_LF ){
			                    		textBoxStrCount++;
			                    	}
			                    }
			                }

						    break;
						}else if( textBoxStr[ textBoxOffset + textBoxStrCount ] == '\n' ){
						    	if( checkLineText( textBoxStr , textBoxOffset + textBoxStrCount ) == false ){
					            	textBoxStrCount++;
						        	continue;
						    	}

						        this.fTextStatus = BriveRel.TextBoxSatus.LfWait;

							textBoxStrCount++;

							if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
								this.fTextStatus = BriveRel.TextBoxSatus.End;
							}

						    break;
						}else{

							char ret = checkCommand( textBoxStr );

		            	    //2バイト以上の文字を読み取ったときに、次の行に移動する
				            if( ret == '\u0002' ){
				                //ここはスルーする。
				            }else if( ret == '\f' || ret == '\n' || ret == '\0' ){

		                		//2019/7/2 設計原則に則って改修
		                		//行送り+文字追加を同時に行ったら文字が途中で止まるため、
		                		//コマンド実行の中で実行するべき動作が、ここがリトライに
		                		//返ししてしまったため、おかしな動作になっていた

		                		//待ち状態はすぐに終わらせる
		                        if( fTextStatus == BriveRel.TextBoxSatus.WaitCommand || fTextStatus == BriveRel.TextBoxSatus.SkipBlockEnd ){
		                            // Unlike setTextBoxMessage, a pending skip-block or
		                            // wait-command status exits the loop here rather than
		                            // returning. That status is left in place.
		                            break;
		                        }

						        if( colorStr != null ){
						        	textlabel.text += colorStr;
						        	colorStr = null;
						        }

						    }else{

			                    // effect_flag is fixed to false, so every returned character is
			                    // appended.
			                    bool effect_flag = false;	//エフェクトは出力しない

								if( effect_flag == false ){
						            textlabel.text += ret;
								}

								if( textBoxOffset + textBoxStrCount >= textBoxStr.Length ){
									this.fTextStatus = BriveRel.TextBoxSatus.End;
								}
							}
						}
					}
				}
		}else{
			base.demandNoWait();
		}
	}

	/// <summary>
	/// 駆動元から色を取得する
	/// </summary>
	public override Color getNGUIColor
	{
		get{
			// Uses the same order as the other members. When several widgets exist, only the first
			// found is read. White is returned when none is cached.
			if( isNGUIText ){
				return textlabel.color;
			}

			if( isNGUISprite ){
				return nguiSpr.color;
			}

			if( isNGUISprite2D ){
				return nguiSpr2d.color;
			}

			if( isNGUITexture ){
				return nguiTex.color;
			}

			return Color.white;
		}
	}

	/// <summary>
	/// 駆動元から色を設定する
	/// </summary>
	public override void setNGUIColor( Color col )
	{
		// Only the first cached widget in order receives the color. With no widget cached, nothing
		// happens, and the base is not called.
		if( isNGUIText ){
			textlabel.color = col;
			return;
		}

		if( isNGUISprite ){
			nguiSpr.color = col;
			return;
		}

		if( isNGUISprite2D ){
			nguiSpr2d.color = col;
			return;
		}

		if( isNGUITexture ){
			nguiTex.color = col;
			return;
		}
	}

	/// <summary>
	/// 駆動元から色を取得する
	/// </summary>
	public override Color getObjectColor( GameObject obj )
	{
		// Inspects the given object's components directly. A null object yields white.
		if( obj == null ){
			return Color.white;
		}

		UILabel nguiLabel = obj.GetComponent<UILabel>();
		if( nguiLabel != null ){
			return nguiLabel.color;
		}

		UISprite nguiSprite = obj.GetComponent<UISprite>();
		if( nguiSprite != null ){
			return nguiSprite.color;
		}
		UI2DSprite nguiSprite2D = obj.GetComponent<UI2DSprite>();
		if( nguiSprite2D != null ){
			return nguiSprite2D.color;
		}

		UITexture nguiTexture = obj.GetComponent<UITexture>();
		if( nguiTexture != null ){
			return nguiTexture.color;
		}

		return base.getObjectColor( obj );
	}

	/// <summary>
	/// 駆動元から色を設定する
	/// </summary>
	public override void setObjectColor( GameObject obj , Color col )
	{
		// Colors the first NGUI widget found on the object. Objects without one are handed to the
		// base.
		if( obj == null ){
			return;
		}

		UILabel nguiLabel = obj.GetComponent<UILabel>();
		if( nguiLabel != null ){
			nguiLabel.color = col;
			return;
		}

		UISprite nguiSprite = obj.GetComponent<UISprite>();
		if( nguiSprite != null ){
			nguiSprite.color = col;
			return;
		}

		UI2DSprite nguiSprite2D = obj.GetComponent<UI2DSprite>();
		if( nguiSprite2D != null ){
			nguiSprite2D.color = col;
			return;
		}

		UITexture nguiTexture = obj.GetComponent<UITexture>();
		if( nguiTexture != null ){
			nguiTexture.color = col;
			return;
		}

		base.setObjectColor( obj , col );
	}

	/// <summary>
	/// 指定された座標系から座標値をNGUIの座標値に変換する
	/// </summary>
	public override void convertNGUIAnchor()
	{
		//NGUIのルートオブジェクトを侵してしまうのでこの処理を止める
		if( BriveRel.MainSystemCore.Instance == null ){
			return;
		}

		//全体設定
		if( scrAnchor != BriveRel.ScreenAnchor.Center ){
			// Center anchors return with nothing changed. Other anchors look up and cache the root
			// on first use.
			if( this.uiRoot == null ){
				if( BriveRel.MainSystemCore.Instance.getNGUIObject != null ){
					this.uiRoot = BriveRel.MainSystemCore.Instance.getNGUIObject.GetComponent<UIRoot>();
				}
			}

			// Wide stretches any sprite, 2D sprite and texture to activeHeight × aspect. For
			// example, 720 at aspect 2.0 gives 1440×720. Labels are not resized.
			if( scrAnchor == BriveRel.ScreenAnchor.Wide ){
				if( nguiSpr != null || nguiSpr2d != null || nguiTex != null ){
					if( this.uiRoot != null ){
						float aspect = SafeScreen.aspect;
						int activeHeight = this.uiRoot.activeHeight;
						int activeWidth = (int)( this.uiRoot.activeHeight * aspect );
						if( nguiSpr != null ){
							nguiSpr.SetDimensions( activeWidth , activeHeight );
						}
						if( nguiSpr2d != null ){
							nguiSpr2d.SetDimensions( activeWidth , activeHeight );
						}
						if( nguiTex != null ){
							nguiTex.SetDimensions( activeWidth , activeHeight );
						}
					}
				}

			}else{

				if( this.uiRoot != null ){
					float aspect = SafeScreen.aspect;
					// Other anchors store half the extra width, measured against the main system's
					// base aspect, as a shared value. For example, height 720 at aspect 2.0 gives
					// 1440, against 1280 at 16/9, for a difference of 80.
					int maxWidth = (int)( this.uiRoot.manualHeight * aspect );

		            int defActiveWidth = (int)( this.uiRoot.manualHeight * BriveRel.MainSystemCore.Instance.getScreenAspect );

		            BriveRel.MainSystemCore.Instance.setNGUIDifferenceWidth( ( maxWidth - defActiveWidth ) / 2 );
				}

				// A zero difference leaves the position untouched. When the root is missing, the
				// previously stored shared value is used.
				if( BriveRel.MainSystemCore.Instance.getNGUIDifferenceWidth != 0 ){

					Vector3 vec = this.gameObject.transform.localPosition;

			        // Right anchors move right of scrBaseX by the difference, and every other
			        // anchor moves left. For example, base 300 with difference 80 gives 380 or
			        // 220. Only x changes.
			        if( scrAnchor == BriveRel.ScreenAnchor.Right ){
			            vec.x = (float)( this.scrBaseX + BriveRel.MainSystemCore.Instance.getNGUIDifferenceWidth );
			        }else{
			            vec.x = (float)( this.scrBaseX - BriveRel.MainSystemCore.Instance.getNGUIDifferenceWidth );
			        }

			        // The same vector is also stored as basePos.
			        this.gameObject.transform.localPosition = (Vector3)( this.basePos = vec );
				}
			}
		}
	}
}
