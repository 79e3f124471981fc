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
                    // Hält ein anderer Prozess die Datei offen, bleibt sie stehen: nach 5 s gilt das als Fehler.
                    for (var wait = 0; fi.Exists; wait++)
                    {
                        if (wait == 500)
                            throw new IOException($"{fi.FullName} is still there after its delete.");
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
                        // Ist das Verzeichnis noch in Gebrauch, bleibt es stehen: nach 5 s gilt das als Fehler.
                        for (var wait = 0; d.Exists; wait++)
                        {
                            if (wait == 500)
                                throw new IOException($"{d.FullName} is still there after its delete.");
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
