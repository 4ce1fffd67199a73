/// <summary>
/// Contract for anything that exposes a read-only property name string.
/// </summary>
public interface IGenericProperty
{
	string propertyName { get; }
}
