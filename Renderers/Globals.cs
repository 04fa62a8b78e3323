/*
 * Holds public, writable static author and version strings for the renderers.
 */
using System;

namespace Renderers
{
    public class Globals
    {
        public Globals()
        {
        }

        public static string Author = "Belrovel Software";

        public static string Version = "1.0";
    }

}
