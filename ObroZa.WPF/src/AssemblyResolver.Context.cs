using System;

/// <summary>
/// The rest of the resolver: ResolveTypes hands each reference on with the resolve's context.
/// </summary>
internal sealed partial class AssemblyResolver
{
	internal static Type ResolveType(GenericTypeReference reference, CallContext context)
	{
		return ResolveType(reference);
	}
}

/// <summary>
/// Marks this assembly: the resolver answers only for it.
/// </summary>
internal sealed class ResolverAnchor
{
}
