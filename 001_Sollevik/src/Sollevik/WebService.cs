/*
 * Base for the HTTP services. GET and DELETE carry their parameters in the query string, and POST
 * and PUT carry them in a form-encoded body. DELETE is sent as a GET and PUT as a POST, each with
 * a _method parameter. _Send runs as a coroutine and picks the base URL from the configured
 * region. It waits for the WWW request, then deserializes the JSON reply into T for onSuccess or
 * reports onError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JsonFx;
using App.Util;

namespace Sollevik
{
  public class WebService
  {
    /// <summary>
    /// Resolved once per instance; _GetHeaders asks it for the current session on every request.
    /// </summary>
    protected IPlatform platform;
    
    public WebService()
    {
      this.platform = Service.GetService<IPlatform>();
    }

    /// <summary>
    /// Finds or creates the WebService object under the SollevikSDK root. DontDestroyOnLoad keeps
    /// running requests alive across scene loads.
    /// </summary>
    protected MonoBehaviour root
    {
      get
      {
        MonoBehaviour result = null;
        var go = GameObjectUtility.Find("WebService");
        if (go == null)
        {
          go = GameObjectUtility.Create("WebService");
          GameObject.DontDestroyOnLoad(go);
          go.hideFlags = HideFlags.HideInInspector;
          result = go.AddComponent<MonoBehaviour>();
        }
        else
        {
          // Reuses the existing component, so all services share one coroutine host.
          result = go.GetComponent<MonoBehaviour>();
        }
        return result;
      }
    }

    private SdkConfig configSdk;

    /// <summary>
    /// Loaded on first use and cached per instance. An absent asset leaves the field null, so the
    /// next access tries to load it again.
    /// </summary>
    protected SdkConfig ConfigSdk
    {
      get
      {
        if (configSdk == null)
        {
          configSdk = ConfigUtility.GetSdk();
        }
        return configSdk;
      }
    }


    private WebConfig configWeb;

    protected WebConfig ConfigWeb
    {
      get
      {
        if (configWeb == null)
        {
          configWeb = ConfigUtility.GetWeb();
        }
        return configWeb;
      }
    }
    /// <summary>
    /// Pass a fresh dictionary: _GetQuerystring adds keys to it, and reusing it throws
    /// ArgumentException because Dictionary.Add rejects a key that is already present.
    /// </summary>
    protected void _Get<T> (string path, Dictionary<string,object> parameters, Action<T> onSuccess, Action<Error> onError)
    {
      Logger.Request(path, parameters);
      var headers = this._GetHeaders();
      var query = _GetQuerystring(parameters);
      CoroutineWrapper.BeginCoroutine(this._Send<T>(path + "?" + query, null, headers, onSuccess, onError), root);
    }

    protected void _Delete<T> (string path, Dictionary<string,object> parameters, Action<T> onSuccess, Action<Error> onError)
    {
      if(parameters == null) parameters = new Dictionary<string, object>();
      // A caller dictionary that already holds _method makes this Add throw.
      parameters.Add("_method", "DELETE");
      _Get<T>(path, parameters, onSuccess, onError);
    }

    protected void _Post<T> (string path, Dictionary<string,object> parameters, Action<T> onSuccess, Action<Error> onError)
    {
      Logger.Request(path, parameters);
      var headers = _GetHeaders();
      var body = _GetBody(parameters);
      // A non-null body makes WWW send a POST, while _Get passes null and so sends a GET.
      CoroutineWrapper.BeginCoroutine(this._Send<T>(path, body, headers, onSuccess, onError), root);
    }

    protected void _Put<T> (string path, Dictionary<string,object> parameters, Action<T> onSuccess, Action<Error> onError)
    {
      if(parameters == null) parameters = new Dictionary<string, object>();
      parameters.Add("_method", "PUT");
      _Post<T>(path, parameters, onSuccess, onError);
    }

    protected IEnumerator _Send<T> (string path, byte[] body, Dictionary<string,string> headers, Action<T> onSuccess, Action<Error> onError)
    {
      // 環境に合わせてURLを変更する
      var apiBaseUrl = string.Empty;
      // Region must be jp, cn, hk or kr. Any other value leaves apiBaseUrl empty, and an absent
      // sollevik-web asset makes ConfigWeb null, which throws NullReferenceException here.
      if (ConfigWeb.Region.Equals("jp"))
      {
        apiBaseUrl = "https://" + Sy.SyConfig.DomainBridge;
      }
      else if (ConfigWeb.Region.Equals("cn"))
      {
        apiBaseUrl = "https://api-bridge-sbcn.game-bridge.example";
      }
      else if (ConfigWeb.Region.Equals("hk"))
      {
        apiBaseUrl = "https://api-bridge-sbhk.game-bridge.example";
      }
      else if (ConfigWeb.Region.Equals("kr"))
      {
        apiBaseUrl = "https://api-bridge-sbkr.game-bridge.example"; 
      }

      WWW www = new WWW(apiBaseUrl + path, body, headers);
      Logger.Log("APIURL", apiBaseUrl + path);
      yield return www;
      if(www.error == null) {
        // The try also covers onSuccess, so an exception thrown by that callback is reported to
        // onError as well.
        try {
          Logger.Log("Response", www.text);
          T model = JsonReader.Deserialize<T>(www.text);
          onSuccess(model);
        } catch(Exception e) {
          onError(new Error(e));
        }
      } else {
        Logger.Log("Error", www.error);
        onError(new Error(www));
      }
    }

    protected Dictionary<string,string> _GetHeaders ()
    {
      var headers = new Dictionary<string,string>();
      headers.Add("User-Agent", "Unity Editor");
      headers.Add("Accept", "application/json");
      var session = platform.GetSession();
      // Requests without a session go out without SOLLEVIK_SESSID; the API key header is always
      // added.
      if (session != null)
      {
        headers.Add("SOLLEVIK_SESSID", session.SessionId);
      }

      headers.Add("SOLLEVIK_APIKEY", ConfigSdk.ApiKey);
      return headers;
    }

    protected string _GetQuerystring (Dictionary<string,object> parameters)
    {
      if(parameters == null) parameters = new Dictionary<string, object>();
      parameters.Add("platform", ConfigWeb.Platform);
      parameters.Add("app_id", ConfigSdk.ApplicationId);
      parameters.Add("sdkrev", "1.20.4");
      parameters.Add("format", "json");
      parameters.Add("country", "jp");
      var builder = new StringBuilder();
      // For {limit: 10} this builds limit=10 followed by the platform, app_id, sdkrev, format and
      // country pairs, each ending in &. Only values are URL-escaped; keys are written as they
      // are, and a null value becomes an empty string.
      foreach (KeyValuePair<string, object> pair in parameters)
      {
        builder.Append(pair.Key);
        builder.Append("=");
        builder.Append(WWW.EscapeURL(Convert.ToString(pair.Value)));
        builder.Append("&");
      }
      // The five fixed pairs guarantee at least one trailing &, so this Remove never runs on an
      // empty builder.
      builder.Remove(builder.Length-1, 1);
      return builder.ToString();
    }
    
    protected byte[] _GetBody (Dictionary<string,object> parameters)
    {
      // The body uses the same key=value& encoding as the query string, fixed parameters included,
      // as UTF-8 bytes.
      string query = _GetQuerystring(parameters);
      return Encoding.UTF8.GetBytes(query);
    }
  }
}
