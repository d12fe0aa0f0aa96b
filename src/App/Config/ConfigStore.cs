/*
 * Keeps named settings in a dictionary whose keys are lowercased on both write and read, so
 * "Version" and "version" are the same entry. StoreVersion records the assembly version string
 * under "version".
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.Reflection;


namespace App.Config
{
    /// 版本号管理
    public class ConfigStore
    {
        private Dictionary<String, System.Object> values;

        public System.Object Get(String key)
        {
            System.Object val = null;
            // Returns null both for a missing key and for a key stored with a null value.
            if (values.TryGetValue(key.ToLower(), out val))
            {
                return val;
            }

            return null;
        }

        public void Set(String key, System.Object val)
        {
            key = key.ToLower();
            // Overwrites any earlier value for the key.
            values[key] = val;
        }

        public void StoreVersion()
        {
            System.Version assemblyVer = GetAssemblyVersion();

            // 版本
            String strAssemblyVersion = assemblyVer.ToString();
            Set("version", strAssemblyVersion);
        }

        public static System.Version GetAssemblyVersion()
        {
            System.Version assemblyVer = typeof(ConfigStore).Assembly.GetName().Version;
            if (assemblyVer == null)
            {
                assemblyVer = new System.Version("1.0.0.0");
            }
            return assemblyVer;
        }

        public ConfigStore()
        {
            values = new Dictionary<String, System.Object>();
        }
    }
}
