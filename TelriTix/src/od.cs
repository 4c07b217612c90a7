namespace TelriTix
{
    /// <summary>
    /// Holds the category picked in the search result filter and matches it against the search
    /// group's main categories.
    /// </summary>
    public class od
    {
        public string tmp_val = "";

        public bool bym(PaperCategory x)
        {
            return x.CategoryName == tmp_val;
        }
    }
}
