// Stands in for a licence that the maker's licence server grants (see LicenceServer); the
// stand-in server grants none.
namespace Ac.Server
{
    public class Licence
    {
        /// <summary>
        /// True for a single-user licence, false for a licence taken from a network pool.
        /// </summary>
        public bool IsSingle { get; set; }
    }
}
