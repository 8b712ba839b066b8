namespace BattleServer.Shared.Message.SkillModule
{
    public enum SkillModuleErrorType
    {
        None = 0,
        /// <summary>
        /// No command in stock, still cooling down, none left or too little MP.
        /// </summary>
        NotReady,
        NotFound,
    }
}
