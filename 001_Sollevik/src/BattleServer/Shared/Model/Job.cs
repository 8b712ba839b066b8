/*
 * Plain data holder for a job's id, rank, text, experience, role, hate, resistance, base stats and
 * equipment rules, with no behavior.
 */
namespace BattleServer.Shared.Model{
	/**
	 * ジョブのクラス
	 */
	public class Job
	{
		public int ID;
		public int Rank;
		public string Name;
		public string Text;
		public int Exp;
		public int ExpMax;
		public int AttackSkillID;
		public App.Model.Master.Job.Role Role;

		public int Hate;
		public int level_max;

		public App.Model.Resistance resistance;

		/// <summary>
		/// Starts as an empty BasicParameter, so a fresh Job never has a null base.
		/// </summary>
		public BasicParameter BaseParam = new BasicParameter();	// ベースとなるパラメータ

		public string weaponSortKey;			// 装備出来る武器の種類
		public string guardSortKey;			// 装備出来る盾の種類
		public bool bothHandFlag;				// 両手持ちフラグ

		public App.Model.Job.Parent[] parents;	// 職業の上位互換として設定する親職
	}
}
