/*
 * Holds SDK settings bound to JSON keys through JsonFx JsonName attributes, with UseKinesis
 * starting as true and every other value at its default. ToDictionary flattens the settings into
 * string pairs and Clone builds a field-by-field copy, so a new property has to be added to both.
 */
using System;
using System.Collections.Generic;
using JsonFx;

public class SdkConfig: System.ICloneable {
	public SdkConfig(){
		UseKinesis = true;
	}
	
	[JsonName("version")]
	public string Version { get; set; }
	
	[JsonName("applicationId")]
	public string ApplicationId { get; set; }
	
	[JsonName("store")]
	public string Store { get; set; }
	
	[JsonName("providerId")]
	public string ProviderId { get; set; }
	
	[JsonName("useKinesis")]
	public bool UseKinesis { get; set; }
	
	[JsonName("bridgeMode")]
	public string BridgeMode { get; set; }
	
	[JsonName("region")]
	public string Region { get; set; }
	
	[JsonName("apiKey")]
	public string ApiKey { get; set; }
	
	[JsonName("urlScheme")]
	public string UrlScheme { get; set; }

	[JsonName("gcmSenderId")]
	public string GcmSenderId { get; set; }

	[JsonName("gcmApiKey")]
	public string GcmApiKey { get; set; }
	
	[JsonName("encrypted")]
	public bool Encrypted { get; set; }

	public Dictionary<string, string> ToDictionary() {
		// Keys repeat the JsonName values, and both booleans become lowercase "true" or "false" to
		// match JSON literals. Null string properties go in as null values, not as missing keys.
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{ "version", Version },
			{ "applicationId", ApplicationId },
			{ "store", Store },
			{ "useKinesis", UseKinesis.ToString().ToLower() },
			{ "providerId", ProviderId },
			{ "bridgeMode", BridgeMode },
			{ "region", Region },
			{ "apiKey", ApiKey },
			{ "urlScheme", UrlScheme },
			{ "gcmSenderId", GcmSenderId },
			{ "gcmApiKey", GcmApiKey },
			{ "encrypted", Encrypted.ToString().ToLower() }
		};
		return dict;
	}

	public object Clone()
	{
		// Copies all twelve properties. The strings are shared references, which is harmless
		// because strings are immutable.
		return new SdkConfig {
			Version = Version,
			ApplicationId = ApplicationId,
			Store = Store,
			UseKinesis = UseKinesis,
			ProviderId = ProviderId,
			BridgeMode = BridgeMode,
			Region = Region,
			ApiKey = ApiKey,
			UrlScheme = UrlScheme,
			GcmSenderId = GcmSenderId,
			GcmApiKey = GcmApiKey,
			Encrypted = Encrypted
		};
	}
};
