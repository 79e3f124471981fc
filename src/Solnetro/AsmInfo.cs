using System;
using System.Reflection;


namespace Solnetro
{
    /// <summary>
    /// Reads the assembly metadata once, in the type initializer. A property stays null when its
    /// attribute is absent.
    /// </summary>
    public class AsmInfo
    {
        public static string Company { get; private set; }
        public static string Copyright { get; private set; }
        public static string Description { get; private set; }
        public static string Product { get; private set; }
        public static string SupportEMail { get; private set; }
        public static string Title { get; private set; }
        public static Version Version { get; private set; }


        static AsmInfo()
        {
            // This is the assembly this file is compiled into, which need not be the entry
            // assembly of the process.
            Assembly asm = Assembly.GetExecutingAssembly();

            if (asm != null)
            {
                Version = asm.GetName().Version;

                AssemblyCompanyAttribute attrib = Attribute.GetCustomAttribute(asm, typeof (AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
                Company = (attrib != null ? attrib.Company : null);

                AssemblyDescriptionAttribute attrib2 = Attribute.GetCustomAttribute(asm, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute;
                Description = (attrib2 != null ? attrib2.Description : null);

                AssemblyCopyrightAttribute attrib3 = Attribute.GetCustomAttribute(asm, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
                Copyright = (attrib3 != null ? attrib3.Copyright : null);

                AssemblyProductAttribute attrib4 = Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
                Product = (attrib4 != null ? attrib4.Product : null);

                AssemblyTitleAttribute attrib5 = Attribute.GetCustomAttribute(asm, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
                Title = (attrib5 != null ? attrib5.Title : null);

                // The custom attribute is read the same way as the standard ones. An attribute
                // declared without an argument yields an empty string, not null.
                AssemblySupportEMail attrib6 = Attribute.GetCustomAttribute(asm, typeof(AssemblySupportEMail)) as AssemblySupportEMail;
                SupportEMail = (attrib6 != null ? attrib6.EMailAddress : null);
            }
            else
            {
                // Fallback so that Version is not null when no assembly is found.
                Version = new Version(0, 0, 0, 0);
            }
        }

    }
}
