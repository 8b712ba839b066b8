/*
 * AnimatorPlayerMGR is a process-wide registry that holds up to 30 AnimatorPlayer objects packed
 * at the front of an array, where callers can add, remove and look them up by owning MonoBehaviour
 * or by index. AnimatorPlayer drives a Mecanim Animator by state index. State labels, forced
 * flags, the parameter name, the control mode, idle number and base-animation flag must be set
 * before initialize, because initialize reads them when it hashes each "Layer.State" name per
 * layer. A state change either jumps straight to a state with Animator.Play, or writes an integer
 * parameter and leaves the transition to the controller. The second way is used when parameter
 * control is on or the current state's forced flag is set. check is meant to run every frame: it
 * detects when a state has finished, pauses or syncs the parameter, and in direct mode falls back
 * to the idle state.
 */
using System;
using UnityEngine;

namespace BriveRel
{
    /// <summary>
    /// 管理クラス
    /// </summary>
    public class AnimatorPlayerMGR
    {
        /// <summary>
        /// AnimatorPlayerの最大生成数
        /// </summary>
        public const int ANIM_PLAYER_COUNT = 30;

        /// <summary>
        /// AnimatorPlayerを生成した数
        /// </summary>
        private int animPlayerCount;

        /// <summary>
        /// 最大sizeのAnimatorPlayer
        /// </summary>
        private AnimatorPlayer[] animPlayer = new AnimatorPlayer[ANIM_PLAYER_COUNT];

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private AnimatorPlayerMGR()
        {
            initialize();
        }

        // Singletone
        private static AnimatorPlayerMGR instance = new AnimatorPlayerMGR();
        public static AnimatorPlayerMGR Instance { get { return instance; } }

        /// <summary>
        /// 初期化
        /// </summary>
        private void initialize()
        {
            for (int i = 0; i < ANIM_PLAYER_COUNT; i++)
            {
                animPlayer[i] = null;
            }

            animPlayerCount = 0;
        }

        /// <summary>
        /// 使用するAnimatorPlayerを追加
        /// </summary>
        /// <param name="obj">追加対象のAnimatorPlayer</param>
        public void add(AnimatorPlayer obj)
        {
            if (obj == null)
            {
                return;
            }
            if (animPlayerCount >= ANIM_PLAYER_COUNT)
            {
                return;
            }

            // No duplicate check is made, so the same player can fill two slots; resume removes
            // only the first of them.
            animPlayer[animPlayerCount++] = obj;
        }

        /// <summary>
        /// 使用終了したAnimatorPlayerを破棄
        /// </summary>
        /// <param name="obj">破棄するAnimatorPlayer</param>
        public void resume(AnimatorPlayer obj)
        {
            if (obj == null)
            {
                return;
            }
            if (animPlayerCount < 0)
            {
                return;
            }

            int index = -1;
            // Players are compared by reference; the first matching slot is the one removed.
            for (int i = 0; i < animPlayerCount; i++)
            {
                if (animPlayer[i] == obj)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return;
            }

            // Later entries shift one slot left to keep the array packed. For example, [A,B,C]
            // with count 3 minus A becomes [B,C,C] with count 2; the last slot is not cleared but
            // lies beyond the count. Indices returned before this call by hasPlayer may now name a
            // different player.
            for (int i = index; i < animPlayerCount - 1; i++)
            {
                animPlayer[i] = animPlayer[i + 1];
            }
            animPlayerCount--;
        }

