/*
 * Shared enumerations: the stores a build can target, the comparisons a filter rule applies, and
 * the device properties an asset filter can test.
 */
namespace Lanretor
{
	public enum StoreType
	{
		AppleAppStore,
		GooglePlay,
		AmazonApps
	}
}

namespace Lanretor.Config
{
	public enum FilterRule
	{
		ExactValue,
		LowerThanValue,
		LowerOrEqualValue,
		HigherThanValue,
		HigherOrEqualValue,
		ContainsValue
	}

	public enum AssetFilterType
	{
		MaxScreenSize,
		MinScreenSize,
		PixelDensity,
		SystemMemorySize,
		MaxTextureSize,
		GraphicsMemorySize,
		DeviceType,
		DeviceModel
	}
}
