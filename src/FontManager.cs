/*
 * Creates a Unity font of a given size from an installed OS font.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class FontManager
    {
        public Font GetFontFromOS(string fontName, int size)
        {
            return Font.CreateDynamicFontFromOSFont(fontName, size);
        }
    }
}
