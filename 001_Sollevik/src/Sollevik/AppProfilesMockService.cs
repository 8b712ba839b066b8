/*
 * Each method calls Logger.Buzz and defers to MockService: Get and Update return one AppProfile
 * from Generator through Call, and GetList returns a ModelList through CallList.
 */
using System;



namespace Sollevik
{
  public class AppProfilesMockService : MockService, IAppProfilesService
  {
    public void Get (string guid, string appId, Action<AppProfile> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }

    /// <summary>
    /// The list comes from Generator.GetList, which takes no arguments, so its size does not depend
    /// on the guids passed.
    /// </summary>
    public void GetList (string[] guids, string appId, Action<ModelList<AppProfile>> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      CallList(onSuccess, onError);
    }

    public void Update (string level, string nickname, string url, string avatarUrl, string birthday, System.Collections.Generic.List<AppProfileModel.Param> paramList, Action<AppProfile> onSuccess, Action<Error> onError)
    {
      Logger.Buzz();
      Call(onSuccess, onError);
    }
  }
}
