/// <summary>
/// The library's native object; its address keys the session registry.
/// </summary>
internal struct CPSCmdLib
{
}
