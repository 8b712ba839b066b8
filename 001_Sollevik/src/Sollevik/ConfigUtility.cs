/*
 * Each getter loads a JSON text asset from Resources by its fixed name and deserializes it with
 * JsonFx into the matching config type. An absent asset returns null rather than throwing. Nothing
 * is cached here, so every call loads and parses the asset again.
 */
using UnityEngine;
using JsonFx;

namespace Sollevik
{
  public class ConfigUtility
  {
    public static MockConfig GetMock()
    {
      MockConfig result = null;
      // Reads the sollevik-mock text asset.
      var asset = Resources.Load("sollevik-mock", typeof(TextAsset)) as TextAsset;
      if (asset != null)
      {
        result = JsonReader.Deserialize<MockConfig>(asset.text);
      }
      return result;
    }
    public static SdkConfig GetSdk()
    {
      SdkConfig result = null;
      var asset = Resources.Load("sollevik-sdk", typeof(TextAsset)) as TextAsset;
      if (asset != null)
      {
        result = JsonReader.Deserialize<SdkConfig>(asset.text);
      }
      return result;
    }

    public static WebConfig GetWeb()
    {
      WebConfig result = null;
      var asset = Resources.Load("sollevik-web", typeof(TextAsset)) as TextAsset;
      if (asset != null)
      {
        result = JsonReader.Deserialize<WebConfig>(asset.text);
      }
      return result;
    }
  }
}
