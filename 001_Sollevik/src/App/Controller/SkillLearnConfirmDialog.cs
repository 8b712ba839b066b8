/*
 * Shows a confirmation dialog for learning one skill-tree node. OnLoad looks up the Skill by the
 * tree's skill_id and fills the labels, and SetButtonEnabled turns the tree's Enable state into
 * the button state, label texts and colours. OnClickLearnButton sends the learn request, refreshes
 * the user, marks isLearn and closes the dialog. After the close animation,
 * OnUnloadAnimationCompleted calls onSkillLearn only when a skill was actually learned.
 */
using System;
using System.Collections;
using App.Model.Master;
using App.Service;
using App.Util;
using App.View.Common;
using App.View.Common.Button;
using BattleServer.Shared.Logic;
using Sy.Util;
using UnityEngine;

namespace App.Controller
{
    public class SkillLearnConfirmDialog : DialogController
    {
        [SerializeField]
        private UISprite icon;
        [SerializeField]
        private TextView name;
        [SerializeField]
        private TextView mp;
        [SerializeField]
        private TextView description;
        [SerializeField]
        private ButtonBase button;
        [SerializeField]
        private TextView buttonText;
        [SerializeField]
        private TextView spLabel;
        [SerializeField]
        private TextView sp;
        
        /// <summary>
        /// Set by whoever opens the dialog, and called with the tree node only after a successful
        /// learn and the close animation.
        /// </summary>
        public Func<SkillTree, IEnumerator> onSkillLearn;
        
        /// <summary>
        /// Set only after the learn request and user refresh finish; it decides whether
        /// onSkillLearn runs.
        /// </summary>
        private bool isLearn;
        private SkillTree skillTree;
        private Skill skill;
        private int jobId;
        
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            this.skillTree = request.Get<SkillTree>("tree");
            var enable = request.Get<SkillTree.Enable>("enable");
            this.jobId = request.Get<int>("jobId");
            this.skill = MasterCacher<SkillCacher, Skill>.Instance().FindMasterFromID(this.skillTree.skill_id);
            this.isLearn = false;
            this.icon.atlas = this.skill.GetAtlas(null);
            this.icon.spriteName = this.skill.icon;
            this.name.text = this.skill.name;
            this.mp.text = Localization.Get("MpCostLable") + this.skill.mp;
            if (this.skill.type == Skill.Type.passive) {
                // Passive skills show no MP cost.
                this.mp.text = string.Empty;
            }
            this.description.text = this.skill.description;
            this.button.GetComponent<UIButtonAnimation>().enabled = true;
            SetButtonEnabled(enable);
            yield return 0;
        }

        /// <summary>
        /// can and read enable the button and show the SP cost; done relabels it as learned with no
        /// SP text; lack shows the cost in red; restrict shows a red unreached label; any other
        /// state leaves the button disabled.
        /// </summary>
        private void SetButtonEnabled(SkillTree.Enable enable) {
            bool buttonEnable = false;
            string buttonLabel = Localization.Get("SkillLearn");
            string spLabelText = Localization.Get("cost_learn_sp");
            TextViewSetting.FontColor spLabelColor = TextViewSetting.FontColor.LightGreen;
            string spText = string.Empty;
            TextViewSetting.FontColor spColor = TextViewSetting.FontColor.White;
            switch (enable) {
                case SkillTree.Enable.can:
                case SkillTree.Enable.read:
                    buttonEnable = true;
                    spText = this.skillTree.point.ToString();
                    break;
                case SkillTree.Enable.done:
                    buttonLabel = Localization.Get("SkillLearned");
                    spLabelText = string.Empty;
                    break;
                case SkillTree.Enable.lack:
                    spColor = TextViewSetting.FontColor.Red;
                    spText = this.skillTree.point.ToString();
                    break;
                case SkillTree.Enable.restrict:
                    spLabelText = Localization.Get("SkillUnreached");
                    spLabelColor = TextViewSetting.FontColor.Red;
                    break;
                default:
                    break;
            }
            this.button.buttonEnabled = buttonEnable;
            this.button.Text = buttonLabel;
            this.buttonText.SetTextColor(buttonEnable ? TextViewSetting.FontColor.White : TextViewSetting.FontColor.DarkBlue);
            this.spLabel.text = spLabelText;
            this.spLabel.SetTextColor(spLabelColor);
            this.sp.text = spText;
            this.sp.SetTextColor(spColor);
            // Moves the SP label left by half the combined width of the non-empty texts: widths 80
            // and 40 give x -60, so the pair sits centred.
            this.spLabel.transform.localPosition = new Vector3(((string.IsNullOrEmpty(this.spLabel.text) ? 0 : this.spLabel.width) + (string.IsNullOrEmpty(this.sp.text) ? 0 : this.sp.width)) * -0.5f, 0, 0);
        }

        public IEnumerator OnClickLearnButton()
        {
            if (!this.closeDialogButton.buttonEnabled)
            {
                yield break;
            }
            // Clearing the flag stops a second tap from sending another learn request.
            this.closeDialogButton.buttonEnabled = false;

            SkillService skillService = new SkillService();
            // The server receives the skill id and job id as strings in one learn request.
            yield return CoroutineWrapper.BeginCoroutine(skillService.RequestLearn(new System.Collections.Generic.Dictionary<string, string>{{"skill_id", this.skill.id.ToString()},{"job_id", this.jobId.ToString()}}), this);
            yield return CoroutineWrapper.BeginCoroutine(Global.UserService.RequestOwnUser(true), this);

            this.isLearn = true;
            // Marks this node as unread for its job.
            Sy.Util.SySkill.SetIsRead(this.skillTree.job_id, this.skillTree.node_id, false);
            Global.SceneManager.CloseDialog(this);
        }
        
        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            // If the dialog is already inactive, it only fixes the background depth and disables
            // itself, without running onSkillLearn or the base handler.
            if (!base.gameObject.activeInHierarchy)
            {
                Global.SceneManager.SwapDialogBackgroundDepth();
                Global.SceneManager.DisableDialog(this);
                yield break;
            }
            if (isLearn)
            {
                // The learn callback runs after the close animation and before the base completion
                // handler.
                yield return CoroutineWrapper.BeginCoroutine(this.onSkillLearn(this.skillTree), this);
            }
            yield return CoroutineWrapper.BeginCoroutine(base.OnUnloadAnimationCompleted(), this);
        }
    }
}
