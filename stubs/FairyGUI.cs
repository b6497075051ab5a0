// Stand-in for an outside UI library's namespace: the panel imports it and calls nothing in it.
namespace FairyGUI
{
}
