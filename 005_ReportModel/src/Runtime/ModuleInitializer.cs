/*
 * Every method here, including Initialize and both constructors, has an empty body, so calling
 * Initialize has no effect.
 */
using System.Runtime.CompilerServices;

namespace Report.Model.Runtime
{
	internal class ModuleInitializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
		}

		private static bool initialized;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleInitializer()
		{
		}
	}
}
