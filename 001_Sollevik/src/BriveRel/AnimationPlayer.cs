/*
 * Wraps a legacy Unity Animation component so that callers pick clips by index instead of by name.
 * initialize records the names of the component's clips in enumeration order. play turns an index
 * into a clip name, rewinds that clip and starts it, and stores the index in animCurrent. stop,
 * rePlay, setSpeed and isCurrent then act on that stored clip. animCurrent stays -1 until play
 * succeeds. Until initialize has received a component with at least one clip, every method except
 * getCount does nothing or returns -1 or false.
 */
using UnityEngine;

namespace BriveRel
{
    /// <summary>
    /// UnityのAnimationアニメーションを再生するクラス
    /// </summary>
    public class AnimationPlayer
    {
        // 再生オブジェクト
        private UnityEngine.Animation animation;
        /// <summary>
        /// Clip names are stored in the order the component enumerates its states, so an index
        /// passed to play or isPlaying is a position in that order.
        /// </summary>
        private string[] animLabel;

        // 現在再生中のアニメーション
        private int animCurrent = -1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnimationPlayer()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="anim">対象のAnimation</param>
        public void initialize(UnityEngine.Animation anim)
        {
            // A null component or one without clips is ignored, and any component set by an
            // earlier call stays in use together with its labels.
            if (anim == null || anim.GetClipCount() == 0)
            {
                return;
            }

            animation = anim;
            animCurrent = -1;

            // ラベルをクリップの名前に設定
            animLabel = new string[animation.GetClipCount()];
            // The index guard below stops the array from overflowing if the enumeration yields
            // more states than GetClipCount reports; any extra states get no index.
            int i = 0;
            foreach (AnimationState state in animation)
            {
                if (i < animation.GetClipCount())
                {
                    animLabel[i] = state.name;
                }
                i++;
            }
        }

        /// <summary>
        /// アニメーションを再生
        /// </summary>
        /// <param name="num">再生するアニメーションの番号</param>
        /// <param name="speed">アニメーション速度</param>
        public void play(int num, float speed = 1)
        {
            if (animation == null)
            {
                return;
            }

            // An index outside the captured labels is ignored, and the clip chosen before stays
            // current.
            if (num < 0 || num >= animLabel.Length)
            {
                return;
            }

            // A repeated request for the current clip is ignored while it still plays, but only
            // when its wrap mode is neither Default nor Loop. For a Default or Loop clip, the same
            // request restarts it from time 0.
            if (animCurrent == num
            && animation[animLabel[animCurrent]].wrapMode != WrapMode.Default
            && animation[animLabel[animCurrent]].wrapMode != WrapMode.Loop)
            {
                if (animation.IsPlaying(animLabel[animCurrent]) == true)
                {
                    return;
                }
            }

            animCurrent = num;

            // Rewinding to 0 makes every accepted play start the clip from the beginning. The
            // speed given here (1 by default) replaces whatever setSpeed applied earlier.
            animation[animLabel[animCurrent]].time = 0;
            animation[animLabel[animCurrent]].speed = speed;
            animation.Play(animLabel[animCurrent]);
        }

        /// <summary>
        /// アニメーションを停止
        /// </summary>
        public void stop()
        {
            if (animation == null || animCurrent == -1)
            {
                return;
            }

            // Stop is called on the whole component, and animCurrent is kept so that rePlay can
            // start the same clip again.
            animation.Stop();
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        public void rePlay()
        {
            if (animation == null || animCurrent == -1)
            {
                return;
            }
            // Play resumes the clip last chosen by play.
            animation.Play(animLabel[animCurrent]);
        }

        /// <summary>
        /// アニメーション速度の設定
        /// </summary>
        /// <param name="speed">設定するアニメーション速度</param>
        public void setSpeed(float speed)
        {
            if (animation == null || animCurrent == -1)
            {
                return;
            }
            // Only the current clip's state gets the speed; the next play overwrites it with its
            // own speed argument.
            animation[animLabel[animCurrent]].speed = speed;
        }

        /// <summary>
        /// 現在のアニメーションの番号を取得
        /// </summary>
        /// <returns>現在のアニメーションの番号</returns>
        public int isCurrent()
        {
            if (animation == null || animCurrent == -1)
            {
                return -1;
            }

            return animCurrent;
        }

        /// <summary>
        /// アニメーションが再生中かを取得
        /// </summary>
        /// <param name="num">現在のアニメーションを取得する場合は-1を、
        /// クリップの番号を指定する場合は-1以外を設定</param>
        /// <returns>結果</returns>
        public bool isPlaying(int num = -1)
        {
            if (animation == null)
            {
                return false;
            }

            // -1 selects the current clip; any other negative value fails the range check and
            // yields false.
            if (num != -1)
            {
                if (num < 0 || num >= animLabel.Length)
                {
                    return false;
                }

                // True is reported only for clips whose wrap mode is neither Default nor Loop, so
                // a Default or Loop clip reads false here even while it runs.
                if (animation[animLabel[num]].wrapMode != WrapMode.Default
                    && animation[animLabel[num]].wrapMode != WrapMode.Loop)
                {
                    if (animation.IsPlaying(animLabel[num]) == true)
                    {
                        return true;
                    }
                }
            }
            else {
                if (animCurrent < 0 || animCurrent >= animLabel.Length)
                {
                    return false;
                }

                if (animation[animLabel[animCurrent]].wrapMode != WrapMode.Default
                    && animation[animLabel[animCurrent]].wrapMode != WrapMode.Loop)
                {
                    if (animation.IsPlaying(animLabel[animCurrent]) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// アニメーションのクリップ数を取得
        /// </summary>
        /// <returns>クリップ数</returns>
        public int getCount()
        {
            if (animLabel == null)
            {
                return 0;
            }
            return animLabel.Length;
        }

        /// <summary>
        /// 処理
        /// </summary>
        public void execute()
        {
            if (animation == null)
            {
                return;
            }
        }
    }
}
