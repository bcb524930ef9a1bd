/*
 * Turns type references into runtime Type objects and handles, and hooks the current AppDomain's
 * AssemblyResolve event so that a request for the assembly holding ResolverAnchor gets that loaded
 * assembly. The static constructor runs before any member is used, so the hook and the cached
 * manifest module are set up first. ResolveTypes and GetTypeHandles map arrays element by element,
 * keeping the same order and length.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

internal sealed partial class AssemblyResolver
{
	private static Module manifestModule;

	private static ModuleHandle manifestModuleHandle;

	static AssemblyResolver()
	{
		AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
		manifestModule = typeof(AssemblyResolver).Assembly.ManifestModule;
		manifestModuleHandle = manifestModule.ModuleHandle;
	}

	internal static Type ResolveType(GenericTypeReference reference)
	{
		// Tries the qualified name first, then the bare Name. If both miss it throws, except for
		// "<Module>", where it returns null.
		Type type = Type.GetType(reference.QualifiedName);
		if (type == null)
		{
			type = Type.GetType(((TypeReference)reference).Name);
			if (type == null && ((TypeReference)reference).Name != "<Module>")
			{
				throw new InvalidOperationException($"babel e9 {reference.QualifiedName}");
			}
		}
		return type;
	}

	internal static Type[] ResolveTypes(GenericTypeReference[] references, CallContext context = null)
	{
		Type[] array = new Type[references.Length];
		for (int num = 0; num < references.Length; num++)
		{
			array[num] = ResolveType(references[num], context);
		}
		return array;
	}

	internal static RuntimeTypeHandle[] GetTypeHandles(Type[] types)
	{
		RuntimeTypeHandle[] array = new RuntimeTypeHandle[types.Length];
		for (int num = 0; num < types.Length; num++)
		{
			array[num] = types[num].TypeHandle;
		}
		return array;
	}

	private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
	{
		Assembly assembly = typeof(ResolverAnchor).Assembly;
		if (args.Name == assembly.FullName)
		{
			return assembly;
		}
		return null;
	}
}
