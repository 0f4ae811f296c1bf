/*
 * Loads assemblies stored as manifest resources when the runtime fails to find them. Register
 * creates an instance whose constructor attaches OnAssemblyResolve to the AppDomain's
 * AssemblyResolve event. The handler builds a resource name from an MD5 hash of the requested
 * short name, loads the bytes with Assembly.Load and caches the result in a Hashtable keyed by
 * short name.
 */
using System;
using System.Collections;
using System.Text;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;



namespace Report.Model.Runtime
{
	internal class EmbeddedAssemblyResolver
	{
		private Hashtable loadedAssemblies;

		private static bool registered;

		[MethodImpl(MethodImplOptions.NoInlining)]
		
		public EmbeddedAssemblyResolver()
		{
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Register()
		{
			// Later calls do nothing, so this path attaches the handler once.
			if (!registered)
			{
				registered = true;
				new EmbeddedAssemblyResolver();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			
			if (loadedAssemblies == null)
			{
				loadedAssemblies = new Hashtable();
			}
			if (loadedAssemblies[GetShortName(args.Name.Trim())] == null)
			{
				try
				{
					System.Security.Cryptography.RSACryptoServiceProvider.
						UseMachineKeyStore = true;
					System.Security.Cryptography.MD5 md5;
					md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
					byte[] bytes = System.Text.Encoding.Unicode.GetBytes(GetShortName(args.Name.Trim()));
					// Resource name: the FWdXIOUAvB(13260) prefix plus Base64 of the MD5 of the
					// short name's UTF-16 bytes.
					string name = I0CTZRXhuo5ha7Svk1.mgYZCWjUwhSfkDIcew.FWdXIOUAvB(13260) + Convert.ToBase64String(md5.ComputeHash
						(bytes));
					Stream manifestResourceStream;
					manifestResourceStream = System.Type.GetTypeFromHandle(
						MetadataTokenResolver.
						GetTypeHandle(33554588)).Assembly.GetManifestResourceStream(name);
					if (manifestResourceStream != null)
					{
						try
						{
							BinaryReader binaryReader = new BinaryReader(manifestResourceStream);
							binaryReader.BaseStream.Position = 0L;
							byte[] rawAssembly = new byte[manifestResourceStream.Length];
							binaryReader.Read(rawAssembly, 0, rawAssembly.Length);
							binaryReader.Close();
							Assembly assembly = Assembly.Load(rawAssembly);
							// The key comes from the loaded assembly's own name; if it differs
							// from the requested one, the lookup below returns null.
							loadedAssemblies.Add(GetShortName(assembly.FullName.Trim()), assembly);
						}
						catch
						{
						}
					}
				}
				catch (Exception)
				{
				}
			}
			string requestedName = "";
			string key = "";
			Assembly result = null;
			try
			{
				requestedName = args.Name.Trim();
				key = GetShortName(requestedName);
				if (loadedAssemblies[key] != null)
				{
					result = (Assembly)loadedAssemblies[key];
				}
			}
			catch
			{
			}
			// Load failures are swallowed above, so they surface here as null.
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetShortName(string fullName)
		{
			string text = fullName.Trim();
			int length;
			if ((length = text.IndexOf(',')) >= 0)
			{
				text = text.Substring(0, length);
			}
			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static EmbeddedAssemblyResolver()
		{
		}
	}
}
