/*
 * One row per product and specification, holding the product's name and code name next to the
 * specification's ids, section, name, shown value, raw value and unit.
 */
namespace PrideRia.Core.Models
{
    /// <summary>
    /// A specification of one of the compared products (SqliteController.GetSpecifications).
    /// </summary>
    public class CompareSpecifications
    {
        public int ProductId { get; set; }

        public int SpecificationId { get; set; }

        public string ProductName { get; set; }

        public string CodeName { get; set; }

        public string Section { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string RawValue { get; set; }

        public string Unit { get; set; }
    }
}
