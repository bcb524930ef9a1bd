/*
 * Finds a loaded Windows Forms assembly by exact full name and calls public static methods through
 * reflection. GetWinFormsAssembly scans the current AppDomain's assemblies under a lock and caches
 * the first match. The result of that one scan is stored, including a miss, so later calls never
 * scan again. InvokeStatic chooses the overload from the runtime types of the arguments it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CbVaultBinding
{
	internal class AssemblyLoader
	{
		#region Private Variables

		/// <summary>
		/// Names are compared with Assembly.FullName by exact string equality, so version, culture
		/// and key token must all match; the array also serves as the lock object.
		/// </summary>
		public static String[] KnownAssemblyNames = new String[] {
			"System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089",
			"System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
		};

        private static Assembly cachedAssembly = null;
        /// <summary>
        /// Set after the first scan even when nothing matched, so a missing assembly stays null for
        /// the life of the process instead of being searched for again.
        /// </summary>
        private static bool searched = false;
		#endregion

		#region Methods

		public static Assembly GetWinFormsAssembly() {
			// Fast path without taking the lock once a match is cached.
			if (cachedAssembly != null) return cachedAssembly;
			lock (KnownAssemblyNames) {
				if (!searched) {
					if (cachedAssembly != null) return cachedAssembly;
					Assembly resAssembly = null;
					Assembly[] curAssemblies = AppDomain.CurrentDomain.GetAssemblies();
					foreach (Assembly asm in curAssemblies) {
						foreach (String name in KnownAssemblyNames) {
							if (name == asm.FullName) {
								resAssembly = asm;
								break;
							}
						}
						if (resAssembly != null) break;
					}
					cachedAssembly = resAssembly;
					searched = true;
				}
				return cachedAssembly;
			}
		}

        /// <summary>
        /// With null or empty args the method is looked up by name only; otherwise by the exact
        /// runtime types, e.g. ("x", 5) looks for (String, Int32), and a null argument is looked up
        /// as object.
        /// </summary>
        public static object InvokeStatic(Assembly assembly, String typeName, String methodName, params object[] args) {
            List<Type> argTypes = null;
            if (args != null && args.Length != 0) {
                argTypes = new List<Type>();
                for (int i = 0; i < args.Length; i++) argTypes.Add(args[i] == null ? typeof(object) : args[i].GetType());
            }

            if (argTypes == null)
                return assembly.GetType(typeName).GetMethod(methodName, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
            else
                return assembly.GetType(typeName).GetMethod(methodName, BindingFlags.Static | BindingFlags.Public, null, argTypes.ToArray(), null).Invoke(null, args);
        }
        #endregion
	}
}
