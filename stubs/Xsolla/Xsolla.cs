// Stand-in for the Xsolla payments SDK: two files import its namespace (Xsolla) and call none of it, so it holds
// only its marker.
namespace Xsolla
{
	internal static class XsollaSdk
	{
	}
}
