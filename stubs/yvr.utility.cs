// Stand-in for an outside utility library's namespace: the panel imports it and calls nothing in it.
namespace yvr.utility
{
}