        /// <summary>
        /// AnimatorPlayerを管理しているかの確認
        /// </summary>
        /// <param name="obj">対象のMonoBehavior</param>
        /// <returns>結果</returns>
        public int hasPlayer(MonoBehaviour obj)
        {
            if (obj == null)
            {
                return -1;
            }

            for (int i = 0; i < animPlayerCount; i++)
            {
                // The first player whose owning MonoBehaviour equals obj wins; the returned index
                // is valid for getPlayer until the next resume.
                if (animPlayer[i].getBaseObject() != null && animPlayer[i].getBaseObject().Equals(obj))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// AnimatorPlayerの取得
        /// </summary>
        /// <param name="num">取得したいAnimatorPlayerの番号</param>
        /// <returns>取得したAnimatorPlayer</returns>
        public AnimatorPlayer getPlayer(int num)
        {
            if (num < 0 || num >= animPlayerCount)
            {
                return null;
            }

            return animPlayer[num];
        }
    }

    /// <summary>
    /// Animatorアニメーションを再生するクラス
    /// </summary>
    public class AnimatorPlayer
    {
        // 制御するMonoBehavior
        private MonoBehaviour baseObj;

        // 再生オブジェクト
        private Animator animator;

        // アニメーターのレイヤー名
        private string[] animatorLayerName;

        // 強制的に再生状態にする
        private bool[] forcedState;

        // 現在再生中のアニメーターのレイヤー
        private int currentAnimatorLayer;


        // ステートマシンのステート名
        private string[] animatorStateLabel;
        // ステートマシンのステートのハッシュ値
        private int[][] animatorStateLabelHash;

        // パラメーターの変更を行うラベル名
        private string animatorParamControlLabel = "status";

        // ステートの変更のタイプ
        private bool fAnimatorParamControl;

        // ステートが再生中か
        private bool fAnimatorPlaying;

        // アニメーターの速度
        private float animatorSpeed = 1;

        // アニメーション再生位置
        private int currentAnimatorStateNumber;
        /// <summary>
        /// Stays -1 until check first sees a looping state in parameter mode. isMotionBrending
        /// compares it with the current state number.
        /// </summary>
        private int currentAnimatorStateNumberBak = -1;
        /// <summary>
        /// Counts check calls since the last play, changeState, stop or rePlay. In direct mode,
        /// completion is tested only from the 2nd call for a non-looping state and from the 4th for
        /// a looping one, so the first calls after a start never end it.
        /// </summary>
        private int fAnimatorCheckLock;

        /// <summary>
        /// -1 means nothing pending. -2 means a non-looping state is running in parameter mode. A
        /// value of 0 or more is the index of a non-looping state that just finished, which the
        /// next check compares with the parameter.
        /// </summary>
        private int fLoopAnimatorPlaying = -1;
        private float lengthTimeBak;

        /// <summary>
        /// When false, initialize sets animator.speed to 0, so the controller stays frozen until
        /// the first play or changeState.
        /// </summary>
        private bool fPlayBaseAnime;
        /// <summary>
        /// State index that initialize starts in direct mode, and that check restarts whenever
        /// playback has stopped on some other non-looping state.
        /// </summary>
        private int idleNumber;
        /// <summary>
        /// Only stored and returned here; nothing else in this class reads it.
        /// </summary>
        private bool fMotionCancel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnimatorPlayer()
        {
        }

        /// <summary>
        /// MonoBehaviourの取得
        /// </summary>
        /// <returns>取得したMonoBehavior</returns>
        public MonoBehaviour getBaseObject()
        {
            return baseObj;
        }

        /// <summary>
        /// Animatorの取得
        /// </summary>
        /// <returns>取得したAnimator</returns>
        public Animator getAnimator() {
            return animator;
        }

        /// <summary>
        /// ステートマシンに設定したラベルの文字列設定
        /// </summary>
        /// <param name="str">ステートマシンに設定したラベルの文字列</param>
        public void setParamControlLabel(string str)
        {
            if (str == null || str.Length == 0)
            {
                return;
            }

            animatorParamControlLabel = str;
        }

        /// <summary>
        /// ステートラベルの設定
        /// </summary>
        /// <param name="str">設定するステートラベル</param>
        public void setStateLabel(string[] str)
        {
            if (str == null || str.Length == 0)
            {
                return;
            }

            animatorStateLabel = str;
        }

        /// <summary>
        /// ステートの再生強制状態設定
        /// </summary>
        /// <param name="state">設定するステートの再生強制状態</param>
        public void setForcedState(bool[] state)
        {
            if (state == null || state.Length == 0)
            {
                return;
            }

            forcedState = state;
        }

        /// <summary>
        /// パラメーターの変更方法を設定
        /// </summary>
        /// <param name="flag">trueでanimator.Play、falseでanimator.SetInteger</param>
        public void setParamControl(bool flag)
        {
            fAnimatorParamControl = flag;
        }

        /// <summary>
        /// パラメーターの変更方法を取得
        /// </summary>
        public bool getParamControl()
        {
            // The result is true when global parameter control is on or when the current state's
            // forced flag is set. check, changeState and playSimple use the same test.
            bool flag = fAnimatorParamControl;
            if (!flag)
            {
                if (animatorStateLabel != null)
                {
                    if (currentAnimatorStateNumber >= 0 && currentAnimatorStateNumber < animatorStateLabel.Length)
                    {
                        flag = forcedState[currentAnimatorStateNumber];
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// アイドル状態のステートのベースレイヤーの取得・設定
        /// </summary>
        /// <param name="flag">設定するアイドル状態のステートのベースレイヤー</param>
        public void setPlayBaseAnime(bool flag)
        {
            fPlayBaseAnime = flag;
        }

        /// <summary>
        /// 待機状態を設定
        /// </summary>
        /// <param name="val">設定する待機状態</param>
        public void setIdleNumber(int val) {
            idleNumber = val;
        }

        /// <summary>
        /// 待機状態を取得
        /// </summary>
        /// <returns>取得した待機状態</returns>
        public int getIdleNumber()
        {
            return idleNumber;
        }

        /// <summary>
        /// アニメーションのキャンセルする／しないを設定
        /// </summary>
        /// <param name="flag">キャンセルする／しない</param>
        public void setMotionCancel(bool flag)
        {
            fMotionCancel = flag;
        }

        /// <summary>
        /// アニメーションのキャンセルする／しないを取得
        /// </summary>
        /// <returns>取得した結果</returns>
        public bool getMotionCancel()
        {
            return fMotionCancel;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="obj">対象のMonoBehavior</param>
        /// <returns>結果</returns>
        public bool initialize(MonoBehaviour obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A player initializes once; once an Animator is held, further calls return false and
            // change nothing.
            if (animator != null)
            {
                return false;
            }

            baseObj = obj;

            animator = obj.GetComponent<Animator>();

            // baseObj has already been assigned, so a player without an Animator can still be
            // found by hasPlayer.
            if (animator == null)
            {
                return false;
            }

            if (fAnimatorParamControl)
            {
                if (animatorParamControlLabel != null)
                {
                    animator.SetInteger(animatorParamControlLabel, 0);
                }
            }

            fAnimatorCheckLock = 0;
            currentAnimatorLayer = 0;
            currentAnimatorStateNumber = 0;
            fAnimatorPlaying = false;
            // The Animator's own speed is captured before it may be zeroed below, so the first
            // play without an explicit speed restores it.
            animatorSpeed = animator.speed;

            if (!fPlayBaseAnime)
            {
                animator.speed = 0;
            }

            // レイヤー数の取得と名前の取得
            animatorLayerName = new string[animator.layerCount];
            for (int i = 0; i < animator.layerCount; i++)
            {
                animatorLayerName[i] = animator.GetLayerName(i);
            }

            // ステートの個数分ハッシュ値確保（アニメーター数*ステート数）
            animatorStateLabelHash = null;
            if (animatorStateLabel != null && animatorStateLabel.Length > 0)
            {
                // A state without a forced flag (none set, or fewer than the labels) is not forced.
                if (forcedState == null || forcedState.Length < animatorStateLabel.Length)
                {
                    // Array.Resize creates or extends the array, and the new entries are false.
                    // For example, 5 labels with 3 flags leaves states 3 and 4 not forced.
                    System.Array.Resize(ref forcedState, animatorStateLabel.Length);
                }
                animatorStateLabelHash = new int[animator.layerCount][];
                for (int i = 0; i < animator.layerCount; i++)
                {
                    animatorStateLabelHash[i] = new int[animatorStateLabel.Length];

                    // ハッシュ値の取得
                    for (int j = 0; j < animatorStateLabel.Length; j++)
                    {
                        animatorStateLabelHash[i][j] = Animator.StringToHash(animatorLayerName[i] + "." + animatorStateLabel[j]);
                    }
                }
            }

            if (!fAnimatorParamControl)
            {
                // -10000 means keep the captured speed. playSimple tests the forced flag of state
                // 0 here, so a forced state 0 makes this go through changeState.
                playSimple(idleNumber, -10000f);
            }

            return true;
        }

        /// <summary>
        /// モーションは切替え終わったか
        /// </summary>
        /// <returns>結果</returns>
        public bool isMotionBrending()
        {
            // True only under parameter control, and only while the state number last recorded by
            // check's looping branch differs from the current one, that is, after a change and
            // before check has seen the new state loop.
            bool flag = fAnimatorParamControl;
            if (!flag)
            {
                if (animatorStateLabel != null)
                {
                    if (currentAnimatorStateNumber >= 0 && currentAnimatorStateNumber < animatorStateLabel.Length)
                    {
                        flag = forcedState[currentAnimatorStateNumber];
                    }
                }
            }

            if (!flag)
            {
                return false;
            }

            if (currentAnimatorStateNumberBak != currentAnimatorStateNumber)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// アニメーションの種類が変わっていないか確認
        /// </summary>
        public void check()
        {
            if (animator == null)
            {
                return;
            }
            if (animatorLayerName == null)
            {
                return;
            }

            // アニメーターのステートを取得
            AnimatorStateInfo stateInfoCurrent = animator.GetCurrentAnimatorStateInfo(currentAnimatorLayer);

            bool flag = fAnimatorParamControl;
            if (!flag)
            {
                if (animatorStateLabel != null)
                {
                    if (currentAnimatorStateNumber >= 0 && currentAnimatorStateNumber < animatorStateLabel.Length)
                    {
                        flag = forcedState[currentAnimatorStateNumber];
                    }
                }
            }

            if (flag)
            {
                // A non-looping state finished on the previous call. If the parameter still holds
                // that state's index, it is synced to the state actually running: for example,
                // state 3 ended and the controller moved to 0, so the parameter and current number
                // become 0 and playing stops. If the running state is not among the labels,
                // isCurrent gives -1 and that value is written.
                if (fLoopAnimatorPlaying >= 0)
                {
                    if (animator.GetInteger(animatorParamControlLabel) == fLoopAnimatorPlaying)
                    {
                        int num = isCurrent();
                        if (num != animator.GetInteger(animatorParamControlLabel))
                        {
                            animator.SetInteger(animatorParamControlLabel, num);
                            currentAnimatorStateNumber = num;
                            fAnimatorPlaying = false;
                        }
                    }
                    fLoopAnimatorPlaying = -1;
                }

                // 再生中ではない？
                if (fAnimatorPlaying == false)
                {
                    return;
                }

                // A non-looping state is marked -2 while it runs. When normalizedTime reaches 1,
                // its index is kept so that the next call can sync the parameter.
                if (stateInfoCurrent.loop == false)
                {
                    if (fLoopAnimatorPlaying == -1)
                    {
                        fLoopAnimatorPlaying = -2;
                    }
                    if (stateInfoCurrent.normalizedTime >= 1.0f)
                    {
                        fAnimatorPlaying = false;

                        fLoopAnimatorPlaying = isCurrent();
                    }
                    else
                    {
                        fAnimatorPlaying = true;
                    }
                }
                else
                {
                    // A pending -2 means a non-looping state gave way to this looping one, so the
                    // parameter and current number follow the new state and this call ends.
                    if (fLoopAnimatorPlaying == -2)
                    {
                        int num = isCurrent();
                        if (num != animator.GetInteger(animatorParamControlLabel))
                        {
                            animator.SetInteger(animatorParamControlLabel, num);
                            currentAnimatorStateNumber = num;
                            fAnimatorPlaying = false;
                        }
                        fLoopAnimatorPlaying = -1;
                        return;
                    }

                    // The first looping pass records the state number and clip length. A changed
                    // number or length is treated as a different state, and the record is
                    // refreshed instead of testing for completion.
                    if (currentAnimatorStateNumberBak == -1)
                    {
                        currentAnimatorStateNumberBak = currentAnimatorStateNumber;
                        lengthTimeBak = stateInfoCurrent.length;
                    }
                    else if (currentAnimatorStateNumberBak == currentAnimatorStateNumber && lengthTimeBak == stateInfoCurrent.length)
                    {
                        // For a looping state, normalizedTime passes 1 only after the first full
                        // cycle (for example, 1.3), so playback is reported done after one loop.
                        if (stateInfoCurrent.normalizedTime >= 1.0f)
                        {
                            fAnimatorPlaying = false;
                            fLoopAnimatorPlaying = -1;
                        }
                        else
                        {
                            fAnimatorPlaying = true;
                        }

                    }
                    else
                    {
                        currentAnimatorStateNumberBak = currentAnimatorStateNumber;
                        lengthTimeBak = stateInfoCurrent.length;
                    }
                }
            }
            else
            {
                // Direct mode: whenever playback has stopped on a non-looping state other than
                // idle, the idle state is started through playSimple. This also happens after
                // stop().
                if (fAnimatorPlaying == false)
                {
                    if (stateInfoCurrent.loop == false)
                    {
                        if (idleNumber != isCurrent())
                        {
                            playSimple(idleNumber);
                        }
                    }
                    return;
                }

                if (stateInfoCurrent.loop == false)
                {
                    // Trace: after play(2), the counter is 0; the 1st check makes it 1 and skips
                    // the test; the 2nd makes it 2 and tests normalizedTime. At 1 or more, the
                    // Animator is frozen, so the next check starts idle.
                    fAnimatorCheckLock++;
                    if (fAnimatorCheckLock > 1)
                    {
                        if (stateInfoCurrent.normalizedTime >= 1.0f)
                        {
                            fAnimatorPlaying = false;
                            animator.speed = 0;
                            fLoopAnimatorPlaying = isCurrent();
                        }
                        else
                        {
                            fAnimatorPlaying = true;
                        }
                    }
                }
                else
                {
                    fAnimatorCheckLock++;
                    // Looping states wait until the 4th check before their completion is tested.
                    if (fAnimatorCheckLock > 3)
                    {
                        if (stateInfoCurrent.normalizedTime >= 1.0f)
                        {
                            fAnimatorPlaying = false;
                            fLoopAnimatorPlaying = -1;
                        }
                        else
                        {
                            fAnimatorPlaying = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 現在再生・停止しているモーション番号の取得
        /// </summary>
        /// <returns>現在再生・停止しているモーション番号</returns>
        public int isCurrent()
        {
            if (animator == null)
            {
                return -1;
            }
            if (animatorLayerName == null)
            {
                return -1;
            }

            if (animatorStateLabelHash == null)
            {
                return -1;
            }

            AnimatorStateInfo stateInfoCurrent = animator.GetCurrentAnimatorStateInfo(currentAnimatorLayer);
            // The stored state number is tried first; otherwise every label hash on the current
            // layer is searched. -1 means the running state is none of the labels.
            if (stateInfoCurrent.nameHash == animatorStateLabelHash[currentAnimatorLayer][currentAnimatorStateNumber])
            {
                return currentAnimatorStateNumber;
            }
            else
            {
                for (int i = 0; i < animatorStateLabelHash[currentAnimatorLayer].Length; i++)
                {
                    if (stateInfoCurrent.nameHash == animatorStateLabelHash[currentAnimatorLayer][i])
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// 現在再生中のモーションの進捗を取得
        /// </summary>
        /// <returns>現在再生中のモーションの進捗</returns>
        public float getPlayTime()
        {
            if (animator == null)
            {
                return -1;
            }
            if (animatorLayerName == null)
            {
                return -1;
            }

            // normalizedTime counts completed cycles in its whole part, so a looping state can
            // return more than 1; -1 means not initialized.
            return animator.GetCurrentAnimatorStateInfo(currentAnimatorLayer).normalizedTime;
        }

        /// <summary>
        /// アニメーションが再生中かを取得
        /// </summary>
        /// <returns>結果</returns>
        public bool isPlaying()
        {
            // Playing is judged only by the Animator's speed: play, changeState and rePlay set it
            // non-zero, and stop sets it to 0.
            if (animator.speed == 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// モーションを再生
        /// </summary>
        /// <param name="stateNum">モーション番号</param>
        /// <param name="speed">再生速度</param>
        public void play(int stateNum, float speed = -10000)
        {
            if (animator == null)
            {
                return;
            }
            if (stateNum < 0 || stateNum >= animatorStateLabel.Length)
            {
                return;
            }

            // 現在再生中で同じモーションを再生しようとしていた場合は処理終了
            if (isCurrent() == stateNum && fAnimatorPlaying == true)
            {
                return;
            }

            fAnimatorPlaying = true;
            currentAnimatorStateNumber = stateNum;

            animator.Play(animatorStateLabelHash[currentAnimatorLayer][currentAnimatorStateNumber], currentAnimatorLayer, 0f);

            // Both -10000 and 0 mean "keep the last speed". For example, play(2, 1.5) stores 1.5,
            // and a later play(3) runs at 1.5 too; speed 0 cannot be set through this parameter.
            if (speed != -10000 && speed != 0)
            {
                animatorSpeed = speed;
            }
            animator.speed = animatorSpeed;

            fAnimatorCheckLock = 0;
        }

        /// <summary>
        /// モーションを変更
        /// </summary>
        /// <param name="stateNum">モーション番号</param>
        /// <param name="speed">再生速度</param>
        public void changeState(int stateNum, float speed = -10000)
        {
            bool flag = fAnimatorParamControl;
            if (!flag)
            {
                if (animatorStateLabel != null)
                {
                    if (currentAnimatorStateNumber >= 0 && currentAnimatorStateNumber < animatorStateLabel.Length)
                    {
                        flag = forcedState[currentAnimatorStateNumber];
                    }
                }
            }

            if (animator == null)
            {
                return;
            }
            // Nothing is written unless parameter control applies to the current state, so a
            // non-forced state in direct mode ignores this call.
            if (flag == false)
            {
                return;
            }
            if (animatorParamControlLabel == null)
            {
                return;
            }

            // 現在再生中で同じモーションを再生しようとしていた場合は処理終了
            if (isCurrent() == stateNum && fAnimatorPlaying == true)
            {
                return;
            }

            // Only the parameter is written; the controller's transitions decide when the Animator
            // actually enters the new state.
            animator.SetInteger(animatorParamControlLabel, stateNum);

            fAnimatorPlaying = true;

            if (speed != -10000 && speed != 0)
            {
                animatorSpeed = speed;
            }
            animator.speed = animatorSpeed;

            fAnimatorCheckLock = 0;
            // The current number is updated last, so the forced test in the next call uses the
            // state requested here.
            currentAnimatorStateNumber = stateNum;
        }

        /// <summary>
        /// モーションを再生/変更する状態を切替え
        /// </summary>
        /// <param name="stateNum">モーション番号</param>
        /// <param name="speed">再生速度</param>
        public void playSimple(int stateNum, float speed = -10000)
        {
            bool flag = fAnimatorParamControl;
            if (!flag)
            {
                if (animatorStateLabel != null)
                {
                    if (currentAnimatorStateNumber >= 0 && currentAnimatorStateNumber < animatorStateLabel.Length)
                    {
                        flag = forcedState[currentAnimatorStateNumber];
                    }
                }
            }

            // The route depends on the forced flag of the state currently recorded, not of the one
            // requested. For example, if current state 2 is forced, playSimple(4) goes through
            // changeState even when state 4 is not forced.
            if (!flag)
            {
                if (animatorStateLabel != null)
                {
                    play(stateNum, speed);
                }
            }
            else
            {
                changeState(stateNum, speed);
            }
        }

        /// <summary>
        /// アニメーションを停止
        /// </summary>
        public void stop()
        {
            // When the remembered speed is 0, for example after setSpeed(0), nothing is done.
            if (animator == null || animatorSpeed == 0)
            {
                return;
            }

            fAnimatorPlaying = false;
            animator.speed = 0;
            fAnimatorCheckLock = 0;
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        public void rePlay()
        {
            // Resuming restores the remembered speed and restarts the check counter; it does
            // nothing while playback is already marked active.
            if (animator == null || fAnimatorPlaying == true || animatorSpeed == 0)
            {
                return;
            }

            fAnimatorPlaying = true;
            animator.speed = animatorSpeed;
            fAnimatorCheckLock = 0;
        }

        /// <summary>
        /// アニメーション速度を変更
        /// </summary>
        /// <param name="speed">設定するアニメーション速度</param>
        public void setSpeed(float speed)
        {
            if (animator == null)
            {
                return;
            }

            // The remembered speed changes too, so after setSpeed(0) a later play or changeState
            // without an explicit speed keeps the Animator at 0, and stop and rePlay return at
            // once.
            animator.speed = speed;
            animatorSpeed = speed;
        }

        /// <summary>
        /// アニメーションのレイヤーが管理にあるかを調べ、あった場合は配列番号を返す
        /// </summary>
        /// <param name="label">レイヤーの名前</param>
        /// <returns>配列番号／存在しない場合は-1</returns>
        public int hasLayer(string label)
        {
            if (animator == null)
            {
                return -1;
            }
            if (label == null || label.Length == 0)
            {
                return -1;
            }
            if (animator == null)
            {
                return -1;
            }
            if (animatorLayerName == null)
            {
                return -1;
            }

            for (int i = 0; i < animator.layerCount; i++)
            {
                if (animatorLayerName[i] == null)
                {
                    continue;
                }

                // Names are compared with string.Equals, which is case-sensitive; the index
                // returned can be passed to changeCurrentLayer.
                if (animatorLayerName[i].Equals(label))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 再生を行うアニメーションのレイヤーを変更
        /// </summary>
        /// <param name="num">設定するレイヤー</param>
        public void changeCurrentLayer(int num)
        {
            if (animator == null)
            {
                return;
            }
            if (num < 0 || num >= animator.layerCount)
            {
                return;
            }

            // Later state reads, hash lookups and Play calls use this layer. Nothing is restarted,
            // and the current state number is kept as it is.
            currentAnimatorLayer = num;
        }
    }
}
