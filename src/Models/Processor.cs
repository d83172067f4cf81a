/*
 * Holds only a display name, with nothing else stored.
 */
namespace PrideRia.Core.Models
{
    public class Processor
    {
        public string DisplayName { get; set; }
    }
}
