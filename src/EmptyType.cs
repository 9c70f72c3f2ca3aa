/// <summary>
/// Declares an internal class with no members or behaviour.
/// </summary>
internal class EmptyType
{
}
