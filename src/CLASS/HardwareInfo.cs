/*
 * Returns the first non-blank, trimmed ProcessorId among Win32_Processor instances and the first
 * non-blank SerialNumber among Win32_DiskDrive instances, through one shared WMI query helper.
 * When no instance has a value, the result is an empty string.
 */
using System;
using System.Management;

namespace SALEMERCHANT.CLASS
{
    /// <summary>
    /// Reads the machine's processor and disk identity through WMI.
    /// </summary>
    public static class HardwareInfo
    {
        public static string GetProcessorId()
        {
            return FirstValue("SELECT ProcessorId FROM Win32_Processor", "ProcessorId");
        }

        public static string GetHDDSerialNo()
        {
            return FirstValue("SELECT SerialNumber FROM Win32_DiskDrive", "SerialNumber");
        }

        private static string FirstValue(string query, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    // Convert.ToString turns a null property into "", so an instance without a
                    // value is skipped rather than failing.
                    string value = Convert.ToString(mo[property]).Trim();
                    if (value.Length > 0)
                    {
                        return value;
                    }
                }
            }
            return "";
        }
    }
}
