/*
 * Describes one AI rule, either for using a skill or for choosing an auto-attack target, read from
 * JSON through JsonFx key names. It carries a priority, optional condition arrays on the target,
 * turn and party, a one-time flag and the role it targets.
 */
using System;

namespace BattleServer.Shared.Model
{
    /// <summary>
    /// スキルAIのデータクラス。
    /// </summary>
    [System.Serializable]
    public class SkillAi
    {
		public enum AiType
		{
			SkillUse = 0,       // スキル使用AI
			AutoTarget = 1,     // 通常攻撃ターゲティングAI
		}

		public enum AiRole
		{
			PHY    = 0,	// 物理アタッカー
			MAG    = 1,	// 魔法アタッカー
			TANK   = 2,	// タンク
			HEALER = 3,	// ヒーラー
			SPECIAL = 4, // スペシャル
			NONE   = 5,	// ロールに関係なく発動
			SELF   = 6,	// 自身を対象とする
		}

		[JsonFx.JsonName(Name = "type")]
		public AiType Type;
		[JsonFx.JsonName(Name = "priority")]
		public int Priority;
		[JsonFx.JsonName(Name = "parameter")]
		public Shared.Ai.ParameterCondition[] TargetParameterConditions;
		[JsonFx.JsonName(Name = "resist")]
		public Shared.Ai.ResistCondition[] TargetResistConditions;
		[JsonFx.JsonName(Name = "status")]
		public Shared.Ai.StatusCondition[] TargetStatusConditions;
		/// <summary>
		/// The default instance keeps TurnCondition non-null when the JSON has no turn key.
		/// </summary>
		[JsonFx.JsonName(Name = "turn")]
		public Shared.Ai.TurnCondition TurnCondition = new Shared.Ai.TurnCondition();
		[JsonFx.JsonName(Name = "total_param")]
		public Shared.Ai.TotalParameterCondition[] TotalParameters;
		[JsonFx.JsonName(Name = "member_count")]
		public Shared.Ai.MemberCountCondition[] MemberCountConditions;
		[JsonFx.JsonName(Name = "one_time")]
		public bool OneTime;
		/// <summary>
		/// Defaults to NONE when the role key is absent.
		/// </summary>
		[JsonFx.JsonName(Name = "role")]
		public AiRole TargetRole = AiRole.NONE;
    }
}
