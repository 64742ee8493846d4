// Stand-in for the PureMVC framework: the first commit only names its namespaces.
namespace PureMVC.Interfaces
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class NamespacePlaceholder
	{
	}
}

namespace PureMVC.Patterns
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class NamespacePlaceholder
	{
	}
}
