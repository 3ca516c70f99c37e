// Stand-in for JsonFx's JsonIgnore attribute: it marks a member that JSON leaves out. Only the
// attribute is used here.
using System;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class JsonIgnoreAttribute : Attribute
	{
	}
}
