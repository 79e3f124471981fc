using System.IO;
using System.Threading;

namespace Solnetro
{
    public static class DirectoryInfoEx
    {

        /// <summary>
        /// Deletes the contents but keeps di itself. Returns false if any IOException occurred.
        /// Other exceptions, such as UnauthorizedAccessException, propagate.
        /// </summary>
        public static bool Clear(this DirectoryInfo di)
        {
            bool ok = true;
            foreach (var fi in di.EnumerateFiles())
            {
                try
                {
                    // A read-only file cannot be deleted otherwise.
                    fi.IsReadOnly = false;
                    fi.Delete();

                    // DirectoryNotEmptyException sehr oft bei Win/Samba-Verzeichnissen.
                    while (fi.Exists)
                    {
                        Thread.Sleep(10);
                        fi.Refresh();
                    }
                }
                catch (IOException)
                {
                    ok = false;
                }
            }

            foreach (var d in di.EnumerateDirectories())
            {
                // A subfolder is removed only if it was cleared completely. Folders that failed
                // stay in place.
                if (Clear(d) == false)
                    ok = false;

                else
                { 
                    // Verzeichnis löschen, wenn keine Fehler entstanden sind
                    try
                    {
                        // Non-recursive delete, so it succeeds only on the folder that was just
                        // emptied.
                        d.Delete();

                        // DirectoryNotEmptyException sehr oft bei Win/Samba-Verzeichnissen.
                        while (d.Exists)
                        {
                            Thread.Sleep(10);
                            d.Refresh();
                        }
                    }
                    catch (IOException)
                    {
                        ok = false;
                    }
                }
            }


            return ok;
        }



    }
}
