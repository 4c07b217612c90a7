// Stand-in for Microsoft.Office.Interop.PowerPoint.ActionSettings (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. What a shape does on a mouse action.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ActionSettings
    {
        private readonly Dictionary<PpMouseActivation, ActionSetting> settings = new Dictionary<PpMouseActivation, ActionSetting>();

        public ActionSetting this[PpMouseActivation activation]
        {
            get
            {
                ActionSetting setting;
                if (!settings.TryGetValue(activation, out setting))
                {
                    setting = new ActionSetting();
                    settings[activation] = setting;
                }
                return setting;
            }
        }
    }
}
