/*
 * Gives this behaviour class wrappers that find a MessageSystem and pass one setting to it, a
 * recursive visibility toggle for renderers, and a static queue of message commands shared by
 * every instance. Most wrappers look up a system by name first and fall back to the one tied to
 * this object; when neither is found the call does nothing. The queue is created by
 * initalizeMessageCommand and filled by setMessageCommand, which ignores a command already queued
 * for the same target. execxuteMessageCommand steps it each frame, skipMessageCommand runs through
 * it, and the remove methods empty it in whole or for one system. The last group reads and swaps
 * the texture on a SpriteRenderer or plain Renderer and sets sprite sorting order down a
 * hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.CompilerServices;

namespace BriveRel
{
    /// <summary>動作オブジェクトベースクラス</summary>
    // ===========================================================================

    public partial class OtherObjectActionCore : MonoBehaviour
    {
        #region メッセージ関連
        // ===========================================================================

        /// <summary>メッセージログの保存</summary>
        protected void setMessageLog(int width, int height, int logSpace, bool logDispose, bool logWaitCancel)
        {
            // Only the system tied to this object is used here, with no lookup by name; without
            // one the log settings are dropped silently.
            MessageSystem ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.preservationLog(width, height, logSpace, logDispose, logWaitCancel);
            return;
        }

        /// <summary>メッセージログの表示位置オフセット変更</summary>
        protected void setMessageLogOffset(string name, int offset)
        {
            MessageSystem ms = null;
            // A null name skips the named lookup. A name that finds nothing also falls back to
            // this object's own system, so a mistyped name changes the local window instead of
            // failing.
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setLogOffset(offset);
            return;
        }

        /// <summary>メッセージシステムサイズ変更</summary>
        protected void setMessageScale(string name, Vector3 scale)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            // Same lookup order as setMessageLogOffset: named system first, then this object's
            // own, else nothing happens.
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setScale(scale);
            return;
        }

        /// <summary>メッセージシステムの表示有効無効</summary>
        protected void setMessageVisible(string name, bool flag)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setVisible(flag);
            return;
        }

        /// <summary>メッセージシステムのフォントサイズ変更</summary>
        private void setMessageFontSize(string name, int size)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setTextFontSize(size);
            return;
        }

        /// <summary>メッセージシステムを強制終了</summary>
        private void forcedDestroyMessage(string name)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            // The fallback applies here too, so a name that matches no system ends this object's
            // own message system.
            ms.forcedDestroy();
            return;
        }

        /// <summary>メッセージシステムの改行指定</summary>
        private void setMessageLineFeed(string name, bool flag)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setLineFeed(flag);
            return;
        }

        /// <summary>メッセージシステムのストップ設定</summary>
        private void setMessageStop(string name, bool flag)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setMessageStop(flag);
            return;
        }

        /// <summary>メッセージシステムの相対オブジェクト</summary>
        private void setMessageRelatingObject(string name, GameObject obj, Vector3 vec, int anchor = 0)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            // anchor defaults to 0 when the caller omits it; obj, vec and anchor are passed
            // through unchanged.
            ms.relatingObject(obj, vec, anchor);
            return;
        }

        /// <summary>メッセージシステムのメッセージウィンドウ変更</summary>
        private void changeMessageWindowObject(string name, string objName)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.changeWindowObject(objName);
            return;
        }

        /// <summary>メッセージシステムのウィンドウポップアップ設定</summary>
        private void setMessageWindowPopUp(bool flag)
        {
            // Like setMessageLog, this takes no name and acts only on the system tied to this
            // object.
            MessageSystem ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setWindowPopUp(flag);
            return;
        }

        /// <summary>メッセージシステムのウィンドウ/テキストボックスのパディング設定</summary>
        private void setMessageWindowPadding(string name, Vector2 vec)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setWindowPadding(vec);
            return;
        }

        /// <summary>メッセージシステムのテキストボックス位置を設定</summary>
        private void setMessageWindowTextBoxOrigin(string name, Vector2 vec)
        {
            MessageSystem ms = null;
            if (name != null) ms = this.getMessageSystemHandle(name);
            if (ms == null) ms = this.getMessageSystemHandle(this.gameObject);
            if (ms == null)
                return;

            ms.setTextBoxOrigin(vec);
            return;
        }

        /// <summary>対象オブジェクトの表示有効無効</summary>
        public void setVisible(GameObject obj, bool flag)
        {
            // A null object ends the walk for that branch only; the recursion below never passes
            // null, because GetChild returns existing children.
            if (obj == null)
                return;

            // レンダラー有効/無効
            UISprite _us = obj.GetComponent<UISprite>();
            // Each UI widget type is checked on its own, so an object holding several of them has
            // all of them switched together.
            if (_us != null) _us.enabled = flag;
            UI2DSprite _u2s = obj.GetComponent<UI2DSprite>();
            if (_u2s != null) _u2s.enabled = flag;
            UITexture _ut = obj.GetComponent<UITexture>();
            if (_ut != null) _ut.enabled = flag;
            UILabel _tm = obj.GetComponent<UILabel>();
            if (_tm != null) _tm.enabled = flag;
            // The TextMesh branch runs only when no Renderer was found on the object itself.
            if (obj.transform.GetComponent<Renderer>() != null) { obj.transform.GetComponent<Renderer>().enabled = flag; }
            else { TextMesh _tm2 = obj.GetComponent<TextMesh>(); if (_tm2 != null && _tm2.GetComponent<Renderer>() != null) { _tm2.GetComponent<Renderer>().enabled = flag; } }

            // 子オブジェクトの設定
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                // Every descendant gets the same flag. Only renderers and widgets are toggled and
                // the GameObjects stay active, so their scripts keep running while hidden.
                this.setVisible(obj.transform.GetChild(i).gameObject, flag);
            }
            return;
        }
        #endregion
        #region シーン管理メッセージ送り
        // ===========================================================================

        /// <summary>メッセージコマンドの初期化</summary>
        public static void initalizeMessageCommand()
        {
            // Replaces the shared list with a new empty one. Every other static method here works
            // on this list, so this must run before commands are added or executed.
            OtherObjectActionCore.messComm = new List<MessageCommand>();
            return;
        }

        /// <summary>メッセージのカウント</summary>
        public static int getMessageCommandCount
        {
            get
            {
                // Reports 0 before initalizeMessageCommand has run, not an error.
                if (OtherObjectActionCore.messComm == null)
                    return 0;

                return OtherObjectActionCore.messComm.Count;
            }
        }

        // 既に命令されているかチェック
        public static int hasMessageCommand(int command, GameObject obj)
        {
            if (OtherObjectActionCore.messComm == null)
                return -1;

            for (int i = 0; i < OtherObjectActionCore.messComm.Count; i++)
            {
                if (OtherObjectActionCore.messComm[i] == null)
                    continue;

                // A null obj acts as a wildcard. For a list of [command 3 on A, command 3 on B],
                // hasMessageCommand(3, B) returns 1 and hasMessageCommand(3, null) returns 0, the
                // first match by position.
                if (obj == null)
                {
                    if (OtherObjectActionCore.messComm[i].command == command)
                        return i;
                }
                else if (OtherObjectActionCore.messComm[i].command == command &&
                    OtherObjectActionCore.messComm[i].targetObj == obj)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>コマンドのセットアップ</summary>
        public static void setMessageCommand(OtherObjectActionCore pObj, int command, GameObject obj,
            float[] vec, float[] color, float time, int layer, float range, Dictionary<string, object> extParam = null)
        {
            // A command already queued for this target, or for any target when obj is null, is
            // dropped without notice, so the same request never runs twice at once.
            if (OtherObjectActionCore.hasMessageCommand(command, obj) != -1)
                return;

            // コマンドを設定
            OtherObjectActionCore.MessageCommand mc = new OtherObjectActionCore.MessageCommand();
            mc.setProcessObject(pObj);
            mc.setParam(command, obj, vec, color, time, layer, range, extParam);
            // Appending keeps queue order equal to registration order, and that order decides
            // which command execxuteMessageCommand reaches first.
            OtherObjectActionCore.messComm.Add(mc);
            return;
        }

        /// <summary>メッセージコマンドを除去</summary>
        public static void removeMessageCommand(object obj)
        {
            if (obj == null)
                return;

            // A value that is not a MessageCommand becomes null after the cast, and nothing in the
            // list matches it, so the list is left unchanged.
            OtherObjectActionCore.MessageCommand mc = obj as OtherObjectActionCore.MessageCommand;
            OtherObjectActionCore.messComm.Remove(mc);
            return;
        }

        /// <summary>すべてのコマンドを除去</summary>
        public static void removeAllMessageCommand(MessageSystem targetMsys = null)
        {
            // With no target system the whole queue is cleared, including commands owned by other
            // windows.
            if (targetMsys == null)
            {
                OtherObjectActionCore.messComm.Clear();
                return;
            }
            else
            {
                // Each pass removes at most one match and restarts from index 0, because RemoveAt
                // shifts later items down. The loop ends when a full pass finds nothing to remove.
                while (OtherObjectActionCore.messComm.Count > 0)
                {
                    bool flag = false;
                    for (int i = 0; i < OtherObjectActionCore.messComm.Count; i++)
                    {
                        if (OtherObjectActionCore.messComm[i].procObj == null)
                            continue;

                        // GetComponentInParent also checks the object itself, so a command matches
                        // when its process object sits on or under the target system. Commands
                        // with no process object or no parent system stay queued.
                        MessageSystem msys = OtherObjectActionCore.messComm[i].procObj.gameObject.GetComponentInParent<MessageSystem>();
                        if (msys == null)
                            continue;

                        if (!msys.Equals(targetMsys))
                            continue;

                        // Example: queue [X under S, Y under T, Z under S] with target S. Pass one
                        // removes X, pass two removes Z, and pass three finds no match, leaving
                        // [Y].
                        OtherObjectActionCore.messComm.RemoveAt(i);
                        flag = true;
                        break;
                    }
                    if (!flag)
                        break;
                }
            }
            return;
        }

        /// <summary>命令登録フレーム処理</summary>
        public static void execxuteMessageCommand()
        {
            for (int i = 0; i < OtherObjectActionCore.messComm.Count; i++)
            {
                // A true result stops the walk, so commands queued after it wait for a later
                // frame; a false result lets the next command run in the same frame.
                if (OtherObjectActionCore.messComm[i].execute(false))
                    break;
            }
            return;
        }

        /// <summary>命令のスキップ処理</summary>
        public static void skipMessageCommand()
        {
            bool flag = false;
            for (int i = 0; i < OtherObjectActionCore.messComm.Count; i++)
            {
                // Skip mode walks the queue the same way, passing true to execute so each command
                // can take its skip path.
                if (OtherObjectActionCore.messComm[i].execute(true))
                {
                    flag = true;
                    break;
                }
            }
            // After any command returns true, the whole walk starts again from the front by
            // recursion. It ends only on a pass where no command returns true.
            if (flag)
                OtherObjectActionCore.skipMessageCommand();
            return;
        }
        #endregion
        #region 拡張スクリプト用ファンクション
        // ===========================================================================

        /// <summary>テクスチャサイズを取得</summary>
        public virtual Vector2 getTextureSize()
        {
            Vector2 v2 = new Vector2(0f, 0f);

            // An object with text content reports no texture, so callers get (0, 0) rather than a
            // size.
            if (textSource != null && textSource.Length > 0)
                return v2;

            if (base.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                if (base.gameObject.GetComponent<SpriteRenderer>().sprite == null ||
                    base.gameObject.GetComponent<SpriteRenderer>().sprite.texture == null)
                    return v2;

                // The size is that of the whole texture behind the sprite, not the sprite's own
                // rectangle, which may be smaller after changeTexture crops it.
                v2.Set(base.gameObject.GetComponent<SpriteRenderer>().sprite.texture.width,
                    base.gameObject.GetComponent<SpriteRenderer>().sprite.texture.height);
            }
            else
            {
                if (base.gameObject.GetComponent<Renderer>() == null ||
                    base.gameObject.GetComponent<Renderer>().material == null ||
                    base.gameObject.GetComponent<Renderer>().material.mainTexture == null)
                    return v2;

                v2.Set(base.gameObject.transform.GetComponent<Renderer>().material.mainTexture.width,
                    base.gameObject.transform.GetComponent<Renderer>().material.mainTexture.height);
            }
            return v2;
        }
        /// <summary>テクスチャ名を取得</summary>
        public virtual string getTextureName()
        {
            // Mirrors getTextureSize: text objects and objects with no texture return null, not an
            // empty name.
            if (this.textSource != null && textSource.Length > 0)
                return null;

            if (base.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                if (base.gameObject.GetComponent<SpriteRenderer>().sprite == null ||
                    base.gameObject.GetComponent<SpriteRenderer>().sprite.texture == null)
                    return null;

                return base.gameObject.GetComponent<SpriteRenderer>().sprite.texture.name;
            }
            else
            {
                if (base.gameObject.GetComponent<Renderer>() == null ||
                    base.gameObject.GetComponent<Renderer>().material == null ||
                    base.gameObject.GetComponent<Renderer>().material.mainTexture == null)
                    return null;

                return base.gameObject.transform.GetComponent<Renderer>().material.mainTexture.name;
            }
        }
        /// <summary>テクスチャを変更</summary>
        public virtual void changeTexture(Texture2D tex)
        {
            if (tex == null)
                return;

            if (textSource != null && textSource.Length > 0)
                return;

            if (base.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // A zero in either axis means no native size is set, so the full texture is used.
                // Either way the size is then capped by the texture below.
                Vector2 createSize = MainSystemCore.Instance.getCreateTextureNativeSize();
                if (createSize.x == 0 || createSize.y == 0)
                {
                    createSize.x = tex.width;
                    createSize.y = tex.height;
                }
                // Example: native 1024x768 with an 800x600 texture gives an 800x600 rect; native
                // 512x512 gives a 512x512 rect cut from the texture's bottom-left corner.
                createSize.x = Mathf.Min(createSize.x, tex.width);
                createSize.y = Mathf.Min(createSize.y, tex.height);

                // The pivot is the sprite's centre, and PIXEL_TO_UNIT sets how many texture pixels
                // make one world unit.
                base.gameObject.GetComponent<SpriteRenderer>().sprite =
                    Sprite.Create(tex, new Rect(0, 0, createSize.x, createSize.y), new Vector2(0.5f, 0.5f), OtherObjectActionCore.PIXEL_TO_UNIT);
            }
            else
            {
                if (base.gameObject.GetComponent<Renderer>() == null ||
                    base.gameObject.GetComponent<Renderer>().material == null)
                    return;

                // Non-sprite renderers get the whole texture as the material's main texture, with
                // no cropping to the native size.
                base.gameObject.transform.GetComponent<Renderer>().material.mainTexture = tex;
            }
        }
        /// <summary>オブジェクトのレイヤー値を取得</summary>
        public virtual int getObjectLayer(GameObject obj)
        {
            if (obj == null)
                return -1;

            // Only a SpriteRenderer's sortingOrder counts as a layer here; any other object
            // reports -1.
            SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
            if (sr == null)
                return -1;

            return sr.sortingOrder;
        }
        /// <summary>オブジェクトのレイヤー値を設定</summary>
        public virtual bool setObjectLayer(GameObject obj, int layer)
        {
            // Negative layers are refused, as are objects without a SpriteRenderer; the false
            // result lets setObjectLayerWithChild stop descending.
            if (obj == null || layer < 0)
                return false;

            SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
            if (sr == null)
                return false;

            sr.sortingOrder = layer;
            return true;
        }
        /// <summary>オブジェクトのレイヤー値を子オブジェクトと共に設定</summary>
        public void setObjectLayerWithChild(GameObject obj, int layer)
        {
            if (this.setObjectLayer(obj, layer) == false)
                return;

            // A leaf object ends the recursion after its own layer is set.
            if (obj.transform.childCount == 0)
                return;

            for (int i = 0; i < obj.transform.childCount; i++)
            {
                // Each level down gets one higher: an object set to 5 gives children 6 and
                // grandchildren 7. A child without a SpriteRenderer is skipped with all of its
                // descendants.
                this.setObjectLayerWithChild(obj.transform.GetChild(i).gameObject, layer + 1);
            }
            return;
        }
        #endregion
    }
}
