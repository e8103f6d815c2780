/*
 * Holds store and asset-resolution configuration. A string extension maps rule text to a
 * FilterRule, and StoreType values map to fixed names. When the singleton wakes,
 * SharedConfiguration loads both configuration assets from Resources and forces the store to
 * GooglePlay unless it is GooglePlay or AmazonApps. It then picks an asset size by testing the
 * device against each asset configuration's filters in order. It also maps the system language to
 * a short language code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Util;

namespace Lanretor
{
	public static class StoreTypeExtensions
	{
		/// <summary>
		/// Returns the member's own name for the three listed stores and "Undefined" for any other
		/// value.
		/// </summary>
		public static string Name(this StoreType type)
		{
			switch(type)
			{
			case StoreType.AppleAppStore:
				return "AppleAppStore";
			case StoreType.GooglePlay:
				return "GooglePlay";
			case StoreType.AmazonApps:
				return "AmazonApps";
			}
			return "Undefined";
		}
	}
}

namespace Lanretor.Config
{
	public static class FilterRuleExtensions
	{
		/// <summary>
		/// Matches case-sensitive substrings in a fixed order: "lower" or "less" is checked before
		/// "higher" or "greater", and "equal" picks the inclusive form. For example,
		/// "greater_or_equal" gives HigherOrEqualValue and "less than" gives LowerThanValue, while
		/// "equals" or any unmatched text gives ExactValue.
		/// </summary>
		public static FilterRule ToFilterRule(this string str)
		{
			if(str.Contains("lower") || str.Contains("less"))
			{
				if(str.Contains("equal")) return FilterRule.LowerOrEqualValue;
				return FilterRule.LowerThanValue;
			}
			else if(str.Contains("higher") || str.Contains("greater"))
			{
				if(str.Contains("equal")) return FilterRule.HigherOrEqualValue;
				return FilterRule.HigherThanValue;
			}
			else if(str.Contains("contains"))
				return FilterRule.ContainsValue;
			return FilterRule.ExactValue;
		}
	}
	
	[System.Serializable]
	public class AssetFilter
	{
		public AssetFilterType 	type;
		public FilterRule 		rule;
		public string 			value;
	}

	[System.Serializable]
	public class AssetResolutionConfiguration
	{
		/// <summary>
		/// A configuration applies only when every one of its filters matches the device; size is
		/// the value GetAssetSize returns for it.
		/// </summary>
		public List<AssetFilter> 	filters;
		public int 					size;
	}

	[System.Serializable]
	[CreateAssetMenu(fileName="New Asset Configuration.asset", menuName="Lanretor/Asset Configuration")]
	public class AssetConfigurationData : ScriptableJSONObject
	{
		public List<AssetResolutionConfiguration> assetConfigurations;
	}

	[System.Serializable]
	[CreateAssetMenu(fileName="New Build Configuration.asset", menuName="Lanretor/Build Configuration")]
	public class BuildConfigurationData : ScriptableJSONObject
	{
		public StoreType storeConfiguration;
	}

	[AddComponentMenu("Lanretor/Managers/Shared Configuration")]
	public class SharedConfiguration : SingletonBehaviour<SharedConfiguration>
	{
		public BuildConfigurationData 	buildConfiguration;
		public AssetConfigurationData 	assetConfiguration;
		private int 					_assetSize;

		public int AssetSize { get { return _assetSize; } }
		public StoreType StoreConfiguration
		{
			get
			{
				return buildConfiguration.storeConfiguration;
			}
			set
			{
				// Writes into the loaded BuildConfigurationData object, not into a field of this
				// component.
				if(buildConfiguration.storeConfiguration != value)
					buildConfiguration.storeConfiguration = value;
			}
		}

		protected override void SingleAwake()
		{
			base.SingleAwake();
			
			// These load before ConfigureAssetSize because GetAssetSize reads assetConfiguration;
			// any values assigned in the Inspector are replaced here.
			assetConfiguration = Resources.Load<AssetConfigurationData>("Config/AssetConfiguration");
			buildConfiguration = Resources.Load<BuildConfigurationData>("Config/BuildConfiguration");

			// Any store other than GooglePlay or AmazonApps, including AppleAppStore, is rewritten
			// to GooglePlay before anything else reads it.
			if(StoreConfiguration != StoreType.GooglePlay && StoreConfiguration != StoreType.AmazonApps)
				StoreConfiguration = StoreType.GooglePlay;

			ConfigureAssetSize();
			Print("The asset size: " + _assetSize);
		}

		/// <summary>
		/// Recomputes and caches the size; AssetSize returns the cached value until this is called
		/// again.
		/// </summary>
		public void ConfigureAssetSize()
		{
			_assetSize = GetAssetSize();
		}
		/// <summary>
		/// Compares a device metric on the left with the filter value parsed as a number on the
		/// right. A value that fails to parse fails the filter, and ContainsValue or ExactValue
		/// fall through to equality. For example, on a 1920×1080 screen, MaxScreenSize with
		/// HigherOrEqualValue and "1280" tests 1920 &gt;= 1280 and passes; MinScreenSize would test
		/// 1080 instead.
		/// </summary>
		private bool IsInScopeOfFilter(AssetFilter filter)
		{
			if(filter.type.Equals(AssetFilterType.MaxScreenSize))
			{
				int value = Mathf.Max(Screen.width, Screen.height);
				int cur;
				if(int.TryParse(filter.value, out cur))
				{
					if(filter.rule == FilterRule.HigherThanValue)
						return value > cur;
					if(filter.rule == FilterRule.HigherOrEqualValue)
						return value >= cur;
					if(filter.rule == FilterRule.LowerThanValue)
						return value < cur;
					if(filter.rule == FilterRule.LowerOrEqualValue)
						return value <= cur;
					return value == cur;
				}
				else return false;
			}
			else if(filter.type.Equals(AssetFilterType.MinScreenSize))
			{
				int value = Mathf.Min(Screen.width, Screen.height);
				int cur;
				if(int.TryParse(filter.value, out cur))
				{
					if(filter.rule == FilterRule.HigherThanValue)
						return value > cur;
					if(filter.rule == FilterRule.HigherOrEqualValue)
						return value >= cur;
					if(filter.rule == FilterRule.LowerThanValue)
						return value < cur;
					if(filter.rule == FilterRule.LowerOrEqualValue)
						return value <= cur;
					return value == cur;
				}
				else return false;
			}
			else if(filter.type.Equals(AssetFilterType.PixelDensity))
			{
				float value = Screen.dpi;
				float cur;
				if(float.TryParse(filter.value, out cur))
				{
					if(filter.rule == FilterRule.HigherThanValue)
						return value > cur;
					if(filter.rule == FilterRule.HigherOrEqualValue)
						return value >= cur;
					if(filter.rule == FilterRule.LowerThanValue)
						return value < cur;
					if(filter.rule == FilterRule.LowerOrEqualValue)
						return value <= cur;
					// Equality for DPI uses Mathf.Approximately because Screen.dpi is a float.
					return Mathf.Approximately(value, cur);
				}
				else return false;
			}
			else if(filter.type.Equals(AssetFilterType.SystemMemorySize))
			{
				int value = SystemInfo.systemMemorySize;
				int cur;
				if(int.TryParse(filter.value, out cur))
				{
					if(filter.rule == FilterRule.HigherThanValue)
						return value > cur;
					if(filter.rule == FilterRule.HigherOrEqualValue)
						return value >= cur;
					if(filter.rule == FilterRule.LowerThanValue)
						return value < cur;
					if(filter.rule == FilterRule.LowerOrEqualValue)
						return value <= cur;
					return value == cur;
				}
				else return false;
			}
			else if(filter.type.Equals(AssetFilterType.MaxTextureSize))
			{
				int value = SystemInfo.maxTextureSize;
				int cur;
				if(int.TryParse(filter.value, out cur))
				{
					if(filter.rule == FilterRule.HigherThanValue)
						return value > cur;
					if(filter.rule == FilterRule.HigherOrEqualValue)
						return value >= cur;
					if(filter.rule == FilterRule.LowerThanValue)
						return value < cur;
					if(filter.rule == FilterRule.LowerOrEqualValue)
						return value <= cur;
					return value == cur;
				}
				else return false;
			}
			else if(filter.type.Equals(AssetFilterType.GraphicsMemorySize))
			{
				int value = SystemInfo.graphicsMemorySize;
				int cur;
				if(int.TryParse(filter.value, out cur))
				{
					if(filter.rule == FilterRule.HigherThanValue)
						return value > cur;
					if(filter.rule == FilterRule.HigherOrEqualValue)
						return value >= cur;
					if(filter.rule == FilterRule.LowerThanValue)
						return value < cur;
					if(filter.rule == FilterRule.LowerOrEqualValue)
						return value <= cur;
					return value == cur;
				}
				else return false;
			}
			else if(filter.type.Equals(AssetFilterType.DeviceType))
			{
				// DeviceType filters ignore the rule and test only equality.
				DeviceType value = SystemInfo.deviceType;
				DeviceType cur = GetDeviceType(filter.value);
				return value == cur;
			}
			else if(filter.type.Equals(AssetFilterType.DeviceModel))
			{
				string value = SystemInfo.deviceModel;
				// ExactValue needs an exact match. Any other rule passes when either string
				// contains the other, so the filter "ABC" matches the model "ABC-100".
				if(filter.rule == FilterRule.ExactValue)
				{
					return value.Equals(filter.value);
				}
				else return value.Contains(filter.value) || filter.value.Contains(value);
			}

			// Filter types without a branch above never match.
			return false;
		}

		/// <summary>
		/// Numeric strings are cast straight to DeviceType, so an out-of-range number gives an
		/// unnamed value. Names are matched case-sensitively, and anything else maps to Unknown.
		/// </summary>
		private DeviceType GetDeviceType(string deviceTypeString)
		{
			int intDeviceType;
			if(int.TryParse(deviceTypeString, out intDeviceType))
				return (DeviceType)intDeviceType;
			else if(deviceTypeString.Equals("Console"))
				return DeviceType.Console;
			else if(deviceTypeString.Equals("Handheld"))
				return DeviceType.Handheld;
			else if(deviceTypeString.Equals("Desktop"))
				return DeviceType.Desktop;
			return DeviceType.Unknown;
		}

		/// <summary>
		/// The first configuration whose filters all pass wins, so list order sets priority, and an
		/// empty filter list matches any device. If no configuration matches, the size is 1.
		/// </summary>
		private int GetAssetSize()
		{
			foreach(AssetResolutionConfiguration conf in assetConfiguration.assetConfigurations)
			{
				bool successful = true;
				foreach(AssetFilter filter in conf.filters)
				{
					if(!IsInScopeOfFilter(filter))
					{
						successful = false;
						break;
					}
				}
				if(successful)
					return conf.size;
			}
			return 1;
		}

		public static string GetSystemLanguageCode()
        {
            SystemLanguage language = Application.systemLanguage;
            switch(language)
            {
                case SystemLanguage.Japanese:           return "ja";
                case SystemLanguage.Korean:             return "ko";
                case SystemLanguage.Portuguese:         return "pt-BR";
                case SystemLanguage.French:             return "fr";
                case SystemLanguage.German:             return "de";
                case SystemLanguage.Italian:            return "it";
                case SystemLanguage.Russian:            return "ru";
                // Both Chinese variants map to the same "zh-CHS" code, and every unlisted language
                // falls back to "en".
                case SystemLanguage.ChineseSimplified:  return "zh-CHS";
                case SystemLanguage.ChineseTraditional: return "zh-CHS";
                case SystemLanguage.English:            return "en";
            }
            return "en";
        }
	}

}
