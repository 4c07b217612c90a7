/*
 * Named node of a category tree, with a check state and child categories.
 */
using System.Collections.Generic;

namespace TelriTix
{
    public class PaperCategory
    {
        public string CategoryName { get; set; }
        public bool IsChecked { get; set; }
        public List<PaperCategory> ListSubCategory = new List<PaperCategory>();
    }


}
