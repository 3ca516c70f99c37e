// Stand-in for Facebook.MiniJSON: the scripts only name the namespace in a using directive. A namespace
// is seen from another assembly only through a type in it, so it holds one internal marker.
namespace Facebook.MiniJSON
{
	internal static class Json
	{
	}
}
