// Stand-ins for PriveLio.Flow, PriveLio.Languages and PriveLio.ResourceManagement: the scripts only name the
// namespaces in using directives. A namespace is seen from another assembly only through a type in it, so each
// holds one internal marker.
namespace PriveLio.Flow
{
	internal static class FlowMarker
	{
	}
}

namespace PriveLio.Languages
{
	internal static class LanguagesMarker
	{
	}
}

namespace PriveLio.ResourceManagement
{
	internal static class ResourceManagementMarker
	{
	}
}
