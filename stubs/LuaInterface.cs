// Stand-in for an outside scripting bridge's namespace: the panel imports it and calls nothing in it.
namespace LuaInterface
{
}
