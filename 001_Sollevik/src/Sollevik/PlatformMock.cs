/*
 * Answers IPlatform queries without a device. The session comes from Generator, and guid, language
 * and app version are random strings of 8, 2 and 3 characters. The country is fixed at jp, and the
 * store comes from GetStore. Permission queries return PermissionRequest.makeResults for the
 * permissions given.
 */
using System;
using UnityEngine;



namespace Sollevik
{
  public class PlatformMock : IPlatform
  {
    private string googleIABKey;

    public void Init()
    {
      Logger.Buzz();
    }

    public Session GetSession()
    {
      return Generator.GetSession();
    }

    public string GetGuid()
    {
      return Generator.RandomString(8);
    }

    public string GetLanguage()
    {
      return Generator.RandomString(2);
    }

    public string GetStore()
    {
      // The store is fixed on iPhone and read from sollevik-web elsewhere. If that file is missing,
      // config is null and the next line throws.
      if(Application.platform == RuntimePlatform.IPhonePlayer) {
        return "iTunes";
      } else {
        var config = ConfigUtility.GetWeb();
        return config.Store;
      }
    }

    public string GetAppVersion()
    {
      return Generator.RandomString(3);
    }

    public string GetCountry()
    {
      Logger.Buzz();
      return "jp";
    }

    public void hasPermission(Permission[] permissions, Action<PermissionRequest[]> onResult)
    {
      onResult(PermissionRequest.makeResults(permissions));
    }

    /// <summary>
    /// Unlike hasPermission, which passes the whole array in one call, this invokes onResult once
    /// for each result.
    /// </summary>
    public void requestPermission(Permission[] permissions, Action<PermissionRequest> onResult)
    {
      PermissionRequest[] results = PermissionRequest.makeResults(permissions);
      foreach (PermissionRequest p in results)
      {
        onResult(p);
      }
    }
  }
}
