/// <summary>
/// Supported languages numbered 0 to 5, with English first.
/// </summary>
public enum SupportedLanguages
{
	English,
	Chinese,
	Japanese,
	Spanish,
	Portuguese,
	Russian
}
