/// <summary>
/// Bundle kinds; integers follow declaration order, so reordering changes them.
/// </summary>
public enum BundleType
{
	Starter,
	Giveaway,
	UCBundle,
	CPBundle,
	AWBundle,
	HHBundle
}
