/*
 * Handles results for external account operations on Facebook and Twitter and raises one of ten
 * static events. Info and provider-list results are parsed into UserSNS and passed through
 * SetCredential, which copies token and secret out of the raw credential data into a typed
 * Credential before subscribers see the model. Connect results ignore their JSON and send an empty
 * Model. Disconnect results parse a Delete, and post results parse a Model. Each success clears
 * its own event with didFailEvent, while failures reported through didFailEvent clear all ten.
 */
using UnityEngine;
using System;
using JsonFx;

/*
* API Profileに対する
* クライアント→サーバー 命令
* も兼ねているので、ドキュメントで命令の場合と実行結果の場合の区別をしっかりと入れないと
* かなり混乱しやすくなるので注意しよう。
*/

namespace Sollevik
{
/// <summary>
/// SNS handler.
/// 
/// iOS/Android共通のSNS（外部アカウント）関連API返却ハンドラ
/// ネイティブ(iOS/Android側)からのコールバックメソッドになる
/// 
/// とりあえず、とのハンドラにも、成功時と失敗時にinvokeするためのメソッドが必要。
/// また、invokeの条件となるJSON型から、型クラスへのマッピングの定義が必要。
/// </summary>
public class SnsHandler : MonoBehaviour {

	public static event Action<ModelList<UserSNS>> didConnectedProvidersEvent;
	public static event Action<UserSNS> didGetFacebookInfoEvent;
	public static event Action<UserSNS> didGetTwitterInfoEvent;
	public static event Action<Model> didConnectToFacebookEvent;
	public static event Action<Model> didConnectToTwitterEvent;
	public static event Action<Delete> didDisconnectFacebookEvent;
	public static event Action<Delete> didDisconnectTwitterEvent;
	public static event Action<Model> didPostToFacebookEvent;
	public static event Action<Model> didPostToTwitterEvent;
	public static event Action<Error> didFailEvent;
	
	/// <summary>
	/// Prepare By iOS/Android Plugin
	/// </summary>
	/// <param name="json">JSON.</param>
	public void DidConnectedProviders(string json) {
		if (didConnectedProvidersEvent == null)
		{
			return;
		}
		
		try
		{
			ModelList<UserSNS> models = JsonReader.Deserialize<ModelList<UserSNS>>(json);
			// Each element is replaced in the array and the array is assigned back to List, so
			// subscribers receive models whose CredentialsObj is already filled.
			UserSNS[] modelArray = models.List;
			for(int i = 0; i < modelArray.Length; i++) {
				modelArray[i] = SetCredential(modelArray[i]);
			}
			models.List = modelArray;

			didConnectedProvidersEvent(models);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}
		
		didConnectedProvidersEvent = null;
		didFailEvent = null;
	}

	public void DidGetFacebookInfo(string json) {
		if (didGetFacebookInfoEvent == null)
		{
			return;
		}
		
		try
		{
			UserSNS model = JsonReader.Deserialize<UserSNS>(json);
			model = SetCredential(model);
			didGetFacebookInfoEvent(model);

		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}
		
		didGetFacebookInfoEvent = null;
		didFailEvent = null;
	}

	public void DidGetTwitterInfo(string json) {
		if (didGetTwitterInfoEvent == null)
		{
			return;
		}
		
		try
		{
			UserSNS model = JsonReader.Deserialize<UserSNS>(json);
			model = SetCredential(model);
			didGetTwitterInfoEvent(model);
			
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}
		
		didGetTwitterInfoEvent = null;
		didFailEvent = null;
	}

	private UserSNS SetCredential(UserSNS model) {
		// Expects Credential to hold a tokens entry that was deserialized as a string-to-object
		// dictionary. The as cast yields null for any other type.
		var json = model.Credential["tokens"] as System.Collections.Generic.Dictionary<string, object>;
		var obj = new UserSNSModel.Credential();
		// A missing key leaves the field at its default, and a value that is not a string becomes
		// null through the as cast.
		if(json.ContainsKey("token")) obj.Token = json["token"] as string;
		if(json.ContainsKey("secret")) obj.Secret = json["secret"] as string;
		// The typed result is stored on the model beside the raw Credential data it came from,
		// which is left as it was.
		model.CredentialsObj = obj;
		return model;
	}

	public void DidConnectToFacebook(string json) {
		if (didConnectToFacebookEvent == null)
		{
			return;
		}

		// The JSON is not parsed, so these connect callbacks cannot hit a parse error and send an
		// empty Model whenever a subscriber exists.
		didConnectToFacebookEvent(new Model());
		didConnectToFacebookEvent = null;
		didFailEvent = null;
	}

	public void DidConnectToTwitter(string json) {
		if (didConnectToTwitterEvent == null)
		{
			return;
		}

		didConnectToTwitterEvent(new Model());
		didConnectToTwitterEvent = null;
		didFailEvent = null;
	}

	public void DidDisconnectFacebook(string json) {
		if (didDisconnectFacebookEvent == null)
		{
			return;
		}
		
		try
		{
			Delete model = JsonReader.Deserialize<Delete>(json);
			didDisconnectFacebookEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			// A parse failure has already cleared every event before the lines below run, so those
			// assignments then change nothing.
			this.JsonDeserializationFail(ex);
		}

		didDisconnectFacebookEvent = null;
		didFailEvent = null;
	}

	public void DidDisconnectTwitter(string json) {
		if (didDisconnectTwitterEvent == null)
		{
			return;
		}
		
		try
		{
			Delete model = JsonReader.Deserialize<Delete>(json);
			didDisconnectTwitterEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didDisconnectTwitterEvent = null;
		didFailEvent = null;
	}

	public void DidPostToFacebook(string json) {
		if (didPostToFacebookEvent == null)
		{
			return;
		}

		try
		{
			// Post results are parsed as a plain Model, unlike connect results, which skip
			// parsing.
			Model model = JsonReader.Deserialize<Model>(json);
			didPostToFacebookEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}
		
		didPostToFacebookEvent = null;
		didFailEvent = null;
	}

	public void DidPostToTwitter(string json) {
		if (didPostToTwitterEvent == null)
		{
			return;
		}
		
		try
		{
			Model model = JsonReader.Deserialize<Model>(json);
			didPostToTwitterEvent(model);
		}
		catch (JsonDeserializationException ex)
		{
			this.JsonDeserializationFail(ex);
		}

		didPostToTwitterEvent = null;
		didFailEvent = null;
	}

	public void DidFail(string json) {
		if (didFailEvent == null)
		{
			Debug.Log("No delegate for DidFail");
			return;
		}
		
		try
		{
			Error error = JsonReader.Deserialize<Error>(json);
			didFailEvent(error);
		}
		catch (JsonDeserializationException ex)
		{
			didFailEvent(new Error(ex));
		}

		this.RemoveAllDelegates();
	}

	protected void JsonDeserializationFail(Exception e)
	{
		if (didFailEvent == null)
		{
			// With no failure subscriber the exception is dropped and no events are cleared here.
			return;
		}

		didFailEvent(new Error(e));
		this.RemoveAllDelegates();
	}

	protected void RemoveAllDelegates()
	{
		didConnectedProvidersEvent = null;
		didGetFacebookInfoEvent = null;
		didGetTwitterInfoEvent = null;
		didConnectToFacebookEvent = null;
		didConnectToTwitterEvent = null;
		didDisconnectFacebookEvent = null;
		didDisconnectTwitterEvent = null;
		didPostToFacebookEvent = null;
		didPostToTwitterEvent = null;
		didFailEvent = null;
	}

}
}
