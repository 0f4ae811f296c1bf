/*
 * Turns metadata tokens into runtime type and field handles, resolved against the first module of
 * this class's own assembly, which ModuleHandleValue captures when the type is initialized.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Report.Model.Runtime
{
	internal class MetadataTokenResolver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return ModuleHandleValue.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int token)
		{
			return ModuleHandleValue.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MetadataTokenResolver()
		{
			
		}

		internal static ModuleHandle ModuleHandleValue = typeof(MetadataTokenResolver).
			Assembly.GetModules()[0].ModuleHandle;
	}
}
