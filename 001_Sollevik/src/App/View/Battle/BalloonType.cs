namespace App.View.Battle
{
	public enum BalloonType
	{
		Chat,
		Action,
	}

	/// <summary>
	/// The look of an action balloon: artifact skills have their own by category.
	/// </summary>
	public enum BalloonSubType
	{
		Normal,
		ArtifactSkillDamage,
		ArtifactSkillDebuff,
		ArtifactSkillHeal,
	}

	/// <summary>
	/// Who the balloon's action comes from and whom it is aimed at.
	/// </summary>
	public enum BalloonSourceType
	{
		Player,
		Friend,
		MonsterToPlayer,
		MonsterToOther,
	}
}
