/*
 * SkillChangeBoosts merges master skill-change boosts into one SkillChangeBoost per skill ID. Each
 * master entry is applied to every skill ID it lists. Repeated entries for the same skill
 * accumulate levels, modules and damage, while element, race, replaceElement and damageType follow
 * the most recent entry. Get returns the merged result or null.
 */
using App.Model.Master;
using System.Collections.Generic;

namespace BattleServer.Shared.Model
{
    /// <summary>
    /// スキル置き換えブースト項目
    /// </summary>
    public class SkillChangeBoost
    {
        /// <summary>
        /// 属性
        /// </summary>
        public int element;
        /// <summary>
        /// 属性レベル
        /// </summary>
        public int elementLevel;
        /// <summary>
        /// 追加モジュールリスト
        /// </summary>
        public SkillModule[] addModule;
        /// <summary>
        /// パッシブで付け替えられた属性
        /// </summary>
        public int replaceElement;
        /// <summary>
        /// 種族
        /// </summary>
        public int race;
        /// <summary>
        /// 種族レベル
        /// </summary>
        public int raceLevel;
        /// <summary>
        /// ダメージ量
        /// 1を掛けたように扱います
        /// </summary>
        public float damage = 1.0f;
        /// <summary>
        /// ダメージタイプ
        /// </summary>
        public Skill.SkillDamageType damageType;

    }

    /// <summary>
    /// スキル置き換えブースト管理クラス
    /// </summary>
    public class SkillChangeBoosts
    {
        /// <summary>
        /// スキル置き換えブーストリスト
        /// </summary>
        public Dictionary<int, SkillChangeBoost> list = new Dictionary<int, SkillChangeBoost>();
        /// <summary>
        /// インスタンス
        /// </summary>
        public SkillChangeBoosts()
        {
        }


        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="boost">データ</param>
        public void Add(App.Model.Master.SkillChangeBoost boost)
        {
            // An entry with no skill IDs adds nothing.
            if (boost.skillIds == null)
            {
                return;
            }
            // スキル置き換え処理内容を追加
            foreach(int skillId in boost.skillIds)
            {
                Add(skillId, boost);
            }
        }
        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="skillId">スキルID</param>
        /// <param name="boost">スキルビルドデータ</param>
        public void Add(int skillId, App.Model.Master.SkillChangeBoost boost)
        {
            // 作成
            Model.SkillChangeBoost tempBoost = new Model.SkillChangeBoost();
            
            // 追加
            if (!list.ContainsKey(skillId))
            {
                list.Add(skillId, tempBoost);
            }
            // Works on the stored entry, whether it was just added or already present.
            tempBoost = list[skillId];

            tempBoost.replaceElement = boost.replaceElement;
            // Levels add up only while the element stays the same: element 2 at level 3 plus
            // element 2 level 1 gives level 4, while a boost with element 5 level 1 resets to
            // element 5 level 1.
            if (tempBoost.element != boost.element)
            {
                tempBoost.element = boost.element;
                tempBoost.elementLevel = 0;
            }
            tempBoost.elementLevel += boost.elementLevel;

            if (boost.addModule != null)
            {
                // Modules are appended after the ones already stored, keeping earlier ones first.
                List<Model.SkillModule> moduleList = tempBoost.addModule == null ? new List<SkillModule>() : new List<SkillModule>(tempBoost.addModule);
                moduleList.AddRange(boost.addModule);
                tempBoost.addModule = moduleList.ToArray();
            }
            // Damage rates add as offsets from 1.0: starting at 1.0, boosts of 1.2 and then 1.3
            // give 1.2 and then 1.5.
            tempBoost.damage = tempBoost.damage + boost.damage - 1.0f;

            // Race and its level follow the same reset rule as element.
            if (tempBoost.race != boost.race)
            {
                tempBoost.race = boost.race;
                tempBoost.raceLevel = 0;
            }
            tempBoost.raceLevel += boost.raceLevel;
            tempBoost.damageType = boost.damageType;
        }
        /// <summary>
        /// スキル置き換えブーストデータを取得
        /// </summary>
        /// <param name="skillId">スキルID</param>
        /// <returns>スキル置き換えブーストデータ</returns>
        public Model.SkillChangeBoost Get(int skillId)
        {
            // Null means no boost was ever added for this skill.
            if (list.ContainsKey(skillId))
            {
                return list[skillId];
            }

            return null;
        }
    }
}
