/// <summary>
/// The endless result form's guide id, following the endless ready form's guides 43 and 44.
/// </summary>
public class Guide
{
	public const int END_SUBMIT_GUIDE = 45;
}
