// Stands in for the Windows CE GDI font table (AddFontResource/RemoveFontResource in coredll). It keeps
// the list of font files loaded into it.
using System;
using System.Collections.Generic;

namespace WindowsCE
{
    public static class CEGdi
    {
        public static readonly HashSet<string> FontResources = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool RemoveFontResource(string file)
        {
            lock (FontResources) return FontResources.Remove(file);
        }
    }
}
