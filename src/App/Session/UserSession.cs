/*
 * Exposes values read from a YAML mapping payload. Uid returns the payload's "uid" entry as text.
 * The session getter returns a stored "session" entry when one is present. Otherwise it asks the
 * platform SDK bridge for the register and login channels and gathers device, screen, network and
 * version details into a clientInfo mapping. It then writes that mapping into the payload and
 * serializes the whole payload to YAML text.
 */
using System;
using UnityEngine;
using App.Yaml.Mappings;
using App.Yaml.Documents;

namespace App.Session
{
	public class UserSession
	{
		public string Uid
		{
			get
			{
				return this.Payload["uid"].ToString();
			}
		}

		public string session
		{
			get
			{
				if (this.Payload.GetEntries().ContainsKey("session"))
				{
					return this.Payload["session"].ToString();
				}
				// Both channels stay "unknown" when the bridge returns no mapping or a mapping
				// without a "channel" key.
				string registerChannel = "unknown";
				string loginChannel = "unknown";
				YamlMapping channelResult = App.GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("GetRegisterChannel", null) as YamlMapping;
				if (channelResult != null && channelResult.GetEntries().ContainsKey("channel"))
				{
					registerChannel = channelResult["channel"].ToString();
				}
				channelResult = (App.GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("GetChannelId", null) as YamlMapping);
				if (channelResult != null && channelResult.GetEntries().ContainsKey("channel"))
				{
					loginChannel = channelResult["channel"].ToString();
				}
				YamlMapping clientInfo = new YamlMapping();
				clientInfo.AddScalar("SystemSoftware", SystemInfo.operatingSystem);
				clientInfo.AddScalar("SystemHardware", SystemInfo.deviceModel);
				clientInfo.AddScalar("TelecomOper", global::Client.Platform.PlatformInfo.GetTelecomOperator());
				// Only a local-area connection is reported as WIFI; carrier data and no
				// connectivity at all are both labeled 3G.
				clientInfo.AddScalar("Network", (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) ? "3G" : "WIFI");
				clientInfo.AddScalar("ScreenWidth", Screen.width.ToString());
				clientInfo.AddScalar("ScreenHeight", Screen.height.ToString());
				clientInfo.AddScalar("Density", Screen.dpi.ToString());
				clientInfo.AddScalar("RegChannel", registerChannel);
				clientInfo.AddScalar("LoginChannel", loginChannel);
				clientInfo.AddScalar("CpuHardware", SystemInfo.processorType);
				clientInfo.AddScalar("Memory", SystemInfo.systemMemorySize.ToString());
				clientInfo.AddScalar("GLRender", SystemInfo.graphicsDeviceName);
				clientInfo.AddScalar("GLVersion", SystemInfo.graphicsDeviceVersion);
				clientInfo.AddScalar("DeviceId", SystemInfo.deviceUniqueIdentifier);
				clientInfo.AddScalar("ClientVersion", App.GameGlobals.GetInstance().GetPlatformManager().GameVersion);
				// This overwrites any earlier clientInfo, so each call without a session entry
				// rebuilds it from current device state and changes the shared Payload.
				this.Payload["clientInfo"] = clientInfo;
				return YamlDocument.Serialize(this.Payload);
			}
		}

		public YamlMapping Payload;
	}
}
