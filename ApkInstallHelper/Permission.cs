/*
 * Defines a data class whose four properties each just read and write a private field, plus the
 * two-member enum its Level property uses.
 */
using System.Xml.Serialization;

namespace ApkInstallHelper
{
    public class Permission
    {
        private string name;
        private string grostring;
        private string permission;
        private WoringType level;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Grostring
        {
            get { return grostring; }
            set { grostring = value; }
        }
        /// <summary>
        /// Backed by the field named permission, not one matching the property name.
        /// </summary>
        public string PermissionInfo
        {
            get { return permission; }
            set { permission = value; }
        }
        public WoringType Level
        {
            get { return level; }
            set { level = value; }
        }
    }

    /// <summary>
    /// Members take the default values 0 and 1, so an unset Level reads as 危险.
    /// </summary>
    public enum WoringType { 危险,还行}
}
