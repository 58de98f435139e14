// Stand-in for the native COM interface IUnknown.
internal struct IUnknown
{
}
