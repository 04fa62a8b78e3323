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
            string cbString = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            return Path.Combine(Path.GetDirectoryName(cbString), "Plugins");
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
                lastError = e.Message;
            }

            foreach (string dll in DllList)
            {
                try
                {
                    AssemblyName an = AssemblyName.GetAssemblyName(dll);
                    Assembly assembly = Assembly.Load(an);
                    Type[] types = assembly.GetTypes();

                    foreach (Type type in types)
                    {
                        if (type.IsAbstract == false && type.GetInterface(Interface.FullName) != null)
                        {
                            object o = Activator.CreateInstance(type);
                            InterfaceList.Add((T)o);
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
                    File.WriteAllText("PluginLoader.log", sb.ToString());
                }
                catch (BadImageFormatException e)
                {
                    string s = e.Message;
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
            if (providerCache == null || providerCache.Count == 0)
            {
                providerCache = GetPluginList<IFieldProvider>(typeof(IFieldProvider));
            }
            if (providerCache != null)
            {
                foreach (IFieldProvider provider in providerCache)
                {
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
