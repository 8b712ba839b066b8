namespace BattleServer.Shared.Model
{
    /// <summary>
    /// Adds one level to the element's BoostElementLevel on each update, as StageAbilityFireUp does
    /// for fire; its group is the element's StageStatusType.
    /// </summary>
    public class StageAbilityElementUp : StageAbilityBase
    {
        private readonly ElementType element;

        public StageAbilityElementUp(Model.StageAbilityModule module, ElementType element) : base(module)
        {
            this.element = element;
        }

        public override int GroupId
        {
            get
            {
                return (int)StageStatusType.FireUp - (int)ElementType.Fire + (int)element;
            }
        }

        public override void OnUpdateParam(FinalParameter param)
        {
            param.BoostElementLevel[(int)element]++;
        }
    }
}
