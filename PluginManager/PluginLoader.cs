/*
 * Finds plugins by scanning the DLLs in a Plugins folder beside the running assembly and creating
 * an instance of every concrete type that implements a requested interface. Lookup by id builds on
 * that scan: the first call fills a cache of field providers, and later calls search the cache.
 * Most load failures are recorded in an error string or a log file instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using FieldCommon;

namespace PluginManager
{
    public class PluginLoader
    {
        /// <summary>
        /// Holds only the latest message, because each failure overwrites it and a successful load
        /// never clears it.
        /// </summary>
        private string lastError;
        private List<IFieldProvider> providerCache;

        public string LastError
        {
            get
            {
                return lastError;
            }
            set
            {
                lastError = value;
            }
        }

        private string GetPluginLocation()
        {
            // CodeBase is a URI, so LocalPath converts it to a file-system path before the
            // directory is taken.
            string assemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            return Path.Combine(Path.GetDirectoryName(assemblyPath), "Plugins");
        }

        public List<T> GetPluginList<T>(Type Interface)
        {
            List<string> DllList = new List<string>();
            List<T> InterfaceList = new List<T>();

            try
            {
                DllList.AddRange(Directory.GetFiles(GetPluginLocation(), "*.dll"));
            }
            catch (DirectoryNotFoundException e)
            {
                // If the folder is missing, the DLL list stays empty and an empty result is
                // returned.
                lastError = e.Message;
            }

            foreach (string dll in DllList)
            {
                try
                {
                    Assembly assembly = Assembly.Load(AssemblyName.GetAssemblyName(dll));

                    foreach (Type type in assembly.GetTypes())
                    {
                        // Abstract types, including interfaces, are excluded because Activator
                        // cannot construct them.
                        if (type.IsAbstract == false && type.GetInterface(Interface.FullName) != null)
                        {
                            // If a constructor fails, the general catch below handles it, and no
                            // further types from the same DLL are tried.
                            InterfaceList.Add((T)Activator.CreateInstance(type));
                        }
                    }
                }
                catch (ReflectionTypeLoadException e)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Message:");
                    sb.AppendLine(e.Message);
                    sb.AppendLine("Loader Exceptions:");
                    for (int i = 0; i < e.LoaderExceptions.Length; i++)
                    {
                        sb.AppendLine(e.LoaderExceptions[i].Message);
                    }
                    // The path is relative to the working directory and the file is overwritten,
                    // so only the last such failure is kept.
                    File.WriteAllText("PluginLoader.log", sb.ToString());
                }
                catch (BadImageFormatException)
                {
                    // not a .NET assembly: skipped
                }
                catch (Exception e)
                {
                    lastError = e.Message;
                }
            }
            return InterfaceList;
        }

        public IFieldProvider LoadProviderPlugin(string id)
        {
            IFieldProvider result = null;
            // An empty cache counts as unfilled, so when no providers were found, every call
            // rescans the folder.
            if (providerCache == null || providerCache.Count == 0)
            {
                providerCache = GetPluginList<IFieldProvider>(typeof(IFieldProvider));
            }
            if (providerCache != null)
            {
                foreach (IFieldProvider provider in providerCache)
                {
                    // The first match in scan order wins, and the method returns null if no id
                    // matches.
                    if (provider.Id() == id)
                    {
                        result = provider;
                        break;
                    }
                }
            }
            return result;
        }
    }
}
