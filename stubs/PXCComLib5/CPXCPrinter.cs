// Stand-in for PXCComLib5.CPXCPrinter, the PDF-XChange printer driver's COM object (a device
// driver that no package serves). A plain stand-in: no printer is installed or made the system
// default. It keeps the options set by name and applies them on ApplyOptions. Only what
// 005_TelriTix's FileSaveWindow calls.
using System.Collections.Generic;

namespace PXCComLib5
{
    public class CPXCPrinter
    {
        private readonly Dictionary<string, object> pendingOptions = new Dictionary<string, object>();
        private readonly Dictionary<string, object> appliedOptions = new Dictionary<string, object>();

        public object this[string name]
        {
            get
            {
                object value;
                if (pendingOptions.TryGetValue(name, out value))
                    return value;
                appliedOptions.TryGetValue(name, out value);
                return value;
            }
            set { pendingOptions[name] = value; }
        }

        public void ApplyOptions(int context)
        {
            foreach (KeyValuePair<string, object> option in pendingOptions)
                appliedOptions[option.Key] = option.Value;
            pendingOptions.Clear();
        }

        public void SetAsDefaultPrinter()
        {
        }

        public void RestoreDefaultPrinter()
        {
        }
    }
}
