/// <summary>
/// Two shadow compatibility settings: none, or no blend operation.
/// </summary>
public enum ShadowCompatibilityMode
{
	None,
	NoBlendOp
}
