// Stand-in for WMI's System.Management, whose Mono build throws NotImplementedException.
// It lists the Plug and Play devices of a text file named by the WMI_DEVICE_LIST environment
// variable, one device a line: ClassGuid, DeviceID and Caption separated by tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
            internal set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectSearcher
    {
        readonly string query;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            query = queryString;
        }

        /// <summary>
        /// Yields each listed device whose ClassGuid is the one the query's WHERE clause names.
        /// </summary>
        public IEnumerable<ManagementObject> Get()
        {
            string list = Environment.GetEnvironmentVariable("WMI_DEVICE_LIST");
            Match classGuid = Regex.Match(query, "ClassGuid\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase);
            string[] lines = string.IsNullOrEmpty(list) || !File.Exists(list) ? new string[0] : File.ReadAllLines(list);
            foreach (string line in lines)
            {
                string[] fields = line.Split('\t');
                if (fields.Length < 3 || (classGuid.Success && !string.Equals(fields[0], classGuid.Groups[1].Value, StringComparison.OrdinalIgnoreCase)))
                    continue;
                ManagementObject device = new ManagementObject();
                device["ClassGuid"] = fields[0];
                device["DeviceID"] = fields[1];
                device["Caption"] = fields[2];
                yield return device;
            }
        }
    }
}
