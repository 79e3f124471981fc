/*
 * Reads the metadata attributes of the assembly that contains this class once, in the static
 * constructor, and exposes them as read-only static properties. The values are filled on first
 * access to any member of AsmInfo, and a missing attribute leaves its property null.
 */
using System;
using System.Reflection;


namespace Solnetro
{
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
            // GetExecutingAssembly yields the assembly holding this code, not the application's
            // entry assembly, so the values describe this library.
            Assembly asm = Assembly.GetExecutingAssembly();

            if (asm != null)
            {
                Version = asm.GetName().Version;

                // Every lookup follows the same pattern: the as-cast yields null when the
                // attribute is absent, and the property is then set to null instead of throwing.
                AssemblyCompanyAttribute company = Attribute.GetCustomAttribute(asm, typeof (AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
                Company = (company != null ? company.Company : null);

                AssemblyDescriptionAttribute description = Attribute.GetCustomAttribute(asm, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute;
                Description = (description != null ? description.Description : null);

                AssemblyCopyrightAttribute copyright = Attribute.GetCustomAttribute(asm, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
                Copyright = (copyright != null ? copyright.Copyright : null);

                AssemblyProductAttribute product = Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
                Product = (product != null ? product.Product : null);

                AssemblyTitleAttribute title = Attribute.GetCustomAttribute(asm, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
                Title = (title != null ? title.Title : null);

                AssemblySupportEMail supportEMail = Attribute.GetCustomAttribute(asm, typeof(AssemblySupportEMail)) as AssemblySupportEMail;
                SupportEMail = (supportEMail != null ? supportEMail.EMailAddress : null);
            }
            else
            {
                Version = new Version(0, 0, 0, 0);
            }
        }

    }
}
