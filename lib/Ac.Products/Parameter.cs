namespace Ac.Products
{
    /// <summary>
    /// A named value of a product component, such as its "AppGuid".
    /// </summary>
    public class Parameter
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
