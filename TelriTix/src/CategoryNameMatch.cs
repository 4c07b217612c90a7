namespace TelriTix
{
    /// <summary>
    /// Holds the category picked in the search result filter and matches it against the search
    /// group's main categories.
    /// </summary>
    public class CategoryNameMatch
    {
        public string strCategoryName = "";

        public bool Matches(PaperCategory x)
        {
            return x.CategoryName == strCategoryName;
        }
    }
}
