/*
 * Holds a preset name together with its list of media code strings.
 */
using System.Collections.Generic;

namespace TelriTix
{
    class MediaPreset
    {
        public string PresetName = "";
        public List<string> listSelectMediaCode = new List<string>();
    }
}
